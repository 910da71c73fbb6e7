using System;
using UnityEngine;

public static class FBManager {
	private const string SHARE_URL = "https://www.facebook.com/sharer/sharer.php?u=";

	/// <summary>Opens the share page for the game's store link.</summary>
	public static void PostMessageToWall() {
		Application.OpenURL(SHARE_URL + Uri.EscapeDataString(GamePrefs.instance.URL_GAME_GPLAY));
	}
}
