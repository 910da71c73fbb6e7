using UnityEngine;

/// <summary>
/// The level scene's controller, as far as the menus and dialogs use it; the level's play is not here.
/// </summary>
public class Level : MonoBehaviour {
	public static Level instance;
	// The power-up index: -1 is unlimited power-ups, 0 switches that off.
	public static int infPookIndex = 0;
	public static bool isInfinityPookAfterBuy = false;

	public GameObject loaderPrefab;
	public QuitLevelDialog quitLevelDialog;
	public LevelGUI gui;
	public LevelStats stats = new LevelStats();
	public int place1Score, place2Score, place3Score;
	// Whether this level offers to restore a saved bug.
	public bool savedTarakanPreseted;
	[HideInInspector]
	public bool tryRestoreTarakan;

	private bool dialogShowed = false;

	private void Awake() {
		instance = this;
	}

	private void Update() {
		if (!dialogShowed && Input.GetKeyDown(KeyCode.Escape)) {
			dialogShowed = true;
			CommonDialog.ShowDialog(quitLevelDialog, CloseDialog);
		}
	}

	private void CloseDialog() {
		dialogShowed = false;
	}

	/// <summary>Levels start at scene index 3, so level N is scene N + 2.</summary>
	public static int GetLevelNumFromLoadedLevelIndex() {
		return Application.loadedLevel - 2;
	}

	public bool IsSavedTarakanPreseted() {
		return savedTarakanPreseted;
	}

	public void ReplayLevel() {
		Loader.LoadScene(loaderPrefab, Application.loadedLevel);
	}

	public void GoToSelectLevel() {
		Loader.LoadScene(loaderPrefab, "SelectLevel");
	}
}
