using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the dialogs: its buttons at the mouse, Escape closes; Close destroys the dialog and then
/// calls the callback it was shown with.
/// </summary>
public class CommonDialog : MonoBehaviour {
	protected List<SimpleButton> buttons = new List<SimpleButton>();
	protected ButtonManager buttonManager;
	// Set while a child dialog is open over this one.
	protected bool dialogShowed;
	private Action closeCallback;

	public static CommonDialog ShowDialog(CommonDialog prefab, Action callback) {
		CommonDialog dialog = Instantiate(prefab);
		dialog.closeCallback = callback;
		dialog.Init();
		return dialog;
	}

	public virtual void Init() {
		buttonManager = new ButtonManager(buttons);
	}

	public virtual void CustomUpdate() {
		Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		buttonManager.buttonsRectProcess(pos);

		if (Input.GetKeyDown(KeyCode.Escape)) {
			Close();
		}
	}

	public void Close() {
		Destroy(gameObject);
		if (closeCallback != null) {
			closeCallback();
		}
	}

	private void Update() {
		CustomUpdate();
	}
}
