/*
 * Each public method builds one scene and is run by Engine.Load while its loading flag is set, so
 * no Awake or OnEnable fires until the whole scene exists and is wired. Wiring is done by setting
 * fields: a MenuButton gets a target object, message and parameter plus lists of panels to show or
 * hide, and each panel's detector goes to MainMenu or Game. Palm and effect templates pass through
 * Engine.Prefab, which takes them out of the live object list.
 */
using UnityEngine;

/// <summary>Builds the game's two scenes out of its own scripts, as loading them in Unity would. Art is blank.</summary>
public static class Scenes
{
	/// <summary>
	/// One pair is shared by every button of both scenes: each renderer starts with normal, and
	/// matNormal and matPush point at these same two objects.
	/// </summary>
	static readonly Material normal = new Material { name = "normal" }, pushed = new Material { name = "pushed" };

	/// <summary>
	/// The parent is set before the local position, so x, y and z are offsets from the parent, or
	/// world coordinates when it is null.
	/// </summary>
	static GameObject Obj(string name, Transform parent, float x, float y, float z = 0)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static AnimationClip Clip(string name, float length) { return new AnimationClip { name = name, length = length }; }
	static AudioClip Sound(string name) { return new AudioClip { name = name }; }

	/// <summary>
	/// Each clip is registered under its own name and the first becomes the default clip; an empty
	/// list throws on clips[0].
	/// </summary>
	static Animation Anim(GameObject go, params AnimationClip[] clips)
	{
		Animation a = go.AddComponent<Animation>();
		foreach (AnimationClip c in clips) a.AddClip(c, c.name);
		a.clip = clips[0];
		return a;
	}

	/// <summary>
	/// Every button gets its own collider, a renderer set to normal and a click sound; with no
	/// target, function and parameter stay empty.
	/// </summary>
	static MenuButton Button(string name, Transform parent, float x, float y, GameObject target = null, string function = "", string parameter = "")
	{
		GameObject go = Obj(name, parent, x, y);
		go.AddComponent<BoxCollider>();
		go.AddComponent<MeshRenderer>().material = normal;
		MenuButton b = go.AddComponent<MenuButton>();
		b.targetObject = target;
		b.targetFunction = function;
		b.targetParameter = parameter;
		b.buttonModel = go.transform;
		b.matNormal = normal;
		b.matPush = pushed;
		b.buttonPushSound = Sound("click");
		return b;
	}

	/// <summary>A button of a panel: switched off until the panel opens.</summary>
	static MenuButton PanelButton(string name, Transform panel, float x, float y, GameObject target = null, string function = "", string parameter = "")
	{
		MenuButton b = Button(name, panel, x, y, target, function, parameter);
		b.switchoff = true;
		return b;
	}

	/// <summary>A button that only the code pushes: no renderer or collider in use.</summary>
	static MenuButton Trigger(string name, Transform parent)
	{
		// Button always adds a renderer and a collider, so a trigger switches both off afterwards.
		MenuButton b = Button(name, parent, 9, 4.5f);
		b.renderer.enabled = false;
		b.collider.enabled = false;
		return b;
	}

	/// <summary>A panel parents its buttons; its detector renderer shows whether it is in view (it slides in by animation).</summary>
	static Transform Panel(string name, Transform parent, string detector)
	{
		Transform panel = Obj(name, parent, 0, 0).transform;
		// The detector is the panel's first child, 20 units up; both scene builders fetch it with
		// GetChild(0), so it has to stay the first child added.
		Obj(detector, panel, 0, 20).AddComponent<MeshRenderer>();
		return panel;
	}

	static T Service<T>() where T : Component { return new GameObject(typeof(T).Name).AddComponent<T>(); }

	/// <summary>What both scenes hold: the service objects, Loading and the main camera with its music.</summary>
	static GameObject Common(float x, float y, float z, out GameObject loading)
	{
		Service<GameCenter>();
		Service<GooglePlayCenter>();
		Service<FacebookMgr>();
		Service<Shopping>();
		Service<ShowAdmob>();
		Loading fader = Service<Loading>();
		fader.iimage = new Texture2D(1920, 1440);
		fader.gui_renderer = Obj("gui_renderer", fader.transform, 0, 0);
		fader.gui_renderer.AddComponent<Loading_guirender>();
		fader.gameObject.AddComponent<GUIH>();
		loading = fader.gameObject;
		GameObject cam = Obj("Main Camera", null, x, y, z);
		// The tag lets Camera.main find this camera; Example's ScreenPoint falls back to it for
		// objects the GUI camera doesn't see.
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<Control>();
		cam.AddComponent<AudioSource>();
		// Status reports music as on from this object's AudioSource, which MusicController shares
		// with the camera.
		cam.AddComponent<MusicController>().music = Sound("music");
		return cam;
	}

	static void Clouds(Transform campos)
	{
		Clouds clouds = Service<Clouds>();
		clouds.speed = -1;
		clouds.distance_factor = 0.5f;
		clouds.campos = campos;
		// Three clouds at x -4, 0 and 4, height 6, and depth 0, 30 and 60, all children of the one
		// Clouds object.
		for (int i = 0; i < 3; i++) Obj("cloud" + i, clouds.transform, i * 4 - 4, 6, i * 30);
	}

	public static void MainMenu()
	{
		Service<CleanSetup>();
		GameObject loading;
		GameObject cam = Common(0, 0, -10, out loading);
		cam.GetComponent<Camera>().orthographic = true;
		MainMenu menu = Service<MainMenu>();
		Transform ui = Obj("ui", null, 0, 0).transform;

		// Play sends LoadScene with game_screen to the Loading object and carries a sparkle effect
		// prefab as its particle.
		Button("play", ui, -6, 3, loading, "LoadScene", "game_screen").particle = Effect("sparkle");
		Button("leaderboard", ui, -3, 3, menu.gameObject, "ShowLeaderBoard");
		Button("achievements", ui, 3, 3, menu.gameObject, "ShowAchivments");
		Button("like", ui, 6, 3, menu.gameObject, "FacebookLike");
		Button("removeads", ui, -6, -3, menu.gameObject, "StartBuy");
		foreach (string pref in new[] { "music", "sound" })
		{
			// Music sits at x 3 and sound at x 6; each toggle's preference key is its own name,
			// with an arrow child 0.6 above it.
			MenuButton toggle = Button(pref, ui, pref == "music" ? 3 : 6, -3);
			toggle.ArrowTogglemode = MenuButton.ToggleMode.SingleToggle;
			toggle.PreferenceValue = pref;
			Obj("arrow", toggle.transform, 0, 0.6f);
		}

		Transform info = Panel("info_panel", ui, "info_detect");
		MenuButton open = Button("info", ui, -3, -3);
		open.swipe_activate = Control.SWIPES.RIGHT_2_LEFT;
		open.SwitchOnList = new[] { info };
		menu.info_close = PanelButton("info_close", info, -5, 0);
		menu.info_close.SwitchOffList = new[] { info };

		Transform shop = Panel("shop_panel", ui, "shop_detect");
		menu.noshop_button = Trigger("noshop_button", ui);
		menu.noshop_button.SwitchOnList = new[] { shop };
		menu.noshop_close = PanelButton("noshop_close", shop, -2.5f, 0);
		menu.noshop_close.SwitchOffList = new[] { shop };

		Transform exit = Panel("exit_panel", ui, "exit_detect");
		menu.back_button = Trigger("back_button", ui);
		menu.back_button.SwitchOnList = new[] { exit };
		PanelButton("exit_yes", exit, 2.5f, 0, menu.gameObject, "Quit");
		PanelButton("exit_no", exit, 5, 0).SwitchOffList = new[] { exit };

		menu.info_detect = info.GetChild(0).gameObject;
		menu.shop_detect = shop.GetChild(0).gameObject;
		menu.exit_detect = exit.GetChild(0).gameObject;

		AspectRatioObject logo = Obj("logo", null, 0, 1.5f).AddComponent<AspectRatioObject>();
		logo.pos_scale_4_3 = new Vector3(1, 0.8f, 1);
		logo.pos_scale_16_10 = new Vector3(1, 0.9f, 1);
		Clouds(cam.transform);
	}

	/// <summary>
	/// The trunk box is 4 high and centred at 2, so it spans 0 to 4; the crown box is 1 high at
	/// 5.5, spanning 5 to 6. Both bodies are kinematic, so physics steps don't move them.
	/// </summary>
	static GameObject Palm(string name, float trunkY, float uptrunkY)
	{
		GameObject palm = new GameObject(name);
		PalmTree tree = palm.AddComponent<PalmTree>();
		tree.explosion_force = 3;
		tree.explosion_radius = 5;
		tree.trunkY = trunkY;
		tree.uptrunkY = uptrunkY;
		palm.AddComponent<Restarter>().destroy_if_restart = true;
		foreach (string piece in new[] { "trunk", "crown" })
		{
			GameObject go = Obj(piece, palm.transform, 0, piece == "trunk" ? 2 : 5.5f);
			go.AddComponent<BoxCollider>().size = new Vector3(0.5f, piece == "trunk" ? 4 : 1, 0.5f);
			go.AddComponent<Rigidbody>().isKinematic = true;
			if (piece == "trunk") go.AddComponent<MeshRenderer>();
			else go.AddComponent<SkinnedMeshRenderer>();
		}
		// Prefab marks the whole tree and drops it from the live objects, so the template never
		// gets messages; copies made by Instantiate are new objects without the mark.
		return Engine.Prefab(palm);
	}

	static GameObject Effect(string name)
	{
		GameObject effect = new GameObject(name);
		effect.AddComponent<TimeBomb>().time = 1;
		effect.AddComponent<Restarter>().destroy_if_restart = true;
		return Engine.Prefab(effect);
	}

	static Transform Text(string name, Transform parent, float x, float y)
	{
		GameObject text = Obj(name, parent, x, y);
		text.AddComponent<TextMesh>();
		// The shadow is a child 0.05 right and 0.05 down; Status lists it too, so a score shows as
		// both score= and score_shadow=.
		Obj(name + "_shadow", text.transform, 0.05f, -0.05f).AddComponent<TextMesh>();
		return text.transform;
	}

	public static void GameScreen()
	{
		GameObject loading;
		// The GUI camera and the ui root both sit at x 1000, which keeps the interface apart from
		// the game world around x 0.
		GameObject guiCam = Obj("GUI Camera", null, 1000, 0, -10);
		guiCam.AddComponent<Camera>().orthographic = true;
		GameObject cam = Common(0, 3, -8, out loading);
		Transform ui = Obj("ui", null, 1000, 0).transform;
		cam.GetComponent<Control>().iGUICam = guiCam.GetComponent<Camera>();

		GameObject bird = Obj("bird", null, 0, 3);
		Flappy flappy = bird.AddComponent<Flappy>();
		bird.AddComponent<AudioSource>();
		bird.AddComponent<Restarter>();
		flappy.forward_speed = 5;
		flappy.flap_velocity = 10;
		flappy.Ymax = 5;
		flappy.gravity = -25;
		flappy.ground_y = 0;
		flappy.rotation_force = 3;
		flappy.anmStart = Clip("idle", 1);
		flappy.anmFlap = Clip("flap", 0.3f);
		flappy.anmFall = Clip("fall", 0.5f);
		flappy.anmTreeHits = new[] { Clip("hit1", 0.3f), Clip("hit2", 0.3f) };
		flappy.anmTreeDeath = Clip("treedeath", 0.5f);
		flappy.anmGroundDeath = Clip("grounddeath", 1);
		flappy.anmGroundDeathLoop = Clip("grounddeath_loop", 1);
		flappy.anmTreeGroundDeath = Clip("treegrounddeath", 1);
		flappy.anmTreeGroundDeathLoop = Clip("treegrounddeath_loop", 1);
		flappy.sfx_flap = Sound("flap");
		flappy.sfx_fall = Sound("fall");
		flappy.sfx_treehits = new[] { Sound("hit1"), Sound("hit2") };
		flappy.sfx_treedeath = Sound("treedeath");
		flappy.sfx_grounddeath = Sound("grounddeath");
		flappy.sfx_treegrounddeath = Sound("treegrounddeath");
		flappy.effect_treehit = Effect("hit_effect");
		flappy.effect_treedeath = flappy.effect_grounddeath = flappy.effect_treegrounddeath = Effect("dust_effect");
		// Every clip Flappy holds is registered on the model child, with idle first as the
		// default; a clip left out would make Animation.Play log an error and return false.
		Anim(Obj("model", bird.transform, 0, 0), flappy.anmStart, flappy.anmFlap, flappy.anmFall, flappy.anmTreeHits[0], flappy.anmTreeHits[1],
			flappy.anmTreeDeath, flappy.anmGroundDeath, flappy.anmGroundDeathLoop, flappy.anmTreeGroundDeath, flappy.anmTreeGroundDeathLoop);
		// The shadow starts at y 2.5, which is the bird's 3 plus its offset of -0.5.
		Blob shadow = Obj("shadow", null, 0, 2.5f).AddComponent<Blob>();
		shadow.link = bird.transform;
		shadow.offset = new Vector3(0, -0.5f, 0);

		FlappyCam follow = cam.AddComponent<FlappyCam>();
		follow.flappy = bird.transform;
		// Zoffset -8 matches the camera's start at z -8 with the bird at z 0.
		follow.Zoffset = -8;
		Game game = cam.AddComponent<Game>();
		cam.AddComponent<Restarter>();
		game.flapy = flappy;
		game.background = Obj("background", null, 0, 0, 6).transform;
		game.rear_background = Obj("rear_background", null, 0, 0, 12).transform;
		game.background.gameObject.AddComponent<Restarter>();
		game.rear_background.gameObject.AddComponent<Restarter>();
		// The easy and hard palm templates differ only in trunkY, 2 against 4.
		game.palmprefabs_easy = new[] { Palm("palm_easy", 2, 6) };
		game.palmprefabs = new[] { Palm("palm_hard", 4, 6) };
		game.tree_zoffset = 20;
		game.tree_distances = 10;
		game.level_step = 10;
		game.ingame_score = Text("score", ui, 0, 4.2f);
		game.high_score = Text("best", ui, 3, 1.5f);
		game.end_score = Text("end", ui, -3, 1.5f);

		Transform pausePanel = Panel("pause_panel", ui, "detector_pausemenu");
		Transform endPanel = Panel("gameend_panel", ui, "detector_gameend");
		Transform noshopPanel = Panel("noshop_panel", ui, "detector_noshop");
		game.detector_pausemenu = pausePanel.GetChild(0).gameObject;
		game.detector_gameend = endPanel.GetChild(0).gameObject;
		game.detector_noshop = noshopPanel.GetChild(0).gameObject;

		// Pause hides itself and shows the pause panel, and goback undoes both.
		game.pause_btn = Button("pause", ui, 8, 4.2f, cam, "Pause");
		game.pause_btn.SwitchOnList = new[] { pausePanel };
		game.pause_btn.SwitchOffList = new[] { game.pause_btn.transform };
		game.pause_goback_btn = PanelButton("goback", pausePanel, 0, 3, cam, "Continue");
		game.pause_goback_btn.SwitchOnList = new[] { game.pause_btn.transform };
		game.pause_goback_btn.SwitchOffList = new[] { pausePanel };

		// Retry closes the end panel and brings the pause button back, the reverse of what the
		// death triggers below do.
		MenuButton retry = PanelButton("retry", endPanel, -4.5f, -3.5f, cam, "Restart");
		retry.SwitchOffList = new[] { endPanel };
		retry.SwitchOnList = new[] { game.pause_btn.transform };
		game.menu_btn = PanelButton("menu", endPanel, -1.5f, -3.5f, loading, "LoadScene", "main_menu");
		PanelButton("share", endPanel, 1.5f, -3.5f, cam, "SendScore");
		PanelButton("removeads", endPanel, 4.5f, -3.5f, cam, "StartBuy");
		// Both death triggers are assigned to Flappy inside the array itself, and each one opens
		// the end panel and hides the pause button.
		foreach (MenuButton dead in new[] { flappy.button_dead = Trigger("button_dead", ui), flappy.button_dead_highscore = Trigger("button_dead_highscore", ui) })
		{
			dead.SwitchOnList = new[] { endPanel };
			dead.SwitchOffList = new[] { game.pause_btn.transform };
		}

		game.noshop_button = Trigger("noshop", ui);
		game.noshop_button.SwitchOnList = new[] { noshopPanel };
		game.close_noshop_btn = PanelButton("close_noshop", noshopPanel, -6, 3);
		game.close_noshop_btn.SwitchOffList = new[] { noshopPanel };

		TapBoard board = Obj("tapboard", null, 0, 3, 2).AddComponent<TapBoard>();
		board.flappy = flappy;
		board.Zoffset = 2;
		board.tapinbtn = Trigger("tap_in", ui);
		board.tapoutbtn = Trigger("tap_out", ui);
		foreach (MenuButton tap in new[] { board.tapinbtn, board.tapoutbtn })
			Anim(tap.gameObject, tap.clipPush = Clip(tap.name, 0.5f));

		GameObject sfx = Obj("sfx", null, 0, 0);
		sfx.AddComponent<AudioSource>();
		sfx.AddComponent<SfxController>().sfx = Sound("wind");
		Service<FPSCounter>();
		Clouds(cam.transform);
	}
}
