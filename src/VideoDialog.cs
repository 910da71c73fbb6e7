using UnityEngine;

/// <summary>
/// Offers a video for the saved bug: once it has been watched the bug is restored and this dialog and
/// its parent close, as after a purchase.
/// </summary>
public class VideoDialog : CommonDialog {
	public SimpleButton watchBtn, exitBtn;
	[HideInInspector]
	public CommonDialog parentDialog;

	public override void Init() {
		base.Init();
		buttons.Add(watchBtn);
		buttons.Add(exitBtn);
		watchBtn.init();
		exitBtn.init();
		watchBtn.onMouseClick = watchClick;
		exitBtn.onMouseClick = Close;
	}

	private void watchClick() {
		if (BannersManager.ShowVideoChartBoost() || BannersManager.ShowVideoFyber()) {
			Level.instance.tryRestoreTarakan = true;
			Close();
			parentDialog.Close();
		}
	}
}
