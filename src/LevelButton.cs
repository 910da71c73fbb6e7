/*
 * A level-select button that shows whether a level is won, open or locked, along with its place,
 * and loads the level's scene when clicked. init caches the atlas frame indices and must run
 * before updateButton.
 */
using System;
using UnityEngine;

public class LevelButton : SimpleButton {
    public exSprite postament;
    public exSpriteFont numTxt;
    public exSprite place1, place2, place3;
    public exSprite lockSprite;

    [HideInInspector]
    public SelectLevel selectLevel;

    int levelNum;
    int normalIndex, wonIndex;

    int place;

    // -- Interface ---------------------------------------------------------------

    public override void init() {
        base.init();

        onMouseClick = lvlClick;

        normalIndex = sprite.atlas.GetIndexByName("level");
        wonIndex = sprite.atlas.GetIndexByName("levelWon");

        // The id is parsed from the object name after its first three characters; if the rest is
        // not a number, Convert throws.
        id = Convert.ToInt32(name.Substring(3));
    }

    public void updateButton(int levelNum, int openLevelNum, int place) {
        this.levelNum = levelNum;
        this.place = place;

		// && binds tighter than ||, so a level counts as won if it is below openLevelNum, if it is
		// the last level with a place, or in any debug build. E.g. with openLevelNum 5, level 3 is
		// won, level 5 is open and level 7 is locked.
		if (levelNum < openLevelNum || levelNum == GamePrefs.instance.countLevels && place > 0 || Debug.isDebugBuild) {
            setDisabled(false);
            postament.gameObject.SetActive(true);
            lockSprite.gameObject.SetActive(false);

            sprite.SetSprite(sprite.atlas, wonIndex, false);
            normalFrameIndex = wonIndex;
        } else {
            // Кнопка погашена если закрыта
            bool isLocked = levelNum > openLevelNum;
            setDisabled(isLocked);
            lockSprite.gameObject.SetActive(isLocked);

            postament.gameObject.SetActive(false);
            normalFrameIndex = normalIndex;
            if (isLocked) {
                index = normalIndex;
            } else {
                normalFrameIndex = wonIndex;
                index = wonIndex;
            }
            changeSprite();
        }

        numTxt.gameObject.SetActive(true);
        numTxt.text = levelNum + "";

        place1.gameObject.SetActive(place == 1);
        place2.gameObject.SetActive(place == 2);
        place3.gameObject.SetActive(place == 3);
    }

    void lvlClick() {
        // Disabled at once so that repeated clicks cannot start a second load.
        setDisabled(true);

        SoundManager.GetInstance().StopMusic();
        BannersManager.HideAdMobBanner();
        // The scene index is levelNum + 2; e.g. level 1 loads index 3.
        Loader.LoadScene(selectLevel.loaderPrefab, levelNum + 3 - 1);
        System.GC.Collect();
        AnalyticManager.LevelStartAnalytics(levelNum, place);
    }
}
