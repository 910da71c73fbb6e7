using UnityEngine;

/// <summary>
/// The credits over the main menu; a click ends them and the menu comes back.
/// </summary>
public class Credits : MonoBehaviour {
	[HideInInspector]
	public MainMenu scene;

	private void Update() {
		if (Input.GetMouseButtonDown(0)) {
			scene.HideCredits();
			Destroy(gameObject);
		}
	}
}
