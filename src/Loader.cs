using UnityEngine;

/// <summary>
/// Puts the loading screen up and loads the scene.
/// </summary>
public static class Loader {
	public static void LoadScene(GameObject loaderPrefab, string sceneName) {
		Object.Instantiate(loaderPrefab);
		Application.LoadLevel(sceneName);
	}

	public static void LoadScene(GameObject loaderPrefab, int sceneIndex) {
		Object.Instantiate(loaderPrefab);
		Application.LoadLevel(sceneIndex);
	}
}
