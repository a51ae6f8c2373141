/*
 * Runs the single rules and side branches behind the jobs: swipe classification, the button modes,
 * back-key routing per panel, sign-in refusal, billing failure, death by trunk, load guarding,
 * preference and screen helpers. Like the job tests, each starts from a fresh launch and drives
 * the example through Play and direct Engine pointer calls. Most then set a field or a class's
 * state between commands and read the effect.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : GameTest
{
	[Theory]
	[InlineData("swipe left", Control.SWIPES.RIGHT_2_LEFT)]
	[InlineData("swipe right", Control.SWIPES.LEFT_2_RIGHT)]
	[InlineData("swipe up", Control.SWIPES.DOWN_2_UP)]
	[InlineData("swipe down", Control.SWIPES.UP_2_DOWN)]
	[InlineData("tap", Control.SWIPES.NOTHING)]
	public void Control_ClassifiesSwipes(string command, Control.SWIPES expected)
	{
		// A tap moves too little to count, so it classifies as NOTHING.
		Play("wait 1", command);
		Assert.Equal(expected, Control.swipe);
	}

	[Fact]
	public void MenuButton_RadioToggleSetsItselfAndClearsItsFriends()
	{
		// Music is first switched off, so the radio tap can be seen setting it to 1 while clearing
		// its friend, sound, to 0.
		Play("wait 1", "tap music", "wait 1");
		Assert.Equal(0, PlayerPrefsM.music);
		MenuButton music = Get<MenuButton>("music");
		music.ArrowTogglemode = MenuButton.ToggleMode.RadioToggle;
		music.ArrowFriends = new[] { Get<MenuButton>("sound") };
		Play("tap music", "wait 1");
		Assert.Equal(1, PlayerPrefsM.music);
		Assert.Equal(0, PlayerPrefsM.sound);
		Play("tap music");
		Assert.Equal("normal", Get<Renderer>("music").material.name);
	}

	/// <summary>
	/// Presses at the button, moves by offset and back, one engine step each, then releases only
	/// when asked. The closing 1 s wait lets any delayed action fire.
	/// </summary>
	void Press(string button, Vector3 offset, bool release)
	{
		Vector3 at = Camera.main.WorldToScreenPoint(Find(button).transform.position);
		Engine.Pointer(true, at);
		Engine.Step();
		Engine.Pointer(true, at + offset);
		Engine.Step();
		Engine.Pointer(true, at);
		Engine.Step();
		if (release) Engine.Pointer(false, at);
		Play("wait 1");
	}

	[Fact]
	public void MenuButton_LaunchesAtReleaseUnlessBlockedBySwipe()
	{
		Play("wait 1");
		MenuButton like = Get<MenuButton>("like");
		like.launchAtRelease = true;
		// With launchAtRelease set, a held press does nothing; the release then triggers the
		// button.
		Press("like", Vector3.zero, false);
		Assert.False(Pushed("like"));
		Engine.Pointer(false, Input.mousePosition);
		Play("wait 1");
		Assert.Contains("Open URL", log.ToString());
		like.blockWhenSwipe = true;
		// Clears the recorded sound so that Pushed reflects only the swiped press.
		Get<AudioSource>("like").lastOneShot = null;
		// A 600 px horizontal move counts as a swipe, so blockWhenSwipe drops the press.
		Press("like", new Vector3(-600, 0, 0), true);
		Assert.False(Pushed("like"));
	}

	[Fact]
	public void MenuButton_GlobalLockHoldsOtherButtonsUntilRelease()
	{
		Play("wait 1");
		// While leaderboard holds the global lock, a tap on like is ignored. After the 1 s wait
		// the lock is free again.
		Get<MenuButton>("leaderboard").lockAllOtherButtons = true;
		Play("tap leaderboard", "tap like");
		Assert.Same(Find("leaderboard"), MenuButton.GlobalLock);
		Assert.False(Pushed("like"));
		Play("wait 1", "tap like");
		Assert.Null(MenuButton.GlobalLock);
		Assert.True(Pushed("like"));
	}

	[Fact]
	public void MenuButton_BlockTimerIgnoresTaps()
	{
		Play("wait 1");
		// A 1 s block timer still swallows a tap made within its first half second.
		Get<MenuButton>("like").SetBlocktimer(1);
		Play("tap like", "wait 0.5");
		Assert.False(Pushed("like"));
	}

	[Theory]
	[InlineData("detector_noshop", "close_noshop")]
	[InlineData("detector_gameend", "menu")]
	[InlineData("detector_pausemenu", "goback")]
	[InlineData(null, "pause")]
	public void Game_BackKeyClosesTheShowingPanel(string detector, string pushed)
	{
		// On the game screen a detector at x 1000 marks its panel as showing. With none showing,
		// back pushes pause. Exactly one of the four buttons may be pushed.
		ToGame();
		if (detector != null) InView(detector, 1000);
		Play("back");
		Assert.True(Pushed(pushed));
		Assert.Equal(1, new[] { "close_noshop", "menu", "goback", "pause" }.Count(Pushed));
	}

	[Theory]
	[InlineData("info_detect", "info_close")]
	[InlineData("shop_detect", "noshop_close")]
	[InlineData(null, "back_button")]
	public void MainMenu_BackKeyClosesTheShowingPanel(string detector, string pushed)
	{
		Play("wait 1");
		// The main menu instead marks a showing panel with its detector at x 0. Back then closes
		// that panel and never quits.
		if (detector != null) InView(detector, 0);
		Play("back");
		Assert.True(Pushed(pushed));
		Assert.Equal(1, new[] { "info_close", "noshop_close", "back_button" }.Count(Pushed));
		Assert.False(Engine.quit);
	}

	[Fact]
	public void Game_GoingToTheBackgroundLeavesAShowingPanel()
	{
		ToGame();
		// With the end panel showing, going to the background leaves pause unpushed.
		InView("detector_gameend", 1000);
		Play("pause");
		Assert.False(Pushed("pause"));
	}

	[Fact]
	public void GameCenter_SkipsSubmitsAfterARefusedSignInUntilTheBoardIsOpened()
	{
		// After a refused sign-in, scores and achievements are dropped and the local score stays
		// 0. Opening the board re-enables submitting, so a later 7 sticks.
		GooglePlayConnection.refuseSignIn = true;
		Play("wait 1");
		GameCenter.instance.SetMyScore(7);
		GameCenter.instance.AddAchivment("achievement_5_pts_award");
		Assert.Null(Singletone<GooglePlayManager>.instance.GetLeaderBoard("leaderboard_default"));
		Assert.Empty(Singletone<GooglePlayManager>.instance.achievements);
		Assert.Equal(0, GameCenter.instance.GetMyScore());
		GameCenter.instance.ShowLeaderBoard();
		GameCenter.instance.SetMyScore(7);
		Assert.Equal(7, GameCenter.instance.GetMyScore());
	}

	[Fact]
	public void Game_HigherLeaderboardScoreBecomesTheBest()
	{
		ToGame();
		// A leaderboard score of 50 beats the local best of 0. It becomes the shown and stored
		// best, and dying with 0 points plays the ordinary death sound.
		Singletone<GooglePlayManager>.instance.submitScore("leaderboard_default", 50);
		Play("tap", "wait 3");
		Assert.Equal("50", Get<TextMesh>("best").text);
		Assert.Equal(50, PlayerPrefs.GetInt("score"));
		Assert.True(Pushed("button_dead"));
	}

	[Fact]
	public void Shopping_ShowsAnErrorWhenBillingIsNotReady()
	{
		// When billing fails to start, an error dialog appears and no purchase is asked for.
		GooglePaymentManager.failInit = true;
		Play("wait 1", "tap removeads", "wait 1");
		Assert.Contains("Dialog: Error: Payment Manager error!", log.ToString());
		Assert.DoesNotContain("purchase of removead", log.ToString());
	}

	[Fact]
	public void PalmTree_KillsABirdAboveItsTrunk()
	{
		ToGame();
		Fly(4);
		PalmTree palm = Example.Find<PalmTree>();
		// Four flaps bring the first palm near; lowering its uptrunkY to 3 puts the flying bird
		// above the trunk. The bird then dies by tree without scoring and lands in
		// TreeGrounddeath.
		palm.uptrunkY = 3;
		Fly(4);
		Assert.True(Bird.state == Flappy.BIRD.Treedeath || Bird.state == Flappy.BIRD.TreeGrounddeath);
		Assert.Equal(0, Game.score);
		Play("wait 3");
		Assert.Equal(Flappy.BIRD.TreeGrounddeath, Bird.state);
		Assert.False(Get<MenuButton>("retry").switchoff);
	}

	[Fact]
	public void Loading_IgnoresASecondLoadScene()
	{
		Play("wait 1");
		// The second LoadScene call is ignored while the first scene change is under way.
		Example.Find<Loading>().LoadScene("game_screen");
		Example.Find<Loading>().LoadScene("main_menu");
		Play("wait 0.5");
		Assert.Equal("game_screen", Application.loadedLevelName);
	}

	[Fact]
	public void PlayerPrefsM_UnknownKeyIsAnErrorAndZero()
	{
		// An unknown key logs an error and gives 0.
		Assert.Equal(0, PlayerPrefsM.getInt("volume"));
		Assert.Contains("Error: invalid preference request: volume", log.ToString());
	}

	[Fact]
	public void GUIH_AlignsRectsToTheScreen()
	{
		// At 1920x1080, right and bottom alignment gives 1920-10-100 = 1810 and 1080-20-50 = 1010.
		// Centre alignment gives 960-50+10 = 920 and 540-25+20 = 535.
		Assert.Equal(new Rect(1810, 1010, 100, 50), GUIH.ARect(10, 20, 100, 50, GUIH.ALIGN_RIGHT | GUIH.ALIGN_BOTTOM));
		Assert.Equal(new Rect(920, 535, 100, 50), GUIH.ARect(10, 20, 100, 50, GUIH.ALIGN_CENTER));
		Assert.Equal(new Rect(10, 20, 100, 50), GUIH.ARect(10, 20, 100, 50, GUIH.ALIGN_LEFT));
	}

	[Theory]
	[InlineData(1024, 768, AspectRatioObject.AR_43)]
	[InlineData(1280, 800, AspectRatioObject.AR_1610)]
	[InlineData(1920, 1080, AspectRatioObject.AR_169)]
	public void AspectRatioObject_FindsTheNearestRatio(int width, int height, int expected)
	{
		// Screen is set directly, with no restart: 1024x768 maps to 4:3, 1280x800 to 16:10 and
		// 1920x1080 to 16:9.
		Screen.width = width;
		Screen.height = height;
		Assert.Equal(expected, AspectRatioObject.CalculateAspect());
	}

	[Fact]
	public void QuitScript_QuitsOnBackWhereItIsPlaced()
	{
		ToGame();
		// A QuitScript added at runtime stays quiet through 0.1 s of frames and quits on back.
		new GameObject("quit").AddComponent<QuitScript>();
		Play("wait 0.1");
		Assert.False(Engine.quit);
		Play("back");
		Assert.True(Engine.quit);
	}
}
