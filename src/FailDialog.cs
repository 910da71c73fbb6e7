/*
 * Runs the level-failed screen. Init plays the fail sound and adds the replay and exit buttons. It
 * adds the superbug and video buttons when the profile and ad state allow, and may open BuyDialog
 * or VideoDialog at once based on the fail and video counters. While a child dialog is open,
 * dialogShowed stops CustomUpdate, and the child's close callback clears it. Otherwise
 * CustomUpdate handles button hover, treats Escape as exit, and once a second hides the video
 * button if the video is no longer available.
 */
using UnityEngine;

public class FailDialog : CommonDialog {
    const float CHECK_VIDEO_TIME = 1;

    public SimpleButton replayBtn, exitBtn, videoBtn, superBugBtn;
    public BuyDialog buyDialog;
    public VideoDialog videoDialog;

    // Текст со счетом
    public exSpriteFont score1, score2, score3, scoreGamer;
    bool autoWindow;
    float checkVideoTimer;
    // -- Interface ---------------------------------------------------------------

    public override void Init() {
        base.Init();

        // Reset on every Init, so only an automatic opening from CheckToOpenWindows marks the buy
        // dialog as auto.
        autoWindow = false;

        buttons.Add( replayBtn );
        buttons.Add( exitBtn );

        replayBtn.init();
        exitBtn.init();
        replayBtn.onMouseClick = replayClick;
        exitBtn.onMouseClick = exitClick;
        SoundManager.GetInstance().PlayOneShot(SoundManager.GetInstance().fail);
        // ExtendBtns runs before CheckToOpenWindows, so the extra buttons are set up even if a
        // child dialog opens right away.
        ExtendBtns();

        CheckToOpenWindows();

        BannersManager.ShowAdMobBanner();
    }

    void CheckToOpenWindows() {
        // ПРоверка на просмотр видео за After Death
        // ПЕРВООЧЕРЕДНО
        // Проверить показывать ли бесконечного таракана
        // Если да, то показывать мы его не будем
        Profile profile = Profile.LoadProfile();
        int videoCnt = profile.showVideoCounter;
        int failCnt = profile.failCounter;

        // videoCnt > 0 keeps a zero counter from passing the modulus test; e.g. videoCnt 4 with
        // failCountForVideo 2 gives 4 % 2 == 0.
        bool isVidOk = ((videoCnt > 0) &&
            (videoCnt % GamePrefs.instance.failCountForVideo) == 0) &&
            Level.instance.IsSavedTarakanPreseted() &&
            BannersManager.IsVideoAvailable();

        // The buy offer takes priority. E.g. with failCountForSuperBug 3, a failCnt of 6 opens
        // BuyDialog; if the video also qualified, showVideoCounter drops by one and is saved, so
        // the video is skipped this time.
        if (!profile.superBug &&
            profile.lastOpenLevel > GamePrefs.instance.superBugConditionLevelCount &&
            failCnt > 0 &&
            (failCnt % GamePrefs.instance.failCountForSuperBug) == 0) {
            if (isVidOk) {
                profile.showVideoCounter--;
                Profile.SaveProfile(profile);
            }
            autoWindow = true;
            superBugClick();
        } else if (isVidOk) {
            videoClick();
        }
    }

    public override void CustomUpdate() {
        if (dialogShowed)
            return;

        // Кнопка выхода по андроиду
        Vector2 v = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        buttonManager.buttonsRectProcess(v);

        if (Input.GetKeyDown(KeyCode.Escape)) {
            exitClick();
        }

        // Проверка пропадения видео рекламы
        if (checkVideoTimer > 0) {
            // Counts down by frame time and rearms to CHECK_VIDEO_TIME, so availability is polled
            // about once a second while the timer is above zero.
            checkVideoTimer -= Time.deltaTime;
            if (checkVideoTimer <= 0) {
                checkVideoTimer = CHECK_VIDEO_TIME;
                // Если видимо видео - но не доступно пропадаем
                if (videoBtn.transform.gameObject.activeSelf && !BannersManager.IsVideoAvailable()) {
                    videoBtn.transform.gameObject.SetActive(false);
                    // Setting the timer to zero stops the polling for the rest of this dialog's
                    // life.
                    checkVideoTimer = 0;
                }
            }
        }
    }

    void replayClick() {
        Close();
        Level.instance.ReplayLevel();
    }

    void exitClick() {
        Close();
        Level.instance.GoToSelectLevel();
    }

    void videoClick()
    {
        BannersManager.HideAdMobBanner();
        dialogShowed = true;
        VideoDialog dlg = ShowDialog( videoDialog, CloseDialog ) as VideoDialog;
        dlg.parentDialog = this;
    }

    void superBugClick() {
        BannersManager.HideAdMobBanner();
        dialogShowed = true;
        BuyDialog dlg = ShowDialog(buyDialog, CloseDialog) as BuyDialog;
        // Passed on so BuyDialog's purchase analytics record whether the dialog opened
        // automatically.
        dlg.autoWindow = autoWindow;
        dlg.parentDialog = this;
    }

    void CloseDialog() {
        // Close callback for both child dialogs; it re-enables updates and brings back the banner
        // that was hidden when the child opened.
        dialogShowed = false;
        BannersManager.ShowAdMobBanner();
    }

    public void UpdateScores() {
        score1.text = Level.instance.place1Score + "";
        score2.text = Level.instance.place2Score + "";
        score3.text = Level.instance.place3Score + "";

        scoreGamer.text = Level.instance.stats.scores + "";
	}

    void ExtendBtns() {
        Profile profile = Profile.LoadProfile();
        if (!profile.superBug && profile.lastOpenLevel > GamePrefs.instance.superBugConditionLevelCount) {
            superBugBtn.transform.gameObject.SetActive(true);

            superBugBtn.init();
            superBugBtn.onMouseClick = superBugClick;
            buttons.Add(superBugBtn);
        }
    
        // Если флаг самого таракана установлен, загружаем его
        if (Level.instance.IsSavedTarakanPreseted() && BannersManager.IsVideoAvailable()) {
            videoBtn.transform.gameObject.SetActive(true);
            videoBtn.onMouseClick = videoClick;
            buttons.Add(videoBtn);
            videoBtn.init();
            checkVideoTimer = CHECK_VIDEO_TIME;
        }
    }
}
