using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hit-tests its buttons' sprite rectangles; a press and a release on the same button is a click.
/// It keeps the list it was given, so buttons added to it later count.
/// </summary>
public class ButtonManager {
	private List<SimpleButton> buttons;
	private SimpleButton pressed;

	public ButtonManager(List<SimpleButton> buttons) {
		this.buttons = buttons;
	}

	public void buttonsRectProcess(Vector2 pos) {
		SimpleButton over = null;
		foreach (SimpleButton b in buttons) {
			bool hit = !b.disabled && b.gameObject.activeInHierarchy && contains(b.sprite, pos);
			if (hit) {
				over = b;
			}
			int frame = hit ? b.overIndex : b.normalFrameIndex;
			if (b.index != frame) {
				b.index = frame;
				b.changeSprite();
			}
		}

		if (Input.GetMouseButtonDown(0)) {
			pressed = over;
		}
		if (Input.GetMouseButtonUp(0)) {
			if (over != null && over == pressed && over.onMouseClick != null) {
				over.onMouseClick();
			}
			pressed = null;
		}
	}

	private static bool contains(exSprite sprite, Vector2 pos) {
		Vector2 center = sprite.transform.position;
		return Mathf.Abs(pos.x - center.x) <= sprite.width * sprite.scale.x / 2f &&
			Mathf.Abs(pos.y - center.y) <= sprite.height * sprite.scale.y / 2f;
	}
}
