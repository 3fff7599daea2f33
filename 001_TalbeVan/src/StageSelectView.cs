/*
 * Stage select panel under the 3D UI root: Awake finds the world button by its child path and
 * relays its clicks through onClickmordor, and Show and Close always run without animation.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StageSelectView : BasicView
{
    public delegate void Delegate();
    private const string STAGE_PANEL = "Prefabs/NewGUI/StageSelectPanel";

    public UIEventListener.VoidDelegate onClickSelect;

    public Delegate onClickmordor;

    public GameObject mordor_btn;

    public override void Show(bool animated = true, params Action[] dels)
    {
        base.Show(false, dels);
    }

    public override void Close(bool animated = true, params Action[] dels)
    {
        base.Close(false, dels);
    }

    void Awake()
    {
        // If the path is missing, FindChild returns null and reading gameObject throws, so no
        // click is wired.
        mordor_btn = transform.FindChild("ScrollRect/Worlds/Mordor").gameObject;
        mordor_btn.GetComponent<Button>().onClick.AddListener(()=>{OnClickMordor();});
    }

    void OnClickMordor()
    {
        // The null check skips the call while nothing is subscribed.
        if (onClickmordor != null)
            onClickmordor();
    }

    void OnClickSelect(GameObject go)
    {
        if (onClickSelect != null)
            onClickSelect(go);
    }

    void DisableAnimator()
    {
        gameObject.GetComponent<Animator>().enabled = false;
    }

    public static StageSelectView Create()
    {
        return Create<StageSelectView>(STAGE_PANEL, MonoSingleton<Game>.instance.UI3D);
    }
}
