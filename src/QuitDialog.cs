/*
 * Quit confirmation dialog: OK calls Application.Quit, the close button closes the dialog, and
 * Init replaces the text texture with the localized resource of the same name.
 */
using UnityEngine;

public class QuitDialog : CommonDialog {
	public SimpleButton okBtn;
	public SimpleButton closeBtn;
	public exSprite textImg;

	public override void Init() {
		base.Init();
		buttons.Add(okBtn);
		buttons.Add(closeBtn);

		okBtn.init();
		closeBtn.init();

		okBtn.onMouseClick = okClick;
		closeBtn.onMouseClick = Close;

		Renderer r = textImg.GetComponent<Renderer>();
		r.material.mainTexture = (Texture)LocalizationManager.Instance.LoadResource (r.material.mainTexture.name);
	}

	private void okClick() {
		Application.Quit();
	}
}
