/*
 * Drives the example game end to end through the stub engine and SDK. Each test resets the shared
 * static state, seeds the saved settings and starts at MainMenu. It then clicks buttons by name,
 * sends keys, swipes and steps frames, and checks scenes, sprite frames, the saved Profile, the
 * SDK's request list and the analytics events. Tests run one at a time because Host, Core,
 * PlayerPrefs and the game's singletons are static and shared. SDK answers come only when a frame
 * runs CoreCmp.Update, so a test that waits for one steps at least one frame after asking.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Analytics;
using HeroCraft.SDK;
using MATSDK;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the example's game afresh at MainMenu and drives it by button name.
public class GameTests
{
	// -- Main menu ---------------------------------------------------------------

	[Fact]
	public void Job01_FirstStartPlaysMusicStartsServicesAndSignsIn()
	{
		Start();
		AudioSource music = SoundManager.GetInstance().GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		Assert.Equal("menuMusic", music.clip.name);
		Assert.Equal("Sound", Frame("muteSoundBtn"));
		Assert.Contains("AppFirstStart", EventNames());
		Assert.Contains("AppStart", EventNames());
		Assert.True(Flurry.Instance.sessionStarted);
		Assert.Equal(1, MATBinding.sessions);
		Assert.True(BannersManager.IsVideoAvailable());
		Assert.Equal(1, Profile.LoadProfile().startCounter);
		Assert.Contains("Login TYPE_GPGS", Core.requests);

		// Back in the menu: no second start, the interstitial instead.
		int interstitials = BannersManager.chartBoost.shown.Count;
		Load("MainMenu");
		Assert.Single(EventNames(), e => e == "AppStart");
		Assert.Equal(1, Profile.LoadProfile().startCounter);
		Assert.Equal(interstitials + 1, BannersManager.chartBoost.shown.Count);
	}

	[Fact]
	public void Job01_StartRestoresTheSavedState()
	{
		// These keys are written after SavedProgress, so they override it; with appRun set, no
		// AppFirstStart event is expected.
		Start(1, false, () => {
			PlayerPrefs.SetInt("appRun", 1);
			PlayerPrefs.SetInt("soundMute", 1);
			PlayerPrefs.SetInt("superBug", 1);
			PlayerPrefs.SetInt("superBugEnable", 1);
			PlayerPrefs.SetInt("noGpgs", 1);
			PlayerPrefs.SetString("achieves", "01");
		});
		Assert.DoesNotContain("AppFirstStart", EventNames());
		Assert.Equal("Sound_Off", Frame("muteSoundBtn"));
		Assert.Equal("superBug", Frame("superBugBtn"));
		// With both superBug keys set, the index is expected at -1, the same value Job08 gets by
		// turning the switch on.
		Assert.Equal(-1, Level.infPookIndex);
		// The achieves string is read by position: "01" leaves state 0 unobtained and marks state
		// 1.
		Assert.True(AchievementManager.instance.states[1].obtained);
		Assert.False(AchievementManager.instance.states[0].obtained);
		Assert.DoesNotContain("Login TYPE_GPGS", Core.requests);
	}

	[Fact]
	public void Job02_PlayOpensComicsThenLevelSelection()
	{
		Start();
		Click("playBtn");
		Assert.Equal("Comics", Application.loadedLevelName);

		// A save opened past level 1 is expected to skip the comics and go straight to level
		// selection.
		Start(2);
		Click("playBtn");
		Assert.Equal("SelectLevel", Application.loadedLevelName);
	}

	[Fact]
	public void Job03_SoundButtonSavesAndShowsTheSetting()
	{
		Start();
		Click("muteSoundBtn");
		Assert.True(Profile.LoadSoundMute());
		Assert.True(SoundManager.GetInstance().GetComponent<AudioSource>().mute);
		Assert.Equal("Sound_Off", Frame("muteSoundBtn"));
		Click("muteSoundBtn");
		Assert.False(Profile.LoadSoundMute());
		Assert.Equal("Sound", Frame("muteSoundBtn"));
	}

	[Fact]
	public void Job04_CreditsFadeTheMenuOutAndBackIn()
	{
		Start();
		Click("heroBtn");
		// 35 frames of 1/30 s, about 1.17 s, are taken as long enough for the fade to finish.
		Scenes.Frames(35);
		Assert.NotNull(Scenes.Find("Credits"));
		Assert.Null(Scenes.Find("playBtn"));
		Click("Credits");
		Scenes.Frames(35);
		Assert.Null(Scenes.Find("Credits"));
		SimpleButton play = Scenes.Find("playBtn").GetComponent<SimpleButton>();
		// Full alpha and an enabled button show the menu has faded all the way back in.
		Assert.Equal(1f, play.sprite.color.a);
		Assert.False(play.disabled);
	}

	[Fact]
	public void Job05_MoreGamesOpensTheStorePage()
	{
		Start();
		Click("moreGamesBtn");
		Assert.Equal(GamePrefs.instance.URL_MORE_GAMES_GPLAY, Application.openedURL);
		Assert.Contains("MoreGames", EventNames());
	}

	[Fact]
	public void Job06_AchievementsSignInSyncAndShow()
	{
		Start(1, false, () => {
			PlayerPrefs.SetInt("noGpgs", 1);
			PlayerPrefs.SetString("achieves", "1");
		});
		// Before the click, the service holds 100 for id 3 and 0 for id 1. The stub's sync keeps
		// the higher progress per id, so id 1 reaching 100 means the game sent 100 for it from its
		// own save.
		Natives.serviceAchievements[3] = 100;
		Natives.serviceAchievements[1] = 0;
		Click("achievesBtn");
		// Each answer is queued while the previous one runs, and CoreCmp.Update runs only the
		// answers queued before it began, so sign-in, sync and show need one frame each.
		Scenes.Frames(3);
		// Skip(1) passes over the single request the start made before the click.
		Assert.Equal(new[] { "Login TYPE_GPGS", "SyncAchievements", "ShowAchievements" }, Core.requests.Skip(1));
		Assert.Equal(100, Natives.serviceAchievements[1]);
		Profile profile = Profile.LoadProfile();
		// Place 0 comes from the save and place 2 from the service's id 3; the string is padded to
		// eight places.
		Assert.Equal("10100000", profile.achieves);
		// A successful sign-in is expected to clear noGpgs.
		Assert.False(profile.noGpgs);
	}

	[Fact]
	public void Job07_LeaderboardSignsInThenShowsScores()
	{
		Start(1, false, () => PlayerPrefs.SetInt("noGpgs", 1));
		Click("recordsBtn");
		Scenes.Frames(1);
		// GetScores gets no answer from the stub, so nothing follows it in the list.
		Assert.Equal(new[] { "Login TYPE_GPGS", "SyncAchievements", "GetScores" }, Core.requests.Skip(1));
	}

	[Fact]
	public void Job08_SuperBugSwitchTurnsUnlimitedPowerUpsOnAndOff()
	{
		// superBug alone means the bug is owned but switched off, shown by the _Off frame.
		Start(1, false, () => PlayerPrefs.SetInt("superBug", 1));
		Assert.Equal("superBug_Off", Frame("superBugBtn"));
		Click("superBugBtn");
		Assert.True(Profile.LoadProfile().superBugEnable);
		Assert.Equal(-1, Level.infPookIndex);
		Assert.Equal("superBug", Frame("superBugBtn"));
		Click("superBugBtn");
		Assert.False(Profile.LoadProfile().superBugEnable);
		// Switching the bug off puts the index back to 0.
		Assert.Equal(0, Level.infPookIndex);
	}

	[Fact]
	public void Job09_ShareOpensTheSharePage()
	{
		Start();
		Click("fbBtn");
		Assert.StartsWith("https://www.facebook.com/sharer/", Application.openedURL);
		// The game's store page is passed, escaped, inside the share link.
		Assert.Contains(System.Uri.EscapeDataString(GamePrefs.instance.URL_GAME_GPLAY), Application.openedURL);
	}

	[Fact]
	public void Job10_AdButtonsOnlyInADebugBuild()
	{
		Start();
		// Outside a debug build, the ad buttons are not in the scene at all.
		Assert.Null(Scenes.Find("videoFyberBtn"));

		Start(1, true);
		// Counts are taken first, so only the shows made by the four clicks are compared.
		int chartBoost = BannersManager.chartBoost.shown.Count, fyber = BannersManager.fyber.shown.Count;
		foreach (string b in new[] { "bannerChartboostBtn", "videoChartboostBtn", "bannerFyberBtn", "videoFyberBtn" }) Click(b);
		Assert.Equal(new[] { "interstitial", "video" }, BannersManager.chartBoost.shown.Skip(chartBoost));
		Assert.Equal(new[] { "interstitial", "video" }, BannersManager.fyber.shown.Skip(fyber));
	}

	[Fact]
	public void Job11_EscapeOpensTheQuitDialog()
	{
		Start();
		Scenes.Key(KeyCode.Escape);
		Assert.NotNull(Scenes.Find("QuitDialog"));
		// Once the dialog has closed, a menu button reacts again.
		Click("closeBtn");
		Assert.Null(Scenes.Find("QuitDialog"));
		Click("muteSoundBtn");
		Assert.True(Profile.LoadSoundMute());
		Scenes.Key(KeyCode.Escape);
		Click("okBtn");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void Job12_WithoutConnectionAClickOnlyTestsItAgain()
	{
		Start(1, false, () => Application.internetReachability = NetworkReachability.NotReachable);
		// Requests made during the start are dropped, so only those from the clicks are checked.
		Core.requests.Clear();
		Click("achievesBtn");
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// Without a known connection, a click only tests it again: neither this click nor the
		// first sends a request. The next click does, and no sign-in comes before it.
		Click("achievesBtn");
		Assert.Empty(Core.requests);
		Click("achievesBtn");
		Assert.Equal(new[] { "ShowAchievements" }, Core.requests);

		// Back in the menu without a connection, the buttons follow it.
		Application.internetReachability = NetworkReachability.NotReachable;
		// Reloading the menu while the connection is unreachable is expected to leave both service
		// buttons disabled.
		Load("MainMenu");
		Assert.True(Scenes.Find("achievesBtn").GetComponent<SimpleButton>().disabled);
		Assert.True(Scenes.Find("recordsBtn").GetComponent<SimpleButton>().disabled);
	}

	[Fact]
	public void Job13_PurchaseReportedInTheMenuOwnsTheSuperBug()
	{
		Start();
		// From now on the stub answers purchases with state 0 (paid). The answer runs on a later
		// frame, so two frames are stepped.
		ProfileManager.AnswerPaid(true);
		ProfileManager.purchaseProduct(0, null);
		Scenes.Frames(2);
		Assert.True(Profile.LoadProfile().superBug);
	}

	[Fact]
	public void MainMenu_SyncOnlyAddsAndAFailedSignInMarksTheServiceUnavailable()
	{
		Start(1, false, () => PlayerPrefs.SetString("achieves", "11"));
		// Progress of 0 or 50 neither clears the two saved places nor adds one, and id 99 has no
		// place among the eight.
		MainMenu.AchCB(0, new Dictionary<int, int> { { 1, 0 }, { 2, 50 }, { 99, 100 } });
		Assert.Equal("11000000", Profile.LoadProfile().achieves);
		// A nonzero first argument is a failed result, which marks the service unavailable.
		MainMenu.AchCB(1, new Dictionary<int, int>());
		Assert.True(Profile.LoadProfile().noGpgs);
	}

	// -- Level selection ---------------------------------------------------------

	[Fact]
	public void Job14_PagesTurnByButtonsAndSwipesAndStopAtTheEnds()
	{
		// Open level 20 lies on the second page of sixteen, which starts at 17. With 40 levels,
		// the third page holds 33 to 40, so it has no ninth button.
		Start(20);
		Click("playBtn");
		Assert.Equal("17", Number("btn1"));
		Click("nextBtn");
		Assert.Equal("33", Number("btn1"));
		Assert.Null(Scenes.Find("btn9"));
		Assert.True(Scenes.Find("nextBtn").GetComponent<SimpleButton>().disabled);
		// A forward swipe on the last page changes nothing. The two backward swipes that follow,
		// -100 and -10, together turn back exactly one page.
		Scenes.Swipe(100);
		Assert.Equal("33", Number("btn1"));
		Scenes.Swipe(-100);
		Scenes.Swipe(-10);
		Assert.Equal("17", Number("btn1"));
		Click("backBtn");
		Assert.True(Scenes.Find("backBtn").GetComponent<SimpleButton>().disabled);
		Scenes.Swipe(-100);
		Assert.Equal("1", Number("btn1"));

		// These game settings are shared. With 33 levels, page 3 holds only level 33, and the
		// finally block puts back 40 for later tests.
		GamePrefs.instance.countLevels = 33;
		try {
			Start(2);
			Click("playBtn");
			Click("nextBtn");
			Assert.False(Scenes.Find("nextBtn").GetComponent<SimpleButton>().disabled);
			Click("nextBtn");
			Assert.Equal("33", Number("btn1"));
			Assert.True(Scenes.Find("nextBtn").GetComponent<SimpleButton>().disabled);
		} finally {
			GamePrefs.instance.countLevels = 40;
		}
	}

	[Fact]
	public void SelectLevel_OpensOnThePageOfTheLastOpenLevelAndShowsTheLastLevelWon()
	{
		// Open level 17 is the first level of page 2, so selection opens there.
		Start(17);
		Click("playBtn");
		Assert.Equal("17", Number("btn1"));

		Start(40, false, () => PlayerPrefs.SetInt("place40", 2));
		Click("playBtn");
		Assert.Equal("33", Number("btn1"));
		// btn8 on page 3 is level 40, and a place of 2 saved for it shows its postament.
		Assert.True(Scenes.Find("btn8").GetComponent<LevelButton>().postament.gameObject.activeSelf);
	}

	[Fact]
	public void Job15_LevelButtonsAreWonOpenOrLocked()
	{
		Start(5);
		Click("playBtn");
		// With open level 5, levels up to 5 show as won and btn5 stays clickable, while btn6 is
		// locked.
		Assert.Equal("levelWon", Frame("btn2"));
		Assert.NotNull(Scenes.Find("place2"));
		Assert.Equal("levelWon", Frame("btn5"));
		Assert.False(Scenes.Find("btn5").GetComponent<SimpleButton>().disabled);
		Assert.Equal("level", Frame("btn6"));
		Assert.True(Scenes.Find("btn6").GetComponent<SimpleButton>().disabled);
		Assert.True(Scenes.Find("btn6").GetComponent<LevelButton>().lockSprite.gameObject.activeSelf);
		Assert.False(Scenes.Find("btn5").GetComponent<LevelButton>().lockSprite.gameObject.activeSelf);
		Click("btn6");
		// Clicking a locked button leaves the scene unchanged.
		Assert.Equal("SelectLevel", Application.loadedLevelName);

		Start(5, true);
		Click("playBtn");
		// A debug build unlocks even the last button of the page.
		Assert.False(Scenes.Find("btn16").GetComponent<SimpleButton>().disabled);
	}

	[Fact]
	public void Job16_LevelButtonLoadsTheLevelAndMenuGoesBack()
	{
		Start(5);
		Click("playBtn");
		Click("btn2");
		Assert.Equal("Level2", Application.loadedLevelName);
		Assert.Equal(2, Level.GetLevelNumFromLoadedLevelIndex());
		Dictionary<string, string> start = Event("Level_Start");
		Assert.Equal("02", start["Level_replay_silver"]);
		Assert.Equal("0", start["Level"]);

		// Escape in SelectLevel is expected to return to MainMenu after one frame.
		Load("SelectLevel");
		Scenes.Key(KeyCode.Escape);
		Scenes.Frames(1);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Click("playBtn");
		Click("mainMenuBtn");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	// -- In the level ------------------------------------------------------------

	[Fact]
	public void Job17_PauseResumesTogglesSoundAndLeaves()
	{
		InLevel(2, 5);
		// Escape opens the pause dialog, QuitLevelDialog. In the level, the muted frame is named
		// Sound_off, unlike the menu's Sound_Off.
		Scenes.Key(KeyCode.Escape);
		Click("soundBtn");
		Assert.True(Profile.LoadSoundMute());
		Assert.Equal("Sound_off", Frame("soundBtn"));
		Click("playBtn");
		Assert.Null(Scenes.Find("QuitLevelDialog"));
		Scenes.Key(KeyCode.Escape);
		Click("selectLevelBtn");
		Assert.Equal("SelectLevel", Application.loadedLevelName);
	}

	[Fact]
	public void Job18_FailDialogShowsScoresReplaysAndExits()
	{
		InLevel(3, 7);
		FailDialog fail = ShowDialog<FailDialog>();
		// The score is set after the dialog opened, so UpdateScores is called to show it beside
		// level 3's three targets.
		Level.instance.stats.scores = 1234;
		fail.UpdateScores();
		Assert.Equal(new[] { "9000", "6000", "3000", "1234" }, new[] { fail.score1.text, fail.score2.text, fail.score3.text, fail.scoreGamer.text });
		Assert.NotNull(Scenes.Find("superBugBtn"));
		Assert.NotNull(Scenes.Find("videoBtn"));
		Level played = Level.instance;
		Click("replayBtn");
		Assert.Equal("Level3", Application.loadedLevelName);
		// Replay reloads the scene, so a new Level instance takes the old one's place.
		Assert.NotSame(played, Level.instance);
		ShowDialog<FailDialog>();
		Click("exitBtn");
		Assert.Equal("SelectLevel", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(10, 0, "BuyDialog", 0)]
	[InlineData(9, 6, "VideoDialog", 6)]
	[InlineData(9, 4, "FailDialog", 4)]
	[InlineData(5, 3, "BuyDialog", 2)]
	public void FailDialog_OpensAnOfferEveryNthFailPastTheSetLevel(int failCounter, int videoCounter, string top, int videoCounterAfter)
	{
		InLevel(3, 7, () => {
			PlayerPrefs.SetInt("failCounter", failCounter);
			PlayerPrefs.SetInt("showVideoCounter", videoCounter);
		});
		ShowDialog<FailDialog>();
		// Instantiate names each copy with (Clone) and Host.objects keeps creation order, so the
		// last dialog copy in the list is the one opened last.
		Assert.Equal(top + "(Clone)", Host.objects.Last(go => go.name.EndsWith("Dialog(Clone)")).name);
		// Per row: a fail counter of 10 offers the store and the video counter stays 0. At 9, a
		// video counter of 6 brings the video offer and 4 brings none. At 5 the store is offered
		// and the counter drops from 3 to 2.
		Assert.Equal(videoCounterAfter, Profile.LoadProfile().showVideoCounter);
	}

	[Fact]
	public void FailDialog_NoOfferBeforeTheSetLevelOrWhenOwned()
	{
		// With open level 5 instead of 7, level 3 gets no offer, even at a fail counter of 5.
		InLevel(3, 5, () => PlayerPrefs.SetInt("failCounter", 5));
		ShowDialog<FailDialog>();
		Assert.Null(Scenes.Find("superBugBtn"));
		Assert.Null(Scenes.Find("BuyDialog"));

		// Owning the super bug removes both offers.
		InLevel(1, 7, () => PlayerPrefs.SetInt("superBug", 1));
		ShowDialog<FailDialog>();
		Assert.Null(Scenes.Find("superBugBtn"));
		Assert.Null(Scenes.Find("videoBtn"));
	}

	[Fact]
	public void Job19_UnpaidChangesNothingAndPaidOwnsTheSuperBug()
	{
		InLevel(6, 7);
		ShowDialog<FailDialog>();
		Click("superBugBtn");
		// By default the stub's store answers unpaid (state 1), so nothing is owned and the buy
		// dialog stays open.
		Click("buyBtn");
		Scenes.Frames(2);
		Assert.Contains("Purchase com.herocraft.bugs.superbug", Core.requests);
		Assert.False(Profile.LoadProfile().superBug);
		Assert.NotNull(Scenes.Find("BuyDialog"));

		ProfileManager.AnswerPaid(true);
		Click("buyBtn");
		Scenes.Frames(2);
		Profile profile = Profile.LoadProfile();
		Assert.True(profile.superBug && profile.superBugEnable);
		Assert.Equal(-1, Level.infPookIndex);
		Assert.True(Level.isInfinityPookAfterBuy && Level.instance.tryRestoreTarakan);
		Assert.Null(Scenes.Find("BuyDialog"));
		Assert.Null(Scenes.Find("FailDialog"));
		// iap_ok records the level as two digits.
		Assert.Equal("06", Event("iap_ok")["Level"]);
		Assert.Equal("False", Event("iap_ok")["AutoWindow"]);
		MATEvent purchase = MATBinding.events.Last();
		// Revenue and currency come from the store price "$2.99": the number 2.99 and the rest of
		// the text, "$".
		Assert.Equal(2.99, purchase.revenue);
		Assert.Equal("$", purchase.currencyCode);
	}

	[Fact]
	public void BuyDialog_WithoutConnectionShowsItsDialog()
	{
		InLevel(6, 7);
		ShowDialog<FailDialog>();
		Click("superBugBtn");
		// The flag is cleared after the dialogs opened, so only the buy click meets the missing
		// connection.
		Internet.inetExist = false;
		Click("buyBtn");
		Assert.NotNull(Scenes.Find("NotInetDialog"));
		Click("closeBtn");
		// Closing the notice also closes the buy dialog and leaves the fail dialog open.
		Assert.Null(Scenes.Find("BuyDialog"));
		Assert.NotNull(Scenes.Find("FailDialog"));
	}

	[Fact]
	public void Job20_WatchingTheVideoRestoresTheBug()
	{
		InLevel(3, 2);
		ShowDialog<FailDialog>();
		Click("videoBtn");
		// exitBtn closes only the video offer.
		Click("exitBtn");
		Assert.Null(Scenes.Find("VideoDialog"));
		Click("videoBtn");
		Click("watchBtn");
		Assert.True(Level.instance.tryRestoreTarakan);
		Assert.Null(Scenes.Find("VideoDialog"));
		Assert.Null(Scenes.Find("FailDialog"));
	}

	[Fact]
	public void Job21_PowerUpIntroClosesOnItsButton()
	{
		InLevel(1, 1);
		ShowDialog<PookIntroDialog>();
		Click("exitBtn");
		Assert.Null(Scenes.Find("PookIntroDialog"));
	}

	[Fact]
	public void Job22_PowerUpCounterShowsCountPulseAndInfinity()
	{
		InLevel(1, 1);
		// The counter starts with its icon hidden.
		PookCounter counter = Object.FindObjectsOfType<PookCounter>()[0];
		Assert.False(counter.icon.enabled);
		// A new count pulses the number to 1.5 times its size. After 35 frames the pulse is over,
		// the same count again leaves it at 1, and a lower count sets it to 0.5.
		counter.Set(3);
		Assert.Equal("x3", counter.number.text);
		Assert.Equal(1.5f, counter.number.scale.x, 3);
		Scenes.Frames(35);
		counter.Set(3);
		Assert.Equal(1f, counter.number.scale.x, 3);
		counter.Set(2);
		Assert.Equal(0.5f, counter.number.scale.x, 3);
		// A count of -1 shows the infinity sign in place of the number, and 0 hides everything.
		counter.Set(-1);
		Assert.Equal(1.5f, counter.infinitySign.scale.x, 3);
		Assert.True(counter.infinitySign.enabled);
		Assert.False(counter.number.enabled);
		counter.Set(0);
		Assert.False(counter.icon.enabled || counter.number.enabled || counter.infinitySign.enabled);
	}

	[Fact]
	public void Job23_ScoreTextRisesAndTheGuiTakesItBack()
	{
		InLevel(1, 1);
		ScoreFont score = Host.objects.Single(o => o.name == "ScoreFont").GetComponent<ScoreFont>();
		// Two rounds check that the effect restarts from 0 after its object was switched off.
		for (int i = 0; i < 2; i++) {
			score.gameObject.SetActive(true);
			score.StartEffect();
			Assert.Equal(0f, score.transform.localPosition.y);
			Scenes.Frames(35);
			// After 35 frames, the text has risen 50 units and switched its object off.
			Assert.Equal(50f, score.transform.localPosition.y, 3);
			Assert.False(score.gameObject.activeSelf);
		}
	}

	[Fact]
	public void Job24_LevelEventsCarryTheirParameters()
	{
		Start();
		AnalyticManager.LevelStartAnalytics(7, 0);
		Assert.Equal("07", Event("Level_Start")["Level"]);
		// Arguments 6 and 5 give the keys Level_try7 and Level_5min, and result 2 gives Silver.
		AnalyticManager.LevelWinAnalytics("07", true, 2, 6, 5);
		Assert.Equal("07", Event("Level_Win")["Level"]);
		Assert.Contains("Level_Result_Silver", EventNames());
		Assert.Equal(new[] { "Level_5min" }, Event("Level_Win_Time").Where(p => p.Value == "07").Select(p => p.Key));
		Assert.Equal(new[] { "Level_try7" }, Event("Level_Win_Try").Where(p => p.Value == "07").Select(p => p.Key));
		// With the second argument false, the win counts as a replay, and result 3 gives Bronze.
		AnalyticManager.LevelWinAnalytics("07", false, 3, 0, 0);
		Assert.Equal("07", Event("Level_Win_Replay")["Level_replay"]);
		Assert.Equal("Level_Result_Bronze", EventNames().Last());
		AnalyticManager.LevelFailAnalytics("07", false);
		Assert.Equal("07", Event("Level_Lose_Replay")["Level_replay"]);
	}

	[Fact]
	public void Analytics_DropsMalformedPairsAndBucketsAtInclusiveBounds()
	{
		Start();
		// Pairs are split on commas and trimmed. Only a and b survive; c=, =d, e=f=g and h each
		// fail to give exactly one key and one value.
		AnalyticManager.Analytics("E", "a=1, b = 2 ,c=,=d,e=f=g,h");
		Assert.Equal(new Dictionary<string, string> { { "a", "1" }, { "b", "2" } }, Event("E"));
		// 19 and 31 fall in the top buckets, try20 and more30min; 0 and 0 fall in the lowest, try1
		// and 1min.
		AnalyticManager.LevelWinAnalytics("12", true, 1, 19, 31);
		Assert.Equal("12", Event("Level_Win_Time")["Level_more30min"]);
		Assert.Equal("12", Event("Level_Win_Try")["Level_try20"]);
		AnalyticManager.LevelWinAnalytics("12", true, 1, 0, 0);
		Assert.Equal("12", Event("Level_Win_Time")["Level_1min"]);
		Assert.Equal("12", Event("Level_Win_Try")["Level_try1"]);
	}

	// -- Helpers -----------------------------------------------------------------

	/// <summary>A new run from MainMenu: engine, SDK and the game's statics reset, the save seeded.</summary>
	static void Start(int openLevel = 1, bool debug = false, System.Action save = null)
	{
		// Host and Core are static, so each start empties the scene, the saved settings and the
		// SDK state left by the test before.
		Host.Reset();
		Core.Reset();
		// Every non-public static field of MainMenu is set to a bool: true for firstStart and
		// false for the rest, so the menu acts as on the app's first start.
		foreach (FieldInfo f in typeof(MainMenu).GetFields(BindingFlags.NonPublic | BindingFlags.Static)) f.SetValue(null, f.Name == "firstStart");
		Level.infPookIndex = 0;
		Level.isInfinityPookAfterBuy = false;
		Internet.inetExist = false;
		// An empty string clears every achievement state.
		AchievementManager.instance.RestoreFromString("");
		Flurry.Instance.events.Clear();
		MATBinding.events.Clear();
		MATBinding.sessions = 0;
		Debug.isDebugBuild = debug;
		// The save is seeded first, so the optional keys can override it.
		Scenes.SavedProgress(openLevel);
		if (save != null) save();
		Scenes.Start();
		// Three frames let the menu wake and start, and let CoreCmp hand on any answers queued
		// meanwhile.
		Scenes.Frames(3);
	}

	static void InLevel(int level, int openLevel, System.Action save = null)
	{
		Start(openLevel, false, save);
		// Level N's scene is at index N + 2 of the scene list.
		Application.LoadLevel(level + 2);
		Scenes.Frames(2);
	}

	static T ShowDialog<T>() where T : CommonDialog
	{
		// Host.prefabs is keyed by object name, so each dialog's prefab must be named after its
		// type.
		return (T)CommonDialog.ShowDialog(Host.prefabs[typeof(T).Name].GetComponent<T>(), null);
	}

	static void Load(string scene)
	{
		Application.LoadLevel(scene);
		Scenes.Frames(3);
	}

	static void Click(string name)
	{
		// The name doubles as the failure message, so a missing or unclickable button is reported
		// by name.
		Assert.True(Scenes.Click(name), name);
	}

	static string Frame(string name)
	{
		exSprite sprite = Scenes.Find(name).GetComponent<exSprite>();
		// Gives the frame name the sprite shows, read from its atlas by index.
		return sprite.atlas.frames[sprite.index];
	}

	static string Number(string name)
	{
		return Scenes.Find(name).GetComponent<LevelButton>().numTxt.text;
	}

	static List<string> EventNames()
	{
		return Flurry.Instance.events.Select(e => e.Key).ToList();
	}

	static Dictionary<string, string> Event(string name)
	{
		// Gives the latest event of that name; Last throws when none was logged.
		return Flurry.Instance.events.Last(e => e.Key == name).Value;
	}
}
