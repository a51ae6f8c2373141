// Plain stand-in for Unity's engine: cameras looking along +z, renderers, blank art, texts and a GUI that draws nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5, fieldOfView = 60;

		public static Camera main { get { return Engine.Live<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera"); } }

		float aspect { get { return (float)Screen.width / Screen.height; } }
		float halfHeight { get { return orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Math.PI / 360); } }

		/// <summary>
		/// Ignores the transform's rotation, so every ray looks along +z, while Unity rays follow
		/// the camera's orientation.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float h = halfHeight, sx = (position.x / Screen.width - 0.5f) * 2 * h * aspect, sy = (position.y / Screen.height - 0.5f) * 2 * h;
			if (orthographic) return new Ray(transform.position + new Vector3(sx, sy, 0), new Vector3(0, 0, 1));
			return new Ray(transform.position, new Vector3(sx, sy, 1));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			float h = orthographic ? halfHeight : halfHeight * d.z;
			return new Vector3((d.x / (h * aspect) / 2 + 0.5f) * Screen.width, (d.y / h / 2 + 0.5f) * Screen.height, d.z);
		}

		/// <summary>The host's side: whether this camera shows the world point on screen.</summary>
		public bool Sees(Vector3 position)
		{
			Vector3 p = WorldToScreenPoint(position);
			return p.z > 0 && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
		}
	}

	public class Material : Object { }

	public class Renderer : Behaviour
	{
		public Material material;
		/// <summary>
		/// Tests only the transform's position against the screen, unlike Unity, which checks the
		/// renderer's bounds.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.Live && Engine.Live<Camera>().Any(c => c.enabled && c.Sees(transform.position)); } }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Bounds localBounds;
	}

	public class Texture2D : Object
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public static class GUI
	{
		/// <summary>What Box and DrawTexture drew this frame: a label or a texture, with the colour.</summary>
		public class Drawn { public Rect position; public string text; public Texture2D image; public Color color; }

		public static List<Drawn> drawn = new List<Drawn>();
		public static Color color;
		public static Matrix4x4 matrix;
		public static int depth;

		internal static void Reset() { drawn.Clear(); color = Color.white; matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one); depth = 0; }
		/// <summary>
		/// Records the call in drawn and draws nothing; GUI.matrix is not applied to the position.
		/// </summary>
		public static void Box(Rect position, string text) { drawn.Add(new Drawn { position = position, text = text, color = color }); }
		public static void DrawTexture(Rect position, Texture2D image) { drawn.Add(new Drawn { position = position, image = image, color = color }); }
	}
}
