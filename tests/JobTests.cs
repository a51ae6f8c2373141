/*
 * Each test starts from the fresh launch that GameTest sets up, then drives the example with text
 * commands (wait, tap, back, swipe, pause) through Play. It then checks the result through static
 * game state, the Singletone instances of the plugin classes, the preferences and the captured
 * log. Most game-screen tests first call ToGame, and ScoreAndDie where they need the end panel.
 * Waits are sized so that scene loads, fades and button delays have finished before the asserts
 * run.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test for each job of shared/JOBS.md, played through the example's scenes and commands.</summary>
public class JobTests : GameTest
{
	[Fact]
	public void J1_StartUp()
	{
		// At 0.05 s the start-up fade is half drawn: exactly one GUI draw, with an alpha strictly
		// between 0.01 and 0.99, and Google Play is not yet connected.
		Play("wait 0.05");
		Assert.InRange(GUI.drawn.Single().color.a, 0.01f, 0.99f);
		Assert.NotEqual(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.state);
		// One more second lets start-up finish. The -1 default for removead proves that the key
		// was written as 0, not just missing. After that the fade is over and nothing is drawn.
		Play("wait 1");
		Assert.Equal(1, PlayerPrefs.GetInt("music"));
		Assert.Equal(1, PlayerPrefs.GetInt("sound"));
		Assert.Equal(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.state);
		Assert.NotNull(Singletone<GooglePlayManager>.instance.player);
		Assert.True(Singletone<SPFacebook>.instance.IsInited);
		Assert.Equal(0, PlayerPrefs.GetInt("removead", -1));
		Assert.Equal(1, PlayerPrefsM.music);
		Assert.True(Singletone<AndroidAdMobController>.instance.banner.IsShowing);
		Assert.True(Example.Find<MusicController>().audio.isPlaying);
		Assert.False(Loading.fading);
		Assert.Empty(GUI.drawn);
	}

	[Fact]
	public void J2_MenuToGameAndBack()
	{
		// ToGame waits 1 s, taps play, then allows 1.5 s for the scene change.
		ToGame();
		Assert.Equal("game_screen", Application.loadedLevelName);
		Assert.Equal("main_menu", PlayerPrefs.GetString("prev_scene"));
		// A single tap followed by 3 s without taps lets the bird fall and die, which brings up
		// the end panel and its menu button.
		Play("tap", "wait 3", "tap menu", "wait 1.5");
		Assert.Equal("main_menu", Application.loadedLevelName);
		// Each service object must exist exactly once after reloading main_menu, so objects kept
		// across scenes are not duplicated.
		foreach (string service in new[] { "GameCenter", "GooglePlayCenter", "FacebookMgr", "Shopping", "ShowAdmob" })
			Assert.Single(Engine.Objects, g => g.name == service);
	}

	[Fact]
	public void J3_FlyingAndSmashingPalms()
	{
		ToGame();
		// The tapboard starts between 1.5 and 2 units ahead of the bird on z.
		Assert.InRange(Find("tapboard").transform.position.z - Bird.transform.position.z, 1.5f, 2);
		Play("tap");
		Assert.True(Get<Animation>("tap_out").isPlaying);
		float cloud = Find("cloud0").transform.position.z;
		// Steps 0.1 s at a time and taps only while the bird is below 4.7, until the first point
		// or 100 steps (10 s). Each step is a wait followed by either a tap or "wait 0".
		for (int i = 0; i < 100 && Game.score == 0; i++) Play("wait 0.1", Bird.transform.position.y < 4.7f ? "tap" : "wait 0");
		Assert.NotNull(Find("hit_effect(Clone)"));
		Assert.False(Singletone<AndroidAdMobController>.instance.banner.IsShowing);
		// The trunk of the first easy palm stays kinematic until it is hit. Three flaps later it
		// is released and moving, and the hit effect has gone.
		Rigidbody trunk = Find("palm_easy(Clone)").transform.FindChild("trunk").GetComponent<Rigidbody>();
		Assert.True(trunk.isKinematic);
		Fly(3);
		Assert.False(trunk.isKinematic);
		Assert.True(trunk.velocity.magnitude > 0);
		Assert.Null(Find("hit_effect(Clone)"));
		Assert.Equal("1", Get<TextMesh>("score").text);
		// The shadow sits 0.2 to 0.8 below the bird, and the camera trails it by 7 to 9 units on
		// z.
		Assert.InRange(Find("shadow").transform.position.y - Bird.transform.position.y, -0.8f, -0.2f);
		Assert.InRange(Camera.main.transform.position.z, Bird.transform.position.z - 9, Bird.transform.position.z - 7);
		Assert.True(Find("background").transform.position.z > 6);
		Assert.NotEqual(cloud, Find("cloud0").transform.position.z);
		// Forty single flaps (20 s), collecting every object name after each one. A hard palm that
		// appeared and was removed again still shows up in the collected names.
		string[] seen = Enumerable.Range(0, 40).SelectMany(i => { Fly(1); return Engine.Objects.Select(g => g.name).ToArray(); }).ToArray();
		Assert.Equal(Flappy.BIRD.Fly, Bird.state);
		Assert.Contains("palm_hard(Clone)", seen);
		Assert.True(Game.score >= 9);
		// No palm may remain more than 5.1 units behind the bird.
		Assert.DoesNotContain(Engine.Objects, g => g.name.StartsWith("palm") && g.transform.position.z < Bird.transform.position.z - 5.1f);
	}

	[Fact]
	public void J4_DeathAndBestScore()
	{
		ToGame();
		// Seven flaps score the first point, and the 4 s wait lets the bird fall to the ground.
		ScoreAndDie();
		Assert.Equal(Flappy.BIRD.Grounddeath, Bird.state);
		Assert.False(Example.Find<MusicController>().audio.isPlaying);
		// A first score beats the empty best, so the high-score death sound plays and the ordinary
		// one does not.
		Assert.True(Pushed("button_dead_highscore"));
		Assert.False(Pushed("button_dead"));
		Assert.False(Get<MenuButton>("retry").switchoff);
		Assert.Equal("1", Get<TextMesh>("end").text);
		Assert.Equal("1", Get<TextMesh>("best_shadow").text);
		Assert.Equal(1, Singletone<GooglePlayManager>.instance.GetLeaderBoard("leaderboard_default").score);
		Assert.True(Singletone<AndroidAdMobController>.instance.banner.IsShowing);
		// The best score is written to the preferences file as the line "score=1".
		Assert.Contains("score=1", File.ReadAllLines(prefs));

		// Restarting on the same preferences file acts as a new launch. Dying with 0 points then
		// plays the ordinary death sound and shows the stored best of 1.
		Example.Start(1920, 1080, prefs);
		ToGame();
		Assert.Equal(1, PlayerPrefsM.score);
		Play("tap", "wait 3");
		Assert.True(Pushed("button_dead"));
		Assert.Equal("1", Get<TextMesh>("best").text);
	}

	[Fact]
	public void J5_Restart()
	{
		ToGame();
		ScoreAndDie();
		Play("tap retry", "wait 1");
		Assert.Equal(Flappy.BIRD.Intro, Bird.state);
		Assert.Equal(0, Game.score);
		Assert.InRange(Bird.transform.position.z, 0, 3);
		// Retry clears every spawned "(Clone)" object and switches the retry button off again.
		Assert.DoesNotContain(Engine.Objects, g => g.name.EndsWith("(Clone)"));
		Assert.True(Example.Find<MusicController>().audio.isPlaying);
		Assert.True(Get<MenuButton>("retry").switchoff);
	}

	[Fact]
	public void J6_Pause()
	{
		ToGame();
		Play("tap", "tap pause", "wait 1");
		Assert.True(Game.pause);
		float z = Bird.transform.position.z;
		// While paused, the bird's z stays unchanged over a full second. After goback it moves
		// forward again.
		Play("wait 1");
		Assert.Equal(z, Bird.transform.position.z);
		Play("tap goback", "wait 1");
		Assert.False(Game.pause);
		Assert.True(Bird.transform.position.z > z);
		// The plain "pause" command, not a tap on the button, pauses a running game as well.
		Play("tap", "pause", "wait 1");
		Assert.True(Game.pause);
	}

	[Fact]
	public void J7_BackKey()
	{
		// The first back on the menu opens the exit dialog.
		Play("wait 1", "back", "wait 1");
		Assert.False(Get<MenuButton>("exit_yes").switchoff);
		// Placing a detector at x 0 is how these menu tests mark a panel as showing, so this
		// second back quits.
		InView("exit_detect", 0);
		Play("back");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void J8_ShareTheScore()
	{
		ToGame();
		ScoreAndDie();
		// 0.7 s after tapping share, the login has happened but nothing is posted yet. The post
		// comes within one more second.
		Play("tap share", "wait 0.7");
		Assert.True(Singletone<SPFacebook>.instance.IsLoggedIn);
		Assert.Null(Singletone<SPFacebook>.instance.lastPost);
		Play("wait 1");
		// The post's recipient is empty; its fifth field, the link description, carries the score
		// text.
		Assert.Equal(new[] { "", "http://www.facebook.com/examplegamepage", "Smash Hit Bird" }, Singletone<SPFacebook>.instance.lastPost.Take(3));
		Assert.Equal("My new score: 1", Singletone<SPFacebook>.instance.lastPost[4]);
	}

	[Fact]
	public void J9_RemoveAds()
	{
		// The billing class always answers unpaid, so the banner stays and the shop panel stays
		// shut. Once the product is marked bought, the second tap pushes noshop_button and opens
		// the panel.
		Play("wait 1", "tap removeads", "wait 1");
		Assert.Contains("purchase of removead asked for", log.ToString());
		Assert.False(Singletone<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased("removead"));
		Assert.True(Singletone<AndroidAdMobController>.instance.banner.IsShowing);
		Assert.True(Get<MenuButton>("noshop_close").switchoff);
		Singletone<AndroidInAppPurchaseManager>.instance.inventory.MarkPurchased("removead");
		Play("tap removeads", "wait 1");
		Assert.True(Pushed("noshop_button"));
		Assert.False(Get<MenuButton>("noshop_close").switchoff);
	}

	[Fact]
	public void J10_LeaderboardAndAchievements()
	{
		// A refused sign-in stores stop_gamecenter as 1. Tapping leaderboard afterwards clears it
		// and connects.
		GooglePlayConnection.refuseSignIn = true;
		Play("wait 1");
		Assert.Equal(1, PlayerPrefs.GetInt("stop_gamecenter"));
		GooglePlayConnection.refuseSignIn = false;
		Play("tap leaderboard", "wait 1.5");
		Assert.Equal(0, PlayerPrefs.GetInt("stop_gamecenter"));
		Assert.Contains("Google Play leaderboard leaderboard_default: no score", log.ToString());
		Assert.Equal(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.state);
		GameCenter.instance.AddAchivment("achievement_5_pts_award");
		Play("tap achievements", "wait 1");
		Assert.Contains("Google Play achievements: achievement_5_pts_award", log.ToString());
	}

	[Fact]
	public void J11_Like()
	{
		Play("wait 1", "tap like", "wait 1");
		Assert.Contains("Open URL: http://www.facebook.com/examplegamepage", log.ToString());
	}

	[Fact]
	public void J12_MusicAndSoundSwitches()
	{
		// Switching music off saves 0, stops the music and hides the switch arrow. The game screen
		// then takes its sfx volume from the sound switch.
		Play("wait 1", "tap music", "wait 1");
		Assert.Equal(0, PlayerPrefs.GetInt("music"));
		Assert.False(Example.Find<MusicController>().audio.isPlaying);
		Assert.False(Get<MenuButton>("music").transform.FindChild("arrow").gameObject.activeInHierarchy);
		Play("tap music", "wait 1", "tap sound", "wait 1");
		Assert.Equal(1, PlayerPrefsM.music);
		Assert.True(Example.Find<MusicController>().audio.isPlaying);
		Assert.Equal(0, PlayerPrefsM.sound);
		Play("tap play", "wait 1.5");
		Assert.Equal(0, Get<AudioSource>("sfx").volume);
	}

	[Fact]
	public void J13_Quit()
	{
		Play("wait 1", "back", "wait 1", "tap exit_yes", "wait 1");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void J14_ButtonBehaviour()
	{
		// Pressing down shows the pushed material and plays the push sound within 0.02 s. The
		// action itself fires between 0.4 and 0.6 s after release.
		Play("wait 1");
		Vector3 at = Camera.main.WorldToScreenPoint(Find("leaderboard").transform.position);
		Engine.Pointer(true, at);
		Example.Run("wait 0.02");
		Assert.Equal("pushed", Get<Renderer>("leaderboard").material.name);
		Assert.True(Pushed("leaderboard"));
		Engine.Pointer(false, at);
		Play("wait 0.4");
		Assert.DoesNotContain("Google Play leaderboard", log.ToString());
		Play("wait 0.2");
		Assert.Contains("Google Play leaderboard", log.ToString());
		Assert.Equal("normal", Get<Renderer>("leaderboard").material.name);
		// A left swipe opens the info panel, and tapping play spawns a sparkle.
		Play("swipe left", "wait 1");
		Assert.False(Get<MenuButton>("info_close").switchoff);
		Play("tap play");
		Assert.NotNull(Find("sparkle(Clone)"));
	}

	[Fact]
	public void J15_ScreenHelpers()
	{
		// At 1440x1080 the scale is 1440/1920 = 0.75. Zoom 2 translates by minus half the screen
		// (-720, -540) and scales by 2 × 0.75 = 1.5. The 200x100 background is centred in
		// 1920x1080 units: (1920-200)/2 = 860 and (1080-100)/2 = 490.
		Example.Start(1440, 1080, prefs);
		ToGame();
		Assert.Equal(0.75f, GUIH.getScale());
		Play("wait 1");
		Assert.Matches("^FPS: 6[01]$", GUI.drawn.Single().text);
		GUIH.CreateZoomMatrix(2);
		Assert.Equal(new Vector3(-720, -540, 0), GUI.matrix.translation);
		Assert.Equal(1.5f, GUI.matrix.scale.x);
		GUIH.DrawCenterBg(new Texture2D(200, 100));
		Assert.Equal(new Rect(860, 490, 200, 100), GUI.drawn.Last().position);
		Assert.Equal("best_shadow", GUIH.FindTransform(Find("best").transform, "best_shadow").name);
		// On a fresh 4:3 start, a local-mode object at y 1.5 with a 4:3 scale of 0.8 ends at 1.5 ×
		// 0.8 = 1.2.
		Example.Start(1440, 1080, prefs);
		Play("wait 0.1");
		Assert.Equal(1.2f, Find("logo").transform.position.y, 4);
		AspectRatioObject local = new GameObject("local").AddComponent<AspectRatioObject>();
		local.transform.parent = Find("logo").transform;
		local.transform.localPosition = new Vector3(0, 1.5f, 0);
		local.pos_scale_4_3 = new Vector3(1, 0.8f, 1);
		local.transform_local = true;
		Play("wait 0.1");
		Assert.Equal(1.2f, local.transform.localPosition.y, 4);
	}
}
