using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the example afresh (engine reset, empty preferences file) and reads what it logs.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly StringWriter log = new StringWriter();
	/// <summary>
	/// Every test gets a fresh preferences file, and Dispose deletes it.
	/// </summary>
	protected readonly string prefs = Path.GetTempFileName();
	/// <summary>
	/// Console and engine state are shared by the whole process, which is why the assembly runs
	/// tests one at a time.
	/// </summary>
	readonly TextWriter console = Console.Out;

	protected GameTest()
	{
		// Debug output is read from this writer, so it must be set before Example.Start.
		Console.SetOut(log);
		Example.Start(1920, 1080, prefs);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		File.Delete(prefs);
	}

	protected static string Play(params string[] commands) { return string.Join("\n", commands.Select(Example.Run)); }
	protected static GameObject Find(string name) { return Example.Find(name); }
	protected static T Get<T>(string name) where T : Component { return Find(name).GetComponent<T>(); }
	/// <summary>A button that played its push sound has been pushed.</summary>
	protected static bool Pushed(string name) { return Get<AudioSource>(name).lastOneShot != null; }
	protected static Flappy Bird { get { return Example.Find<Flappy>(); } }

	/// <summary>
	/// Waits out startup, taps play and gives the scene change 1.5 s.
	/// </summary>
	protected static void ToGame() { Play("wait 1", "tap play", "wait 1.5"); }

	/// <summary>The README's rhythm: tap, then half a second.</summary>
	protected static void Fly(int taps)
	{
		for (int i = 0; i < taps; i++) Play("tap", "wait 0.5");
	}

	/// <summary>Flies until the first palm is smashed, then falls to the ground.</summary>
	protected static void ScoreAndDie()
	{
		Fly(7);
		Play("wait 4");
	}

	protected static void InView(string detector, float x)
	{
		Find(detector).transform.position = new Vector3(x, 0, 0);
	}
}
