/*
 * Failure panel loaded under the game's UI2D root. Show keeps the content hidden for 2 s and then
 * reveals it and tweens it in. MissionFailedState supplies the home button's action through
 * SetHomeButtonListener.
 */
using UnityEngine;
using Utilities.UI;
using System.Collections;

public class MissionFailedView : BasicView 
{
    private const string PREFAB_PATH = "Prefabs/NewGUI/MissionFailedPanel";

    public GameObject panelHolder;

    public static MissionFailedView Create()
    {
        return BasicView.Create<MissionFailedView> (PREFAB_PATH, MonoSingleton<Game>.instance.UI2D);
    }

    public void SetHomeButtonListener(UnityEngine.Events.UnityAction del) {
        AddButtonListeners("btn_home", del);
    }
	

	
	public override void Show(bool animated, params System.Action[] dels)
    {
        base .Show (false, dels);
        panelHolder.SetActive(false);
        // Started by name, so a StopCoroutine with the same string can cancel the delayed reveal.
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
        yield return new WaitForSeconds(2f);
        panelHolder.SetActive(true);
        TweenShow();
    }
    
}
