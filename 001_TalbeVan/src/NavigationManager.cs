/*
 * Singleton controller for the navigation bar that sits over the game screens. Init binds the
 * NavigationView on the same object, hides the share and ranking buttons, and shows the current
 * cash and sound state. OnClickButton dispatches the bar's buttons by object name. Two longer
 * flows run as named coroutines: posting a screenshot of the stats panel, and an in-app purchase
 * that opens with a confirm popup and ends in the billing call.
 */
using UnityEngine;
using System.Collections;
using Utilities.UI;

public class NavigationManager : BasicGameSingleton<NavigationManager>
{
	public delegate void Delegate();
	public Delegate inAppBuy;
	
	private static_audiomanager _audioManager;
	protected static_audiomanager audioManager 
	{
		get
		{
			// Fetched on first use and kept, so later reads skip the singleton lookup.
			return _audioManager??(_audioManager = static_audiomanager .getInstance);
		}
	}
	
	private NavigationView _nView;
	public NavigationView nView
	{
		get
		{
			// Filled on first read. PostFacebookCoroutine reads _nView directly, so it relies on
			// this getter having already run, which Init does.
			return _nView??(_nView = GetComponent<NavigationView>());
		}
	}

    public override void Init()
    {
        this.view = GetComponent<NavigationView>();

		base.Init();

        nView.FBButton.gameObject.SetActive(false);
        nView.RankingButton.gameObject.SetActive(false);

        SetOrbVal(PlayerData.instance.cash);
        // The icon follows the SFX flag only. The sound button toggles music and effects together,
        // which keeps the two in step if they started equal.
        nView.SetImage("btnSound", "New UI/Navigation/" + (audioManager.isSFXOn() ? "sb_sound" : "sb_sound_off"));
    }

    public override void AddListeners()
    {
        base .AddListeners ();
    }

    public override void RemoveListeners()
    {
        base .RemoveListeners ();
    }

    public override void Hide()
	{
		base .Hide ();
	}

    public override void Show()
	{
		base .Show ();
	}

    protected override void OnClickButton(uButton uBtn)
    {
        base .OnClickButton (uBtn);

        switch (uBtn.name) {
            case "btnSound":
                audioManager.toggleBGM();
                audioManager.toggleSFX();
                nView.SetImage("btnSound", "New UI/Navigation/" + (audioManager.isSFXOn() ? "sb_sound" : "sb_sound_off"));
                break;
            case "btnGem":
                // Yes goes to OnClickInAppYes; No goes to OnClickInAppNo, whose body is empty.
                MonoSingleton<PopupManager>.instance.Show("i N  A P P ", "B U Y  1 0 0 0 0   O R B S   F O R   $ 0 . 9 9 ? \nT H I S   A L S O   R E M O V E S   A D S", OnClickInAppYes, OnClickInAppNo, 0.25f, PopupManager.PopupType.Default);
                break;
            case "btnStore":
                game.SetLoading(true);
                break;
            case "btnRanking":
				MonoSingleton<SocialUnity>.instance .LoadLeaderBoardUI ();
                break;
            case "btnCredit":
                game.PushState(GameStateType.CREDITS);
                // Disabled so repeated taps cannot push the credits state more than once; nothing
                // here re-enables it.
                uBtn.interactable = false;
                break;
            case "btnFacebook":
                Application.OpenURL("http://www.facebook.com/");
                break;
        }
    }

    /// <summary>
    /// for In-App Billing transaction
    /// </summary>
    private void OnClickInAppYes(uButton btn) {

        // Stopping by name first keeps at most one purchase flow running when Yes is pressed
        // again.
        StopCoroutine("OnClickInAppYesCoroutine");
        StartCoroutine("OnClickInAppYesCoroutine");
	}

    public void StartFacebookScreenShot() {
        StopCoroutine("PostFacebookCoroutine");
        StartCoroutine("PostFacebookCoroutine");
    }

    IEnumerator PostFacebookCoroutine()
    {
        game.SetLoading(true);
        // A player with no high score yet gets the title art, and anyone else gets the stats,
        // since the two objects are always set opposite each other.
        _nView.title.SetActive(PlayerData.instance.highscore == 0);
        _nView.stats.SetActive(!_nView.title.activeSelf);
        nView.UpdateScreenShotValues(playerData.cash, scoreManager.highestCombo, playerData.highscore);
        ScreenShot screenshot = new ScreenShot();
        // Moving the panel to the last sibling draws it above the other UI for the capture; on
        // success it is moved back to first.
        rectTransform.SetAsLastSibling();
        _nView.FadeInScreenShot(true, 0.5f);
        RectTransform RTscreenShot = _nView.ScreenShot.rectTransform;
        // The capture box is centred on the image's position: at (400, 300) with size 200 × 100 it
        // becomes x 300, y 250, width 200, height 100.
        Rect screenshotBox = new Rect(RTscreenShot.position.x - RTscreenShot.rect.width / 2f, RTscreenShot.position.y - RTscreenShot.rect.height / 2f, RTscreenShot.rect.width, RTscreenShot.rect.height);
        // Waits out the 0.5 s fade so the capture shows the fully visible panel.
        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(screenshot.EncodeScreenShot(screenshotBox));
        game.screenShotPath = screenshot.imagePath;
        yield return new WaitForSeconds(1f);
        if (screenshot.isLastScreenShotSuccessful)
        {
            Facebook.Post("I am playing Valnero.\nCome and join me!", screenshot.imagePath);
            rectTransform.SetAsFirstSibling();
            _nView.FadeInScreenShot(false, 0.5f);
        }
        else {
            MonoSingleton<PopupManager>.instance.Show("E R R O R", "Failed to post or No account is Logged in on the Facebook App.", null, duration:0.25f, type:PopupManager.PopupType.Error, audioName:"beep 21");
        }
        // Loading is turned off on both outcomes. On failure the screenshot panel is left on top
        // and visible.
        game.SetLoading(false);
    }
    
    IEnumerator OnClickInAppYesCoroutine() {
        game.SetLoading(true);
        MonoSingleton<PopupManager>.instance.Hide();
        // The gap lets the confirm popup finish hiding before the loading popup opens.
        yield return new WaitForSeconds(0.5f);
        MonoSingleton<PopupManager>.instance.ShowLoading("C O N N E C T i N G", "G A T H E R I N G   D A T A   F R O M   \nA P P   S T O R E", 0.25f, PopupManager.PopupType.Default);

        // Nothing in this coroutine clears the loading flag or the loading popup after the
        // purchase call.
        AndroidInAppBilling.PurchaseItem("AndroidInApp", "valnero_iap1", true, "YOUR_GOOGLE_PLAY_LICENSE_KEY");
    }

    /// <summary>
    /// Clears loading and, after a 0.5 s gap, replaces any open popup with a transaction error.
    /// </summary>
    IEnumerator PlayError() {
        game.SetLoading(false);
        MonoSingleton<PopupManager>.instance.Hide();
        yield return new WaitForSeconds(0.5f);
		MonoSingleton<PopupManager>.instance.Show("E R R O R", "T R A N S A C T I O N   F A I L E D", null, duration: 0.25f, type: PopupManager.PopupType.Error, audioName: "menu wrong");
    }

    private void OnClickInAppNo(uButton btn) {
    }
    
    public void SetOrbVal (int val)
    {
        // "D" prints plain decimal digits with a leading minus for negatives, e.g. 10000 becomes
        // "10000".
        SetOrbVal(val.ToString("D"));
    }
	
	public void SetOrbVal (float val)
    {
        // The cast truncates toward zero, so 12.9 shows "12" and -3.7 shows "-3".
        SetOrbVal(((int)val).ToString ("D"));
    }
    
    public void SetOrbVal (string valstr)
    {
		nView.orbText.text = valstr;
    }

    public void FadeBack(bool isFadeOut)
    {
        nView.FadeBack(isFadeOut);
    }
}
