/*
 * Result panel for a finished mission. Show keeps the panel hidden and starts StartPanelTween.
 * That coroutine first calls SetValues, which picks the outcome's title, colour and music and
 * starts DisplayResults. After 3.5 s it fades in the navigation backdrop, reveals the panel and
 * plays the music. DisplayResults types each score line in turn, reading the ScoreManager and
 * PlayerData instances that Show caches before the coroutines run.
 */
using UnityEngine;
using Utilities.UI;
using System.Collections;
using UnityEngine.UI;

public class MissionCompleteView : BasicView
{
    private const string PREFAB_PATH = "Prefabs/NewGUI/MissionCompletePanel";
    private ScoreManager score;
    private PlayerData pdata;

    public GameObject panelHolder;
    public RectTransform homeButtonPos;
    public Image button;
    public Image frame;
    public Image FbButton;

    public Text title;

    public Text enemyVal;
    public Text bombVal;
    public Text lifeVal;
    public Text comboVal;
    public Text orbVal;
    public Text totalScore;
    public Text highscore;
    public AudioSource bgm;
    /// <summary>
    /// SetValues overwrites this before StartPanelTween plays it, so the initial value only stands
    /// until then.
    /// </summary>
    public string AudioName = "Mission Success Soundscape";

    public static MissionCompleteView Create()
    {
        return BasicView.Create<MissionCompleteView> (PREFAB_PATH, MonoSingleton<Game>.instance.UI2D);
    }

    public void SetHomeButtonListener(UnityEngine.Events.UnityAction del) {
        AddButtonListeners("btn_home", del);
    }

    public override void Show(bool animated, params System.Action[] dels)
    {
        base .Show (false, dels);
        // Cached before StartPanelTween starts, because DisplayResults reads both fields.
        score = ScoreManager.instance;
        pdata = PlayerData.instance;
        panelHolder.SetActive(false);
        // Started by name, which lets StopCoroutine with the same string cancel it.
        StartCoroutine("StartPanelTween");
    }

    public override void Hide(bool animated, params System.Action[] dels)
    {
        base .Hide (false, dels);
    }

    public override void Close(bool animated, params System.Action[] dels)
    {
        base .Close (false, dels);
    }

    public override void ShowAnimated()
    {
        TweenShow();
    }

    public override void HideAnimated()
    {
        TweenHide();
    }

    IEnumerator StartPanelTween()
    {
        // Runs before the wait, so the result typing and the colours start while the panel is
        // still hidden.
        SetValues();
        yield return new WaitForSeconds(3.5f);
        MonoSingleton<NavigationManager>.instance.FadeBack(true);
        panelHolder.SetActive(true);
        TweenShow();
        // The returned source is kept so MissionCompleteState can stop the music later.
        bgm = static_audiomanager.getInstance.PlayAudio(AudioName);
    }

    void SetValues()
    {
        
        StartCoroutine(DisplayResults(0.3f));

        Color color;
        
        if (Core.instance.isSuccess)
        {
            AudioName = "Mission Success Soundscape";
            color = new Color(0.059f, 0.49f, 0.934f, 1f);
            title.text = "MiSSiON COMPLETE";
        }
        else {
            AudioName = "Mission Failed Soundscape";
            color = new Color(243f / 255f, 52f / 255f, 52f / 255f, 255f);
            title.text = "MiSSiON FAiLED";
            
        }

        button.color = color;
        frame.color = color;

        FbButton.color = color;
        Image fbImage = FbButton.transform.FindChild("img_facebook").GetComponent<Image>();
        if (fbImage != null)
        {
            fbImage.color = color;
        }
        // Starts from this view's root, so every matching text anywhere in the panel takes the
        // outcome colour.
        ColorAllTxtChild(this.transform, color);
    }

    /// <summary>
    /// Walks the hierarchy depth-first. A child is tinted only if it has a Text and its name
    /// contains "txt" (case-sensitive), but every child is searched further either way.
    /// </summary>
    public void ColorAllTxtChild(Transform parent, Color color)
    {
        foreach (Transform child in parent)
        {
            if (child != null)
            {
                if (child.GetComponent<Text>() != null && child.name.Contains("txt"))
                {
                    child.GetComponent<Text>().color = color;
                }
                ColorAllTxtChild(child, color);
            }
        }
    }

    IEnumerator DisplayResults(float duration)
    {
        // The total is computed once, before any wait.
        int finalscore = score.CalculateTotalScore();
        // With a duration of 0.3, the enemy line types at 2.0 s, then the bomb, life, combo, orb,
        // total and high score lines each follow 0.3 s later, the last at 3.8 s. Five of the lines
        // start before the panel appears at 3.5 s.
        yield return new WaitForSeconds(2f); 
        enemyVal.GetComponent<TypeWriterEffect>().TypeTo(score.baseScore.ToString());
        yield return new WaitForSeconds(duration); 
        bombVal.GetComponent<TypeWriterEffect>().TypeTo(score.CalculateBombScore().ToString());
        yield return new WaitForSeconds(duration); 
        lifeVal.GetComponent<TypeWriterEffect>().TypeTo(score.CalculateLifeScore().ToString());
        yield return new WaitForSeconds(duration); 
        comboVal.GetComponent<TypeWriterEffect>().TypeTo(score.highestCombo.ToString());
        yield return new WaitForSeconds(duration);
        orbVal.GetComponent<TypeWriterEffect>().TypeTo(score.orbsCollected.ToString());
        yield return new WaitForSeconds(duration);
        totalScore.GetComponent<TypeWriterEffect>().TypeTo(finalscore.ToString());
        yield return new WaitForSeconds(duration);
        // The high score shown is the per-world value for Core.worldSelected, read from
        // PlayerData.
        highscore.GetComponent<TypeWriterEffect>().TypeTo(pdata.getHighScore(Core.worldSelected).ToString());
    }
}
