/*
 * Navigation bar view holding the cash and stats texts, a black backdrop image and a screenshot
 * panel, all animated with iTween value tweens. Each tween calls back by method name every frame
 * with the current value. The callbacks turn that value into an alpha on the backdrop or on the
 * screenshot images.
 */
using UnityEngine;
using Utilities.UI;
using UnityEngine.UI;

public class NavigationView : BasicView
{
    private const string NAVIGATION_PANEL = "Prefabs/GUI/NavigationPanel";

    public Text orbText;
    public Text gemText;
    public Text ingameOrbText;
    public Text ComboText;
    public Text hiScoreText;

    public Image background;
    public Image divider;
    public Image ScreenShot;
    public Image ScreenShotBG;

    public Button credits;
    public Button FBButton;
    public Button RankingButton;
    public GameObject stats;
    public GameObject title;
	
	public static NavigationView Create()
    {
        return BasicView.Create<NavigationView>(NAVIGATION_PANEL);
    }

    public override void ShowAnimated()
    {
        TweenShow();
        // Shown together with a dimmed backdrop, which HideAnimated fades back out.
        FadeBack(true);
    }

    public override void HideAnimated()
    {
        TweenHide();
        FadeBack(false);
    }

    public void FadeBack(bool isFadeOut)
    {
        // true dims the backdrop from alpha 0 to 0.5, and false clears it from 0.5 to 0, each over
        // 0.3 s.
        if (isFadeOut)
        {
            StartBlackFade(0, 0.5f, 0.3f);
        }
        else {
            StartBlackFade(0.5f, 0f, 0.3f);
        }
    }


    /// <summary>
    /// Starts a black screen fade in/fade out.
    /// </summary>
    public void StartBlackFade(float initVal, float finalVal, float duration = 2)
    {
        // The backdrop is activated so the fade is visible; it is never deactivated here, only
        // faded to alpha 0.
        background.gameObject.SetActive(true);
        iTween.ValueTo(gameObject, iTween.Hash("from", initVal, "to", finalVal, "time", duration, "onupdate", "tweenFadeOnUpdateCallback"));
    }

    /// <summary>
    /// show or hide the contents of screenshot panel.
    /// </summary>
    /// <param name="flag">true to show, false to hide</param>
    public void FadeInScreenShot(bool flag, float duration = 0.5f)
    {
        
        // Both branches set the backdrop's active state to flag. On hide it disappears at once,
        // and only the screenshot image visibly fades.
        if (flag)
        {
            ScreenShotBG.gameObject.SetActive(flag);
        }
        else {
            ScreenShotBG.gameObject.SetActive(flag);
        }

        // Alpha runs from 0 to 1 when showing and from 1 to 0 when hiding.
        float initVal = flag ? 0 : 1;
        float finalVal = flag ? 1 : 0;
        iTween.ValueTo(gameObject, iTween.Hash("from", initVal, "to", finalVal, "time", duration, "onupdate", "tweenScreenShotUpdateCallback"));
    }

    private void tweenScreenShotUpdateCallback(float val)
    {
        // The screenshot keeps a white tint and the backdrop a black one; only the alpha changes.
        ScreenShot.color = new Color(1, 1, 1, val);
        ScreenShotBG.color = new Color(0, 0, 0, val);
    }

    private void tweenFadeOnUpdateCallback(float val)
    {
        background.color = new Color(0, 0, 0, val);
    }
	
	public void UpdateScreenShotValues(float orbVal, float comboVal, float hiScoreVal)
    {
		// Values come in as floats and are printed with default float formatting.
		ingameOrbText.text = orbVal.ToString();
        ComboText.text = comboVal.ToString();
        hiScoreText.text = hiScoreVal.ToString();
    }
	
	
}
