using UnityEngine;

/// <summary>
/// The level's on-screen layer.
/// </summary>
public class LevelGUI : MonoBehaviour {
	/// <summary>Hides the finished score text so it can be used again.</summary>
	public void OnEndShowScore(ScoreFont scoreFont) {
		scoreFont.gameObject.SetActive(false);
	}
}
