/*
 * In-level dialog: the play button closes it, the select-level button destroys it and loads the
 * SelectLevel scene, and the sound button toggles the global mute. Init also shows the AdMob
 * banner.
 */
using UnityEngine;

public class QuitLevelDialog : CommonDialog {
	public SimpleButton playBtn;
	public SimpleButton selectLevelBtn;
	public SimpleButton soundBtn;

	public override void Init() {
		base.Init();
		buttons.Add (playBtn);
		buttons.Add (selectLevelBtn);
		buttons.Add (soundBtn);

		playBtn.init();
		selectLevelBtn.init();
		soundBtn.init();

		playBtn.onMouseClick = Close;
		selectLevelBtn.onMouseClick = selectLevelClick;
		soundBtn.onMouseClick = soundClick;

		updateMuteSoundBtn(Profile.LoadSoundMute ());
		BannersManager.ShowAdMobBanner();
	}

	private void selectLevelClick() {
		// The dialog object is destroyed before the scene load is started.
		Destroy (gameObject);
		Loader.LoadScene(Level.instance.loaderPrefab, "SelectLevel");
	}

	private void soundClick ()
	{
		bool mute = !SoundManager.GetInstance ().mute;
		SoundManager.GetInstance ().mute = mute;
		updateMuteSoundBtn (mute);
	}

	private void updateMuteSoundBtn (bool mute)
	{
		// Unlike the main menu, this also sets overIndex from the matching "_over" frame, so the
		// hover image follows the mute state.
		int buttonIndex = soundBtn.sprite.atlas.GetIndexByName (mute ? "Sound_off" : "Sound_on");
		soundBtn.sprite.SetSprite (soundBtn.sprite.atlas, buttonIndex, false);
		soundBtn.normalFrameIndex = buttonIndex;
		soundBtn.overIndex = soundBtn.sprite.atlas.GetIndexByName (mute ? "Sound_off_over" : "Sound_on_over");
		soundBtn.index = buttonIndex;
	}

}
