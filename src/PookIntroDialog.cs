/*
 * Dialog whose only button, exitBtn, closes it through the base Close.
 */
using UnityEngine;

public class PookIntroDialog : CommonDialog {
	public SimpleButton exitBtn;

	public override void Init() {
		base.Init();
		buttons.Add(exitBtn);
		exitBtn.init();
		exitBtn.onMouseClick = Close;
	}
}
