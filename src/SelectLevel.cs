/*
 * Level selection screen with 16 levels per page. Start loads the profile, opens the page holding
 * the latest opened level, and updateNavigateBtns numbers the LevelButtons in id order, hiding
 * those past the level count. Paging comes from the next and back buttons or a horizontal swipe,
 * and Escape or the menu button loads MainMenu.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class SelectLevel : MonoBehaviour {
	private const int X_MIN = 20;
	public SimpleButton nextBtn;
	public SimpleButton backBtn;
	public SimpleButton mainMenuBtn;

	public exSprite twister;
	public float twisterRotateSpeed = 0.1f;
	public GameObject loaderPrefab;

	public AudioClip music;

	private ButtonManager buttonManager;
	private List<SimpleButton> buttons = new List<SimpleButton> ();
	private int page = 0;
	private Profile profile;
	private int countPages;

	private ButtonComparator buttonComparator = new ButtonComparator();

	private Vector3 startPos;

	private void Start () {
		buttons = Utils.fillButtons ();
		nextBtn.onMouseClick = nextClick;
		backBtn.onMouseClick = backClick;
		mainMenuBtn.onMouseClick = mainMenuClick;

		buttonManager = new ButtonManager (buttons);
		// Sorting by id fixes the order in which updateNavigateBtns hands out level numbers.
		buttons.Sort (buttonComparator);
		profile = Profile.LoadProfile ();
		// For example, with lastOpenLevel 20, maxShow is 19 and the page is 1 (levels 17–32). With
		// 48 levels all opened, lastOpenLevel 49 gives 48, which is decremented to 47, so the page
		// is 2 rather than an empty page 3.
		int maxShow = (profile.lastOpenLevel - 1);
		if (maxShow == GamePrefs.instance.countLevels) {
			maxShow --;
		}
		page = maxShow / 16;
		// This is the index of the last page: 48 levels give 47/16 = 2, so pages run from 0 to 2.
		countPages = (GamePrefs.instance.countLevels - 1) / 16;
		updateNavigateBtns ();
		SoundManager.GetInstance ().PlayMusic (music);
		BannersManager.ShowAdMobBanner();
	}

	private void Update () {

		Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		buttonManager.buttonsRectProcess(pos);

		if (Input.GetKeyDown (KeyCode.Escape)) {
			mainMenuClick();
		}

		float angle = twisterRotateSpeed * Time.deltaTime * Mathf.Rad2Deg;
		twister.transform.Rotate(Vector3.forward, angle, Space.World);

		if (Input.touchCount > 0) {
			Touch t = Input.GetTouch(0);
			if(t.phase == TouchPhase.Began) {
				startPos = t.position;
			}
			else if(t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) {
				// A swipe must move more than X_MIN (20) pixels horizontally. A leftward swipe
				// goes back and a rightward one goes forward, with page bounds checked here before
				// calling the click handlers.
				float lenght = t.position.x - startPos.x;
				if(Mathf.Abs(lenght) > X_MIN) {
					if (lenght < 0f) {
						if(page > 0) {
							backClick();
						}
					} else {
						if (page != countPages) {
							nextClick();
						}
					}
				}
			}
		}
	}

	private void nextClick() {
		page ++;
		updateNavigateBtns ();
	}

	private void backClick() {
		page --;
		updateNavigateBtns ();
	}

	private void mainMenuClick() {
		BannersManager.RequestAds();
		BannersManager.HideAdMobBanner();
		Loader.LoadScene(loaderPrefab, "MainMenu");
		System.GC.Collect ();
	}

	private void updateNavigateBtns() {
		backBtn.setDisabled(page == 0);
		nextBtn.setDisabled(page == countPages);

		// Page 1 starts at level 17; each active LevelButton takes the next number.
		int currLvl = page * 16 + 1;
		foreach (SimpleButton b in buttons) {
			if(b is LevelButton) {
				LevelButton lb = (LevelButton)b;
				if(currLvl > GamePrefs.instance.countLevels) {
					lb.gameObject.SetActive(false);
				}
				else {
					lb.gameObject.SetActive(true);
					lb.selectLevel = this;
					lb.updateButton(currLvl, profile.lastOpenLevel, profile.getPlace(currLvl));
					currLvl ++;
				}
			}
		}
	}

	/// <summary>
	/// Orders buttons by ascending id; equal ids compare as 0.
	/// </summary>
	public class ButtonComparator : IComparer<SimpleButton> {
		int IComparer<SimpleButton>.Compare(SimpleButton a, SimpleButton b) {
			if(a.id > b.id) {
				return 1;
			}
			if(a.id < b.id) {
				return -1;
			}
			return 0;
		}
	}

}
