using System.Collections.Generic;
using UnityEngine;

public static class Utils {
	/// <summary>Every button of the scene, each initialised, in a new list.</summary>
	public static List<SimpleButton> fillButtons() {
		List<SimpleButton> buttons = new List<SimpleButton>(Object.FindObjectsOfType<SimpleButton>());
		foreach (SimpleButton b in buttons) {
			b.init();
		}
		return buttons;
	}
}
