/*
 * Shows a single modal popup with a title, a message and either an OK button, a Yes/No pair, or no
 * buttons with an activity image, then shrinks and deactivates it. Each public Show overload sets
 * button listeners, labels and visibility on the PopupView, then passes to the private Show. That
 * method cancels a pending hide, brings the popup to the front, scales it in, tints it from the
 * PopupWindow matching the PopupType and plays a sound. Callbacks are recorded in a map so
 * HideCoroutine can detach them, and clicking OK, Yes or No hides the popup after the base handler
 * runs.
 */
using System.Collections.Generic;
using Utilities.UI;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Events;

public class PopupManager : BasicGameSingleton<PopupManager>
{
    public enum PopupType
    {
        Default,
        Error
    }

    /// <summary>
    /// Serializable, so each entry's public fields can be edited as an element of the popupWindows
    /// array.
    /// </summary>
    [System.Serializable]
    public class PopupWindow
    {
        public string name;
        public PopupType type;
        public Color[] colors;
        public string[] prefabPaths;
        private Sprite[] _sprites;

        /// <summary>
        /// Loads one entry per path from Resources on first read and caches the array; a path that
        /// loads nothing or loads a non-Sprite leaves null at that index, and the cache is never
        /// rebuilt, so later changes to prefabPaths are not picked up.
        /// </summary>
        public Sprite[] sprites
        {
            get
            {
                if (_sprites == null)
                {
                    var sprites = new List<Sprite>();
                    for (int i = 0; i < prefabPaths.Length; i++)
                    {
                        sprites.Add(Resources.Load(prefabPaths[i]) as Sprite);
                    }
                    _sprites = sprites.ToArray();
                }
                return _sprites;
            }
        }

        /// <summary>
        /// Reads sprites only to fill the cache ahead of use.
        /// </summary>
        public void Update()
        {
            var resources = sprites;
        }

    }

    private PopupView _pv;
    /// <summary>
    /// Finds the view on first use if Init has not already set it.
    /// </summary>
    protected PopupView pv { get { return _pv ?? (_pv = GetComponent<PopupView>()); } }

    /// <summary>
    /// Show indexes this by (int)PopupType, so Default reads entry 0 and Error reads entry 1; the
    /// array needs two entries before an Error popup is shown.
    /// </summary>
    public PopupWindow[] popupWindows;

    /// <summary>
    /// Tracks the callbacks added for the current popup so HideCoroutine can remove them as the
    /// hide begins.
    /// </summary>
    private Dictionary<string, UnityAction<uButton>> _delReferenceMap = new Dictionary<string, UnityAction<uButton>>();

    /// <summary>
    /// Reuses a PopupView already on this object and instantiates the prefab only when there is
    /// none; both view and _pv are set before base.Init runs.
    /// </summary>
    public override void Init()
    {
        view = _pv = GetComponent<PopupView>();
        if (_pv == null)
        {
            view = _pv = PopupView.Create();
        }

        base.Init();
    }

    /// <summary>
    /// The base handler runs first; the three answer buttons then close the popup, while any other
    /// button name leaves it open.
    /// </summary>
    protected override void OnClickButton(uButton uBtn)
    {
        base.OnClickButton(uBtn);
        switch (uBtn.name)
        {
            case "btnOk":
            case "btnYes":
            case "btnNo":
                Hide();
                break;
        }
    }

    public override void Show()
    {
    }

    private void OnClickOKSample(uButton btn)
    {
    }

    public void ShowLoading(string title, string message, float duration = 0.25f, PopupType type = PopupType.Default)
    {
        // With every button hidden, the loading popup closes only through a call to Hide.
        pv.ShowuButton("btnOk", false);
        pv.ShowuButton("btnYes", false);
        pv.ShowuButton("btnNo", false);
        Show(title, message, duration, type, "beep 21");

        // Comes after Show because Show switches the activity image off.
        pv.ShowImage("imgActivity", true);
    }

    public void Show(string title, string message, UnityAction<uButton> delOK, float duration = 0.25f, PopupType type = PopupType.Default, string audioName = "beep 21")
    {
        Show(title, message, delOK, "OK", duration, type, audioName);
    }

    public void Show(string title, string message, UnityAction<uButton> delOK, string textOk, float duration = 0.25f, PopupType type = PopupType.Default, string audioName = "beep 21")
    {
        // A null callback leaves the button without an extra listener. Dictionary.Add throws on a
        // key already present, so a second OK callback needs a hide to have started in between.
        if (delOK != null)
        {
            pv.AdduButtonListener("btnOk", delOK);
            _delReferenceMap.Add("btnOk", delOK);
        }

        pv.SetText("txtOk", textOk);
        pv.ShowuButton("btnOk", true);
        pv.ShowuButton("btnYes", false);
        pv.ShowuButton("btnNo", false);
        Show(title, message, duration, type, audioName);
    }

    public void Show(string title, string message, UnityAction<uButton> delYes, UnityAction<uButton> delNo, float duration = 0.25f, PopupType type = PopupType.Default)
    {
        Show(title, message, delYes, "YES", delNo, "NO", duration, type);
    }

    public void Show(string title, string message, UnityAction<uButton> delYes, string textYes, UnityAction<uButton> delNo, string textNo, float duration = 0.25f, PopupType type = PopupType.Default)
    {
        if (delYes != null)
        {
            pv.AdduButtonListener("btnYes", delYes);
            _delReferenceMap.Add("btnYes", delYes);
        }

        if (delNo != null)
        {
            pv.AdduButtonListener("btnNo", delNo);
            _delReferenceMap.Add("btnNo", delNo);
        }
           
        pv.SetText("txtYes", textYes);
        pv.SetText("txtNo", textNo);
        pv.ShowuButton("btnOk", false);
        pv.ShowuButton("btnYes", true);
        pv.ShowuButton("btnNo", true);
        Show(title, message, duration, type);
    }

    private void Show(string title, string message, float duration, PopupType type, string audioName = "beep 21")
    {
        // A hide still under way would close this popup when it ends.
        StopCoroutine("HideCoroutine");
        pv.ShowImage("imgActivity", false);

        var popupWindow = popupWindows[(int)type];

        // Moving to the last sibling draws the popup above its siblings.
        rectTransform.SetAsLastSibling();
        gameObject.SetActive(true);        

        pv.SetText("txtTitle", title);
        pv.SetText("txtMessage", message);

        // From zero scale, iTween grows the container to full size over duration seconds; a
        // duration of zero or less snaps straight to full size.
        pv.pContainer.transform.localScale = Vector3.zero;
        if (duration > 0)
            iTween.ScaleTo(pv.pContainer, Vector3.one, duration);
        else
        {
            pv.pContainer.transform.localScale = Vector3.one;
        }

        Text message_text = pv.textMap["txtMessage"];

        // Every tinted element, the message text included, takes colors[0] of the chosen window,
        // so each window needs at least one color.
        var color = popupWindow.colors[0];
        pv.imageMap["btnOk"].color = color;

        color = popupWindow.colors[0];
        pv.imageMap["btnNo"].color = color;

        color = popupWindow.colors[0];
        pv.imageMap["btnYes"].color = color;

        color = popupWindow.colors[0];
        pv.imageMap["imgFrame"].color = color;

        color = popupWindow.colors[0];
        pv.textMap["txtNo"].color = color;

        color = popupWindow.colors[0];
        pv.textMap["txtYes"].color = color;

        color = popupWindow.colors[0];
        pv.textMap["txtOk"].color = color;

        message_text.color = color;

        static_audiomanager.getInstance.PlayAudio(audioName);
    }

    /// <summary>
    /// Uses a quarter-second shrink.
    /// </summary>
    public override void Hide()
    {
        Hide(0.25f);
    }

    public void Hide(float duration)
    {
        // Stopping first keeps only one hide running; starting by name passes duration in and lets
        // Show stop it by the same name.
        StopCoroutine("HideCoroutine");
        StartCoroutine("HideCoroutine", duration);
    }

    public void ShowNetworkError()
    {
        // Also stops any pending HideCoroutine, so its deactivation never runs.
        StopAllCoroutines();

    }

    /// <summary>
    /// Shrinks the container over duration, waits that long plus the end of a frame, then
    /// deactivates the object; with a duration of zero the scale snaps to zero and the waits still
    /// pass before deactivation.
    /// </summary>
    IEnumerator HideCoroutine(float duration = 0.25f)
    {
        // Callbacks come off only here, so a popup that is not hidden keeps its listeners
        // attached; they come off at once, so a popup shown while this one shrinks keeps its own.
        foreach (var kv in _delReferenceMap)
        {
            pv.RemoveuButtonListener(kv.Key, kv.Value);
        }
        // Clearing lets the next Show add the same button keys again.
        _delReferenceMap.Clear();

        if (duration > 0)
            iTween.ScaleTo(pv.pContainer, Vector3.zero, duration);
        else
        {
            pv.pContainer.transform.localScale = Vector3.zero;
        }
        yield return new WaitForSeconds(duration);
        yield return new WaitForEndOfFrame();

        gameObject.SetActive(false);
    }
}
