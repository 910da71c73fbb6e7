/*
 * Builds every scene in code for Host and drives it with input aimed at objects by name. Start
 * fills Host's scene list, registers Build and loads MainMenu. Build creates the named scene's
 * controller, buttons, sprites, texts and dialog prefabs, and wires them into the controller's
 * fields. Click, Key and Swipe each set one kind of input and step Host one or more frames. Show
 * walks the active objects from the roots down into a text listing. SavedProgress only writes
 * PlayerPrefs, and Program calls it before Start.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using Holoville.HOTween;
using HeroCraft.SDK.Components;

/// <summary>
/// The host's part, as Unity and the scene files would do it: the scene list, the objects of each
/// scene with their inspector values, and input by button name.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// There are 37 frame names, at indices 0 to 36; Button also looks up each name plus "_over",
	/// so every button frame needs its entry here.
	/// </summary>
	static readonly string[] frames = { "play", "Sound", "Sound_Off", "hero", "moreGames", "achieves", "records",
		"superBug", "superBug_Off", "fb", "ad", "twister", "logo", "loader", "next", "back", "menu", "level",
		"levelWon", "postament", "lock", "gold", "silver", "bronze", "ok", "close", "replay", "exit", "video",
		"buy", "watch", "Sound_on", "Sound_off", "selectLevel", "text", "icon", "infinity" };
	/// <summary>
	/// The names come first and then each one with "_over" in the same order, so "play" is at 0 and
	/// "play_over" at 37; Show prints a sprite's frame name from this array by index.
	/// </summary>
	static readonly exAtlas atlas = new exAtlas { name = "ui", frames = frames.Concat(frames.Select(f => f + "_over")).ToArray() };

	/// <summary>Scene 0 MainMenu, 1 SelectLevel, 2 Comics, then level N at N + 2; loads MainMenu.</summary>
	public static void Start()
	{
		// Index 0 is MainMenu, 1 SelectLevel, 2 Comics, then Level1 at 3; with countLevels at 40
		// the list holds 43 names and Level40 sits at 42, matching
		// Level.GetLevelNumFromLoadedLevelIndex subtracting 2.
		Host.scenes = new[] { "MainMenu", "SelectLevel", "Comics" }
			.Concat(Enumerable.Range(1, GamePrefs.instance.countLevels).Select(n => "Level" + n)).ToArray();
		// The scene list and the builder are both set before the Host.Load call below.
		Host.builder = Build;
		// The pointer starts far off screen, so no button hovers until a click moves it onto one.
		Input.mousePosition = new Vector3(-10000f, -10000f, 0f);
		Host.Load("MainMenu");
	}

	/// <summary>A device's save in which the levels before openLevel are won, with medals gold, silver, bronze in turn.</summary>
	public static void SavedProgress(int openLevel)
	{
		// Loading first keeps the other saved fields; only lastOpenLevel changes before it is
		// saved back.
		Profile profile = Profile.LoadProfile();
		profile.lastOpenLevel = openLevel;
		Profile.SaveProfile(profile);
		// Medals cycle by level: openLevel 5 writes place1=1 (gold), place2=2 (silver), place3=3
		// (bronze) and place4=1 (gold), the keys Profile.getPlace reads; an openLevel of 1 or less
		// writes none.
		for (int level = 1; level < openLevel; level++) PlayerPrefs.SetInt("place" + level, (level - 1) % 3 + 1);
	}

	static void Build(string scene)
	{
		// "Level12" gives BuildLevel(12) from the text after its first five characters; Comics and
		// any unknown name build nothing.
		if (scene == "MainMenu") BuildMainMenu();
		else if (scene == "SelectLevel") BuildSelectLevel();
		else if (scene.StartsWith("Level")) BuildLevel(int.Parse(scene.Substring(5)));
	}

	static void BuildMainMenu()
	{
		MainMenu m = new GameObject("MainMenu").AddComponent<MainMenu>();
		m.music = new AudioClip { name = "menuMusic" };
		m.playBtn = Button<SimpleButton>("playBtn", 0, 0, "play");
		m.fbBtn = Button<SimpleButton>("fbBtn", -300, 0, "fb");
		// This button starts inactive, so Find, Click and ButtonManager skip it for as long as it
		// stays that way.
		m.superBugBtn = Button<SimpleButton>("superBugBtn", 300, 0, "superBug_Off");
		m.superBugBtn.gameObject.SetActive(false);
		m.muteSoundBtn = Button<SimpleButton>("muteSoundBtn", -300, -200, "Sound");
		m.moreGamesBtn = Button<SimpleButton>("moreGamesBtn", -150, -200, "moreGames");
		m.achievesBtn = Button<SimpleButton>("achievesBtn", 0, -200, "achieves");
		m.recordsBtn = Button<SimpleButton>("recordsBtn", 150, -200, "records");
		m.heroBtn = Button<SimpleButton>("heroBtn", 300, -200, "hero");
		m.bannerChartboostBtn = Button<SimpleButton>("bannerChartboostBtn", -300, 200, "ad");
		m.videoChartboostBtn = Button<SimpleButton>("videoChartboostBtn", -150, 200, "ad");
		m.bannerFyberBtn = Button<SimpleButton>("bannerFyberBtn", 150, 200, "ad");
		m.videoFyberBtn = Button<SimpleButton>("videoFyberBtn", 300, 200, "ad");
		m.twister = Sprite("twister", 0, 0, "twister", null);
		m.logo = Sprite("logo", 0, 120, "logo", null);
		m.herocraft = Text("herocraft", 0, -300, "(c)", null);
		m.particles = new GameObject("particles");
		m.loaderPrefab = Loader();

		QuitDialog quit = Dialog<QuitDialog>("QuitDialog");
		quit.okBtn = Button<SimpleButton>("okBtn", -100, -100, "ok", quit.transform);
		quit.closeBtn = Button<SimpleButton>("closeBtn", 100, -100, "close", quit.transform);
		quit.textImg = TextImage("quit_text", quit.transform);
		m.quitDialog = quit;
		// The dialog becomes a prefab only after its buttons and text image are attached.
		Host.Prefab(quit.gameObject);

		GameObject credits = new GameObject("Credits");
		Text("creditsText", 0, 0, "Credits", credits.transform);
		m.creditsPf = credits.AddComponent<Credits>();
		Host.Prefab(credits);

		// A CoreCmp is added only when none is found, so rebuilding MainMenu while one exists adds
		// no second one.
		if (UnityEngine.Object.FindObjectsOfType<CoreCmp>().Length == 0) {
			new GameObject("HeroCraftSDK").AddComponent<CoreCmp>();
		}
	}

	static void BuildSelectLevel()
	{
		SelectLevel s = new GameObject("SelectLevel").AddComponent<SelectLevel>();
		s.nextBtn = Button<SimpleButton>("nextBtn", 400, 0, "next");
		s.backBtn = Button<SimpleButton>("backBtn", -400, 0, "back");
		s.mainMenuBtn = Button<SimpleButton>("mainMenuBtn", -400, -300, "menu");
		s.twister = Sprite("twister", 0, 0, "twister", null);
		s.loaderPrefab = Loader();
		s.music = new AudioClip { name = "selectMusic" };
		for (int i = 0; i < 16; i++) {
			// A 4 by 4 grid 150 apart, left to right then downwards: btn1 at (-225, 225), btn4 at
			// (225, 225), btn5 at (-225, 75), btn16 at (225, -225).
			LevelButton b = Button<LevelButton>("btn" + (i + 1), -225 + 150 * (i % 4), 225 - 150 * (i / 4), "level");
			b.postament = Sprite("postament", 0, 0, "postament", b.transform);
			b.numTxt = Text("numTxt", 0, 0, "", b.transform);
			b.place1 = Sprite("place1", 0, 0, "gold", b.transform);
			b.place2 = Sprite("place2", 0, 0, "silver", b.transform);
			b.place3 = Sprite("place3", 0, 0, "bronze", b.transform);
			b.lockSprite = Sprite("lockSprite", 0, 0, "lock", b.transform);
		}
	}

	/// <summary>The level's controller, with the dialogs, counter and score text that its play uses.</summary>
	static void BuildLevel(int n)
	{
		Level level = new GameObject("Level").AddComponent<Level>();
		level.loaderPrefab = Loader();
		level.gui = new GameObject("GUI").AddComponent<LevelGUI>();
		// Thresholds grow with the level number: level 4 needs 12000 for gold, 8000 for silver and
		// 4000 for bronze.
		level.place1Score = 3000 * n;
		level.place2Score = 2000 * n;
		level.place3Score = 1000 * n;
		// Only levels after the first offer to restore a saved bug.
		level.savedTarakanPreseted = n > 1;

		QuitLevelDialog pause = Dialog<QuitLevelDialog>("QuitLevelDialog");
		pause.playBtn = Button<SimpleButton>("playBtn", 0, 100, "play", pause.transform);
		pause.selectLevelBtn = Button<SimpleButton>("selectLevelBtn", 0, 0, "selectLevel", pause.transform);
		pause.soundBtn = Button<SimpleButton>("soundBtn", 0, -100, "Sound_on", pause.transform);
		level.quitLevelDialog = pause;

		NotInetDialog notInet = Dialog<NotInetDialog>("NotInetDialog");
		notInet.closeBtn = Button<SimpleButton>("closeBtn", 0, -100, "close", notInet.transform);
		notInet.textImg = TextImage("no_inet_text", notInet.transform);

		BuyDialog buy = Dialog<BuyDialog>("BuyDialog");
		buy.buyBtn = Button<SimpleButton>("buyBtn", -100, -100, "buy", buy.transform);
		buy.exitBtn = Button<SimpleButton>("exitBtn", 100, -100, "exit", buy.transform);
		buy.textImg = TextImage("super_bug_text", buy.transform);
		// The buy dialog reaches the no-internet dialog through this field, and the fail dialog
		// below links to both the buy and the video dialogs.
		buy.notInetDialog = notInet;

		VideoDialog video = Dialog<VideoDialog>("VideoDialog");
		video.watchBtn = Button<SimpleButton>("watchBtn", -100, -100, "watch", video.transform);
		video.exitBtn = Button<SimpleButton>("exitBtn", 100, -100, "exit", video.transform);

		FailDialog fail = Dialog<FailDialog>("FailDialog");
		fail.replayBtn = Button<SimpleButton>("replayBtn", -150, -200, "replay", fail.transform);
		fail.exitBtn = Button<SimpleButton>("exitBtn", 0, -200, "exit", fail.transform);
		fail.videoBtn = Button<SimpleButton>("videoBtn", 150, -200, "video", fail.transform);
		fail.superBugBtn = Button<SimpleButton>("superBugBtn", 300, -200, "superBug", fail.transform);
		fail.videoBtn.gameObject.SetActive(false);
		fail.superBugBtn.gameObject.SetActive(false);
		fail.score1 = Text("score1", -100, 100, "", fail.transform);
		fail.score2 = Text("score2", -100, 50, "", fail.transform);
		fail.score3 = Text("score3", -100, 0, "", fail.transform);
		fail.scoreGamer = Text("scoreGamer", 100, 50, "", fail.transform);
		fail.buyDialog = buy;
		fail.videoDialog = video;

		PookIntroDialog intro = Dialog<PookIntroDialog>("PookIntroDialog");
		intro.exitBtn = Button<SimpleButton>("exitBtn", 0, -100, "exit", intro.transform);
		// All six dialogs become prefabs only here, once every child and cross-link is set.
		foreach (CommonDialog d in new CommonDialog[] { pause, notInet, buy, video, fail, intro }) Host.Prefab(d.gameObject);

		PookCounter counter = new GameObject("PookCounter").AddComponent<PookCounter>();
		counter.icon = Sprite("icon", 300, 300, "icon", counter.transform);
		counter.number = Text("number", 340, 300, "", counter.transform);
		counter.infinitySign = Sprite("infinitySign", 340, 300, "infinity", counter.transform);
		counter.easeType = EaseType.EaseOutQuad;

		GameObject score = new GameObject("ScoreFont");
		// It starts inactive; LevelGUI.OnEndShowScore turns it off again after each showing.
		score.SetActive(false);
		ScoreFont scoreFont = score.AddComponent<ScoreFont>();
		scoreFont.font = score.AddComponent<exSpriteFont>();
		scoreFont.showScoreOffset = 50f;
		scoreFont.showScoreEase = EaseType.EaseOutQuad;
	}

	static GameObject Loader()
	{
		// Each scene that needs a loading screen builds its own loader sprite; the object returned
		// here is what Loader.LoadScene instantiates.
		return Host.Prefab(Sprite("Loader", 0, 0, "loader", null).gameObject);
	}

	/// <summary>A dialog's root; it becomes a prefab once its children are made.</summary>
	static T Dialog<T>(string name) where T : CommonDialog, new()
	{
		return new GameObject(name).AddComponent<T>();
	}

	static exSprite Sprite(string name, float x, float y, string frame, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.position = new Vector3(x, y, 0f);
		exSprite sprite = go.AddComponent<exSprite>();
		sprite.SetSprite(atlas, atlas.GetIndexByName(frame), false);
		// With a scale of 1, ButtonManager counts a point as on the button within 50 to either
		// side of its centre and 30 above or below.
		sprite.width = 100f;
		sprite.height = 60f;
		return sprite;
	}

	static T Button<T>(string name, float x, float y, string frame, Transform parent = null) where T : SimpleButton, new()
	{
		T button = Sprite(name, x, y, frame, parent).gameObject.AddComponent<T>();
		// "ok" gives "ok_over"; the normal frame is read from the sprite later, when
		// SimpleButton.init runs.
		button.overIndex = atlas.GetIndexByName(frame + "_over");
		return button;
	}

	static exSpriteFont Text(string name, float x, float y, string text, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.position = new Vector3(x, y, 0f);
		exSpriteFont font = go.AddComponent<exSpriteFont>();
		font.text = text;
		return font;
	}

	/// <summary>A text drawn as an image, whose texture the dialog swaps for the localised one.</summary>
	static exSprite TextImage(string texture, Transform parent)
	{
		exSprite sprite = Sprite("textImg", 0, 100, "text", parent);
		// Show lists this object with texture=NAME, for example texture=quit_text in the quit
		// dialog.
		sprite.gameObject.AddComponent<Renderer>().material = new Material { mainTexture = new Texture { name = texture } };
		return sprite;
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++) Host.Step();
	}

	/// <summary>The topmost active object of that name, or of its copy, or null.</summary>
	public static GameObject Find(string name)
	{
		// This matches the plain name or the name with "(Clone)" that Unity gives an instantiated
		// copy. Objects that are inactive in the hierarchy are skipped, and the last match in
		// Host.objects is taken.
		return Host.objects.LastOrDefault(go => (go.name == name || go.name == name + "(Clone)") && go.activeInHierarchy);
	}

	/// <summary>Pointer onto the object, press, release, then the pointer leaves as a finger does.</summary>
	public static bool Click(string name)
	{
		GameObject go = Find(name);
		if (go == null) return false;
		// The pointer stays on the object through press and release, because ButtonManager fires a
		// click only when the same button is under the pointer at both.
		Input.mousePosition = go.transform.position;
		Host.mouseDown = true;
		Host.Step();
		Host.mouseUp = true;
		Host.Step();
		// Moving the pointer away and stepping once more lets buttons drop their hover frame, as a
		// lifted finger leaves nothing under it.
		Input.mousePosition = new Vector3(-10000f, -10000f, 0f);
		Host.Step();
		return true;
	}

	public static void Key(KeyCode key)
	{
		Host.key = key;
		Host.Step();
	}

	public static void Swipe(float dx)
	{
		// The touch begins at the origin in one frame and ends dx along x in the next; for
		// example, swipe -200 ends at (-200, 0).
		Host.touches = new[] { new Touch { position = new Vector2(0f, 0f), phase = TouchPhase.Began } };
		Host.Step();
		Host.touches = new[] { new Touch { position = new Vector2(dx, 0f), phase = TouchPhase.Ended } };
		Host.Step();
	}

	/// <summary>The loaded scene and its active objects: frame names, texts, textures, disabled buttons.</summary>
	public static string Show()
	{
		StringBuilder sb = new StringBuilder("scene " + Application.loadedLevelName + "\n");
		// Only roots start a walk, and their children are reached through their transforms.
		foreach (GameObject go in Host.objects.Where(o => o.transform.parent == null).ToList()) Show(go, 1, sb);
		return sb.ToString();
	}

	static void Show(GameObject go, int depth, StringBuilder sb)
	{
		// An inactive object is left out together with its whole subtree.
		if (!go.activeSelf) return;
		// The indent is two spaces per depth, so roots get 2 spaces and their children 4.
		sb.Append(new string(' ', 2 * depth)).Append(go.name);
		exSprite sprite = go.GetComponent<exSprite>();
		if (sprite != null && sprite.index >= 0) sb.Append(" [" + sprite.atlas.frames[sprite.index] + "]");
		exSpriteBase spriteBase = go.GetComponent<exSpriteBase>();
		if (spriteBase != null && !spriteBase.enabled) sb.Append(" hidden");
		// Alpha is shown only below 1, with two decimals, for example alpha=0.50.
		if (spriteBase != null && spriteBase.color.a < 1f) sb.Append(" alpha=" + spriteBase.color.a.ToString("0.00"));
		exSpriteFont font = go.GetComponent<exSpriteFont>();
		if (font != null) sb.Append(" \"" + font.text + "\"");
		Renderer renderer = go.GetComponent<Renderer>();
		if (renderer != null) sb.Append(" texture=" + renderer.material.mainTexture.name);
		SimpleButton button = go.GetComponent<SimpleButton>();
		if (button != null && button.disabled) sb.Append(" disabled");
		sb.Append('\n');
		for (int i = 0; i < go.transform.childCount; i++) Show(go.transform.GetChild(i).gameObject, depth + 1, sb);
	}
}
