/*
 * Drives the main menu scene. Start puts the buttons into a ButtonManager, restores the sound,
 * super-bug and achievement state from the saved Profile, and, on the first start in the process,
 * initialises analytics, banners and session measurement. Update feeds the pointer position to the
 * ButtonManager, opens the quit dialog on Escape, and spins the twister sprite. It also runs
 * InitSDK once Core reports it is initialised, and toggles the records and achievements buttons
 * when internet availability changes. Records and achievements requests first start a GPGS login
 * when needed and set a static flag, so LoginCallback can finish the request after a successful
 * login. Credits fade the main widgets out, instantiate the Credits prefab, and HideCredits fades
 * them back in.
 */
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;
using HeroCraft.SDK.Components;
using HeroCraft.SDK;
using MATSDK;

public class MainMenu : MonoBehaviour
{
	public AudioClip music;
	public SimpleButton playBtn;
	public SimpleButton muteSoundBtn;
	public SimpleButton heroBtn;
	public SimpleButton moreGamesBtn;
	public SimpleButton achievesBtn;
	public SimpleButton recordsBtn;
	public SimpleButton superBugBtn;
	public SimpleButton fbBtn;

	public SimpleButton bannerChartboostBtn;
	public SimpleButton videoChartboostBtn;
	public SimpleButton bannerFyberBtn;
	public SimpleButton videoFyberBtn;

	public QuitDialog quitDialog;
	public exSprite twister;
	public float twisterRotateSpeed = 0.5f;
	public GameObject loaderPrefab;
	public GameObject particles;
	public exSprite logo;
	public exSpriteFont herocraft;
	public Credits creditsPf;

	private ButtonManager buttonManager;

	private List<SimpleButton> buttons = new List<SimpleButton> ();
	private bool dialogShowed = false;

	/// <summary>
	/// Static, so it keeps its value across scene reloads; only the first Start in the process runs
	/// the one-time initialisation block, and later visits just show the banner.
	/// </summary>
	private static bool firstStart = true;

	private float fadeTime = 1f;
	/// <summary>
	/// Last seen value of Internet.inetExist; Update compares against it so the buttons are toggled
	/// only when availability changes.
	/// </summary>
	private bool inetExist = false;

	/// <summary>
	/// These static flags outlive the menu scene: sdkInit makes InitSDK run once per process, and
	/// showAchievements and getScores keep a pending request alive across the GPGS login so
	/// LoginCallback can complete it.
	/// </summary>
	private static bool sdkInit = false;
	private static bool showAchievements = false;
	private static bool getScores = false;

	private void Start ()
	{
		inetExist = Internet.inetExist;
		InitBtns ();
		SoundManager.GetInstance ().PlayMusic (music);
		updateMuteSoundBtn (Profile.LoadSoundMute ());
		Profile profile = Profile.LoadProfile ();
		// Owning the super bug reveals its toggle; when it is also enabled, infPookIndex is set to
		// -1, the same value superBugClick and the purchase callback use for the enabled state.
		if (profile.superBug) {
			if (profile.superBugEnable) {
				Level.infPookIndex = -1;
			}
			superBugBtn.gameObject.SetActive (true);
			updateSuperBugBtn (profile.superBugEnable);
		}

		// Achievement states must be restored before LoginCallback reads them to build the sync
		// dictionary.
		AchievementManager.instance.RestoreFromString (profile.achieves);

		if (Profile.IsShowCredits ()) {
			ShowCredits (true);
		}

		if (Profile.IsAppFirstRun ()) {
			AnalyticManager.Analytics ("AppFirstStart", string.Empty);
		}
		if (firstStart) {
			// Records and achievements start disabled; LoginCallback or a change in internet
			// availability seen by Update enables them again.
			recordsBtn.setDisabled(true);
			achievesBtn.setDisabled(true);
			AnalyticManager.Init();
			AnalyticManager.Analytics ("AppStart", string.Empty);
			// startCounter counts process starts and is saved straight away.
			profile.startCounter ++;
			Profile.SaveProfile (profile);
			BannersManager.Init();
			MATSDK.MATBinding.Init("YOUR_MAT_ADVERTISER_ID", "YOUR_MAT_CONVERSION_KEY");
			MATBinding.MeasureSession();
		}
		else {
			BannersManager.ShowBanner();
		}
		Internet.TestConnection();
		firstStart = false;

		System.GC.Collect ();
		Debug.Log ("Start MainMenu");
	}

	private void InitBtns ()
	{
		buttons.Add (playBtn);
		buttons.Add (muteSoundBtn);
		buttons.Add (heroBtn);
		buttons.Add (moreGamesBtn);
		buttons.Add (achievesBtn);
		buttons.Add (recordsBtn);
		buttons.Add (superBugBtn);
		buttons.Add (fbBtn);
		buttonManager = new ButtonManager (buttons);

		playBtn.init ();
		muteSoundBtn.init ();
		heroBtn.init ();
		moreGamesBtn.init ();
		achievesBtn.init ();
		recordsBtn.init ();
		superBugBtn.init ();
		fbBtn.init ();

		playBtn.onMouseClick = playClick;
		muteSoundBtn.onMouseClick = muteSoundClick;
		heroBtn.onMouseClick = heroClick;
		moreGamesBtn.onMouseClick = moreGamesClick;
		achievesBtn.onMouseClick = achievesClick;
		recordsBtn.onMouseClick = recordsClick;
		superBugBtn.onMouseClick = superBugClick;
		fbBtn.onMouseClick = fbClick;

		Debug.Log ("!!! Debug.isDebugBuild=" + Debug.isDebugBuild);
		// Debug builds add and wire four ad test buttons; other builds hide them.
		if(Debug.isDebugBuild) {
			buttons.Add (bannerChartboostBtn);
			buttons.Add (videoChartboostBtn);
			buttons.Add (bannerFyberBtn);
			buttons.Add (videoFyberBtn);

			bannerChartboostBtn.init();
			videoChartboostBtn.init();
			bannerFyberBtn.init();
			videoFyberBtn.init();

			bannerChartboostBtn.onMouseClick = bannerChartbostClick;
			videoChartboostBtn.onMouseClick = videoChartbostClick;
			bannerFyberBtn.onMouseClick = bannerFyberClick;
			videoFyberBtn.onMouseClick = videoFyberClick;
		}
		else {
			bannerChartboostBtn.gameObject.SetActive(false);
			videoChartboostBtn.gameObject.SetActive(false);
			bannerFyberBtn.gameObject.SetActive(false);
			videoFyberBtn.gameObject.SetActive(false);
		}
	}

	private void Update ()
	{
		if (!dialogShowed) {
			// While a dialog is shown, the menu buttons get no pointer processing and Escape is
			// ignored; CloseDialog clears the flag when the dialog closes.
			Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			buttonManager.buttonsRectProcess(pos);

			if (Input.GetKeyDown (KeyCode.Escape)) {
				CommonDialog.ShowDialog (quitDialog, CloseDialog);
				dialogShowed = true;
			}
		}

		// twisterRotateSpeed is in radians per second, converted to degrees: 0.5 rad/s is about
		// 28.6 degrees per second, so at 60 fps each frame turns about 0.48 degrees.
		float angle = twisterRotateSpeed * Time.deltaTime * Mathf.Rad2Deg;
		twister.transform.Rotate(Vector3.forward, angle, Space.World);

		// Polls Core every frame until it reports initialised, then calls InitSDK exactly once per
		// process.
		if(!sdkInit) {
			if(Core.Initialized()) {
				sdkInit = true;
				InitSDK();
			}
		}
		// Runs only on a change: losing the connection disables both buttons, and regaining it
		// enables them.
		if(Internet.inetExist != inetExist) {
			inetExist = Internet.inetExist;
			achievesBtn.setDisabled(!inetExist);
			recordsBtn.setDisabled(!inetExist);
		}
	}

	private void playClick ()
	{
		BannersManager.RequestAds ();
		playBtn.setDisabled (true);
		particles.gameObject.SetActive (false);
		Profile profile = Profile.LoadProfile ();
		// A lastOpenLevel above 1 goes to level selection; a value of 1 or less plays the comics
		// intro first.
		if (profile.lastOpenLevel > 1) {
			Loader.LoadScene (loaderPrefab, "SelectLevel");
		}
		else {
			Loader.LoadScene (loaderPrefab, "Comics");
		}
		CoreCmp.SDKDraw = false;
		System.GC.Collect ();
	}

	private void muteSoundClick ()
	{
		bool mute = !SoundManager.GetInstance ().mute;
		SoundManager.GetInstance ().mute = mute;
		updateMuteSoundBtn (mute);
	}

	private void heroClick ()
	{
		ShowCredits (false);
	}

	private void moreGamesClick ()
	{
		Application.OpenURL(GamePrefs.instance.URL_MORE_GAMES_GPLAY);
		AnalyticManager.Analytics ("MoreGames", string.Empty);
	}

	private void achievesClick ()
	{
		// Without internet the click only retests the connection; the achievements are not shown
		// by this click.
		if(Internet.inetExist) {
			OnConnectedAchieves();
		}
		else {
			Internet.TestConnection();
		}
	}

	private void OnConnectedAchieves() {
		if(Core.Initialized()) {
			Profile profile = Profile.LoadProfile();
			// If GPGS is marked unavailable or not logged in, a login is started and the request
			// is remembered for LoginCallback, which shows the achievements only on result 0. If
			// Core is not initialised, the click does nothing.
			if(profile.noGpgs || !Natives.IsLogined(ProfileManager.SocialNetworkProfiler.TYPE_GPGS))
			{
				InitGpgs();
				showAchievements = true;
				return;
			}
			Natives.ShowAchievements(ProfileManager.SocialNetworkProfiler.TYPE_GPGS, false, false);
		}
	}

	private void recordsClick ()
	{
		if(Internet.inetExist) {
			OnConnectedRecords();
		}
		else {
			Internet.TestConnection();
		}
	}

	private void superBugClick ()
	{
		Profile profile = Profile.LoadProfile ();
		// Toggles and saves the flag; infPookIndex is -1 while enabled and 0 while disabled.
		profile.superBugEnable = !profile.superBugEnable;
		if (profile.superBugEnable) {
			Level.infPookIndex = -1;
		}
		else {
			Level.infPookIndex = 0;
		}
		updateSuperBugBtn (profile.superBugEnable);
		Profile.SaveProfile (profile);
	}

	private void fbClick ()
	{
		FBManager.PostMessageToWall ();
	}

	private void bannerChartbostClick()
	{
		Profile profile = Profile.LoadProfile ();
		profile.superBugEnable = false;
		profile.superBug = false;
		BannersManager.RequestAds ();
		BannersManager.ShowBannerChartBoost ();
	}

	private void videoChartbostClick()
	{
		BannersManager.RequestAds ();
		BannersManager.ShowVideoChartBoost ();
	}

	private void bannerFyberClick()
	{
		BannersManager.RequestAds ();
		BannersManager.ShowBannerFyber ();
	}

	private void videoFyberClick()
	{
		BannersManager.RequestAds ();
		BannersManager.ShowVideoFyber ();
	}

	private void OnConnectedRecords() {
		if(Core.Initialized()) {
			Profile profile = Profile.LoadProfile();
			// Same flow as OnConnectedAchieves, but the pending request is remembered in
			// getScores.
			if(profile.noGpgs || !Natives.IsLogined(ProfileManager.SocialNetworkProfiler.TYPE_GPGS))
			{
				InitGpgs();
				getScores = true;
				return;
			}
			Natives.GetScores(0, ProfileManager.SocialNetworkProfiler.TYPE_GPGS, 0, 5, 0, 0, false, false);
		}
	}

	private void updateMuteSoundBtn (bool mute)
	{
		// Both the shown sprite and the button's normal and current frame indices are set, so the
		// button keeps using the new icon.
		int buttonIndex = muteSoundBtn.sprite.atlas.GetIndexByName (mute ? "Sound_Off" : "Sound");
		muteSoundBtn.sprite.SetSprite (muteSoundBtn.sprite.atlas, buttonIndex, false);
		muteSoundBtn.normalFrameIndex = buttonIndex;
		muteSoundBtn.index = buttonIndex;
	}

	private void updateSuperBugBtn (bool enable)
	{
		int buttonIndex = muteSoundBtn.sprite.atlas.GetIndexByName (enable ? "superBug" : "superBug_Off");
		superBugBtn.sprite.SetSprite (superBugBtn.sprite.atlas, buttonIndex, false);
		superBugBtn.normalFrameIndex = buttonIndex;
		superBugBtn.index = buttonIndex;
	}

	private void CloseDialog ()
	{
		dialogShowed = false;
	}

	/// <summary>
	/// rightNow skips the fade (Start uses this when Profile.IsShowCredits is set). Otherwise four
	/// widgets fade to transparent white over fadeTime, and only the playBtn tween calls ShowTitles
	/// when it completes. The hero and play buttons stay disabled until HideTitles runs.
	/// </summary>
	public void ShowCredits (bool rightNow)
	{
		heroBtn.setDisabled (true);
		playBtn.setDisabled (true);
		if (rightNow) {
			ShowTitles();
		}
		else {
			Color color = new Color(1f, 1f, 1f, 0f);
			HOTween.To(playBtn.sprite, fadeTime, new TweenParms().Prop ("color", color).OnComplete(ShowTitles));
			HOTween.To(logo, fadeTime, new TweenParms().Prop ("color", color));
			HOTween.To(recordsBtn.sprite, fadeTime, new TweenParms().Prop ("color", color));
			HOTween.To(achievesBtn.sprite, fadeTime, new TweenParms().Prop ("color", color));
		}
	}

	private void ShowTitles ()
	{
		ShowBtns(false);
		// The Credits instance gets a reference back to this menu through its scene field.
		Credits cr = Instantiate(creditsPf);
		cr.scene = this;
	}

	public void HideCredits ()
	{
		ShowBtns(true);
		// Widgets are reactivated first so they are visible while fading back to opaque white; the
		// hero and play buttons are re-enabled only when the playBtn fade completes.
		HOTween.To(playBtn.sprite, fadeTime, new TweenParms().Prop ("color", Color.white).OnComplete(HideTitles));
		HOTween.To(logo, fadeTime, new TweenParms().Prop ("color", Color.white));
		HOTween.To(recordsBtn.sprite, fadeTime, new TweenParms().Prop ("color", Color.white));
		HOTween.To(achievesBtn.sprite, fadeTime, new TweenParms().Prop ("color", Color.white));
	}

	private void HideTitles()
	{
		heroBtn.setDisabled (false);
		playBtn.setDisabled (false);
	}

	private void ShowBtns (bool show)
	{
		playBtn.gameObject.SetActive (show);
		logo.gameObject.SetActive (show);
		herocraft.gameObject.SetActive (show);
		recordsBtn.gameObject.SetActive (show);
		achievesBtn.gameObject.SetActive (show);
	}

	private void InitSDK()
	{
		ProfileManager.createProfile("TestProfile");
		// The purchase and login callbacks are registered before InitGpgs starts a login, so its
		// result reaches LoginCallback.
		ProfileManager.registerPurchaseCallback(PurchaseStateChangedCallBack);
		Profile profile = Profile.LoadProfile();
		ProfileManager.registerLoginCallback(LoginCallback);
		if(!profile.noGpgs) {
			InitGpgs();
		}
		Internet.TestConnection();
	}

	private void InitGpgs()
	{
		// Both buttons stay disabled while the login is pending; LoginCallback re-enables them for
		// any GPGS result.
		recordsBtn.setDisabled(true);
		achievesBtn.setDisabled(true);
		Natives.profileSocialNetworkLogin(ProfileManager.SocialNetworkProfiler.TYPE_GPGS, false, false);
	}

	private void LoginCallback(int result, int network)
	{
		Debug.Log("SDKLoginCallback result=" + result + ";network=" + network);
		if(network == (int)ProfileManager.SocialNetworkProfiler.TYPE_GPGS) {
			Profile profile = Profile.LoadProfile();
			// A result of 0 means success; any other value sets noGpgs, so the next records or
			// achievements click starts a login again.
			profile.noGpgs = (result != 0);
			Profile.SaveProfile(profile);
			recordsBtn.setDisabled(false);
			achievesBtn.setDisabled(false);
			if(result == 0) {
				// Each achievement id maps to 100 if obtained and 0 otherwise. For example, with
				// three achievements where only the second is obtained, the map is {id1:0,
				// id2:100, id3:0}. A duplicate id would make Add throw.
				Dictionary<int, int> achs = new Dictionary<int, int>();
				for(int i = 0; i < AchievementManager.instance.achievements.Length; i++) {
					Achievement ach = AchievementManager.instance.achievements[i];
					AchieveState state = AchievementManager.instance.states[i];
					achs.Add(ach.id, state.obtained ? 100 : 0);
				}
				ProfileManager.RegisterSynchAchievementsCallBack(AchCB);
				Natives.ProfileSyncAchievements(ProfileManager.SocialNetworkProfiler.TYPE_GPGS, achs, false, false);
				// Requests made before the login are carried out here, and their flags are cleared
				// so they run once.
				if(getScores) {
					getScores = false;
					Natives.GetScores(0, ProfileManager.SocialNetworkProfiler.TYPE_GPGS, 0, 5, 0, 0, false, false);
				}
				if(showAchievements) {
					showAchievements = false;
					Natives.ShowAchievements(ProfileManager.SocialNetworkProfiler.TYPE_GPGS, false, false);
				}
			}
		}
	}

	/// <summary>
	/// A value of 100 from the server marks the matching local state obtained; unknown ids are
	/// skipped. The achievement profile data is saved only if at least one entry was 100. A nonzero
	/// result sets noGpgs instead.
	/// </summary>
	public static void AchCB(int result, Dictionary<int, int> achievements)
	{
		Profile profile = Profile.LoadProfile();
		if(result == 0) {
			bool changed = false;
			foreach(var a in achievements) {
				if(a.Value == 100) {
					changed = true;
					Achievement ach = AchievementManager.instance.GetAchievement(a.Key);
					if(ach != null) {
						AchieveState state = AchievementManager.instance.GetState(a.Key);
						if(state != null) {
							state.obtained = true;
						}
					}
				}
			}
			if(changed) {
				AchievementManager.instance.SaveToProfile();
			}
			profile.noGpgs = false;
		}
		else {
			profile.noGpgs = true;
		}
		Profile.SaveProfile(profile);
	}

	private void PurchaseStateChangedCallBack(int product, int state, Dictionary<string, string> AdditionalData)
	{
		// State 0 is handled as a completed purchase: it grants superBug, and sets infPookIndex to
		// -1 only if the toggle was already enabled.
		if(state == 0) {
			Profile profile = Profile.LoadProfile();
			profile.superBug = true;
			Profile.SaveProfile(profile);
			if(profile.superBugEnable) {
				Level.infPookIndex = -1;
			}
		}
	}
}
