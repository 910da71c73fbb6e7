/*
 * Offers the superbug purchase in a dialog shown over another one. Init wires the buy and exit
 * buttons and, when the SDK is initialized, registers the product-info and purchase callbacks and
 * looks up the product index. buyClick starts a purchase, or opens notInetDialog when there is no
 * internet. A purchase callback with state 0 writes the unlock into the saved profile, sets Level
 * flags, closes this dialog and parentDialog, and reports analytics with bugPrice.
 */
using UnityEngine;

public class BuyDialog : CommonDialog {
    /// <summary>
    /// Price string sent with the purchase analytics; replaced by the price the SDK reports in
    /// SDKProductInfoCallBack.
    /// </summary>
    static string bugPrice = "3$";
    public SimpleButton exitBtn, buyBtn;
    public NotInetDialog notInetDialog;
    public exSprite textImg;
    [HideInInspector]
    public bool autoWindow;
    [HideInInspector]
    public CommonDialog parentDialog;

    /// <summary>
    /// Static, so the index looked up in one Init is shared by every instance, and it stays 0 until
    /// Init runs with the SDK initialized.
    /// </summary>
    static int superBugIdx;


    // -- Interface ---------------------------------------------------------------

    public override void Init() {
        base.Init();

        buttons.Add( buyBtn );
        buttons.Add( exitBtn );

        buyBtn.init();
        exitBtn.init();
        buyBtn.onMouseClick = buyClick;
        exitBtn.onMouseClick = Close;

        if (HeroCraft.SDK.Core.Initialized()) {
            Debug.Log("BuyDialog registerProductInfoCallBack");
            HeroCraft.SDK.ProfileManager.registerProductInfoCallBack(SDKProductInfoCallBack);

            superBugIdx = HeroCraft.SDK.Natives.profileGetProductIndexBySKU("com.herocraft.bugs.superbug");

            HeroCraft.SDK.ProfileManager.registerPurchaseCallback(PurchaseStateChangedCallBack);
        }

        // Swaps in the localized resource that has the same name as the current texture.
        textImg.GetComponent<Renderer>().material.mainTexture = (Texture)LocalizationManager.Instance.LoadResource(textImg.GetComponent<Renderer>().material.mainTexture.name);
    }

    void buyClick() {
        // Clicks are ignored while the no-internet dialog is open.
        if (dialogShowed)
            return;

        if (Internet.inetExist) {
            if (HeroCraft.SDK.Core.Initialized()) {
                if (HeroCraft.SDK.ProfileManager.isProductSupported(superBugIdx)) {
                    HeroCraft.SDK.ProfileManager.purchaseProduct(superBugIdx, null);
                } else {
                    Debug.Log("Product with index '" + superBugIdx + "' is not support!");
                }
            }
        } else {
            dialogShowed = true;
            // Closing the no-internet dialog goes through CloseDialog, which closes this dialog as
            // well.
            ShowDialog(notInetDialog, CloseDialog);
        }
    }

    void CloseDialog() {
        dialogShowed = false;
        Close();
    }

    void PurchaseStateChangedCallBack(int product, int state, System.Collections.Generic.Dictionary<string, string> AdditionalData) {
        // Only state 0 unlocks; any other state leaves the profile and dialogs untouched.
        if (state == 0) {
            // Разблокировать
            Profile profile = Profile.LoadProfile();
            profile.superBug = true;
            profile.superBugEnable = true;
            Profile.SaveProfile(profile);
            Level.isInfinityPookAfterBuy = true;
            Level.instance.tryRestoreTarakan = true;
            Level.infPookIndex = -1;
            Close();
            // parentDialog must be set before a purchase completes, as FailDialog does, or this
            // line throws.
            parentDialog.Close();

            int levelNum = Level.GetLevelNumFromLoadedLevelIndex();
            string levelStr = AnalyticManager.GetLevelStr(levelNum);

            AnalyticManager.Analytics("iap_ok", "Level=" + levelStr + ",AutoWindow=" + autoWindow);
            AnalyticManager.MatPurchaseEvent("com.herocraft.bugs.superbug", bugPrice);
        }
    }

    public override void CustomUpdate() {
        if (dialogShowed)
            return;

        base.CustomUpdate();
    }

    public static void SDKProductInfoCallBack(string[] ids, string[] prices, int count) {
        Debug.Log("BuyDialog SDKProductInfoCallBack count="+count);

        // Each price is logged, and bugPrice ends up holding the last one in the array.
        for (int i = 0; i < prices.Length; ++i) {
            string val = Herocraft.Utils.MoneyFormat.MoneyForMat.GetValue(prices[i], true);
            string desc = Herocraft.Utils.MoneyFormat.MoneyForMat.GetValue(string.Empty, false);
            Debug.Log("ProductInfoCallBack Product: i=" + i + "; id=" + ids[i] + "; price: " + prices[i] + ";valParse=" + val + ";descParse=" + desc);		
            bugPrice = prices[i];
        }
    }
}
