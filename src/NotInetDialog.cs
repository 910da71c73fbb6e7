/*
 * Dialog with one close button; Init replaces the text sprite's texture with the localized
 * resource of the same name.
 */
using UnityEngine;

public class NotInetDialog : CommonDialog {
	public SimpleButton closeBtn;
	public exSprite textImg;

	public override void Init() {
		base.Init();
		buttons.Add(closeBtn);
		closeBtn.init();
		closeBtn.onMouseClick = Close;

		Renderer r = textImg.GetComponent<Renderer>();
		r.material.mainTexture = (Texture)LocalizationManager.Instance.LoadResource (r.material.mainTexture.name);
	}
}
