/*
 * Store panel whose Awake attaches UIEventListener click handlers to a back button and seven grid
 * items, each forwarding to a public delegate field that StoreState fills. Items are numbered from
 * zero and stages from one, so ITEM0 feeds onClickStage1 and ITEM6 feeds onClickStage7. The panel
 * is created without a parent argument, and Show and Close ignore the animated flag and always
 * pass false.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StoreView : BasicView 
{
    private const string STORE_PANEL = "Prefabs/GUI/StorePanel";

    private const string UIGRID         = "ScrollView/UIGrid";
    private const string ITEM0          = "ScrollView/UIGrid/Item0";
    private const string ITEM1          = "ScrollView/UIGrid/Item1";
    private const string ITEM2          = "ScrollView/UIGrid/Item2";
    private const string ITEM3          = "ScrollView/UIGrid/Item3";
    private const string ITEM4          = "ScrollView/UIGrid/Item4";
    private const string ITEM5          = "ScrollView/UIGrid/Item5";
    private const string ITEM6          = "ScrollView/UIGrid/Item6";
    
    public UIEventListener.VoidDelegate onClickBack;
    public UIEventListener.VoidDelegate onClickStage1;
    public UIEventListener.VoidDelegate onClickStage2;
    public UIEventListener.VoidDelegate onClickStage3;
    public UIEventListener.VoidDelegate onClickStage4;
    public UIEventListener.VoidDelegate onClickStage5;
    public UIEventListener.VoidDelegate onClickStage6;
    public UIEventListener.VoidDelegate onClickStage7;

    public UICenterOnChild CenterChild;

	public static StoreView Create()
    {
        return Create<StoreView>(STORE_PANEL);
    }

    public override void Show(bool animated = true, params Action[] dels)
    {
        base.Show(false, dels);
    }

    public override void Close(bool animated = true, params Action[] dels)
    {
        base.Close(false, dels);
    }

    /// <summary>
    /// Looks the grid up on each read rather than caching it.
    /// </summary>
    public GameObject GetGUIGrid
    {
        get
        {
            return GetChild(UIGRID);
        }
    }

    /// <summary>
    /// The back button is found by the bare name "uiback" rather than by a path constant;
    /// CenterChild is read from the grid after the items are wired.
    /// </summary>
    private void Awake()
    {
        UIEventListener.Get(GetChild("uiback")).onClick += OnClickBack;
        UIEventListener.Get(GetChild(ITEM0)).onClick += OnClickStage1;
        UIEventListener.Get(GetChild(ITEM1)).onClick += OnClickStage2;
        UIEventListener.Get(GetChild(ITEM2)).onClick += OnClickStage3;
        UIEventListener.Get(GetChild(ITEM3)).onClick += OnClickStage4;
        UIEventListener.Get(GetChild(ITEM4)).onClick += OnClickStage5; 
        UIEventListener.Get(GetChild(ITEM5)).onClick += OnClickStage6;
        UIEventListener.Get(GetChild(ITEM6)).onClick += OnClickStage7;
        CenterChild = GetChild(UIGRID).GetComponent<UICenterOnChild>();
    }

    /// <summary>
    /// Each relay passes the clicked GameObject on unchanged and does nothing while its delegate is
    /// null.
    /// </summary>
    public void OnClickBack(GameObject go)
    {
        if (onClickBack != null)
            onClickBack(go);
    }

    public void OnClickStage1(GameObject go)
    {
        if (onClickStage1 != null)
            onClickStage1(go);
    }

    public void OnClickStage2(GameObject go)
    {
        if (onClickStage2 != null)
            onClickStage2(go);
    }

    public void OnClickStage3(GameObject go)
    {
        if (onClickStage3 != null)
            onClickStage3(go);
    }

    public void OnClickStage4(GameObject go)
    {
        if (onClickStage4 != null)
            onClickStage4(go);
    }
    public void OnClickStage5(GameObject go)
    {
        if (onClickStage5 != null)
            onClickStage5(go);
    }
    public void OnClickStage6(GameObject go)
    {
        if (onClickStage6 != null)
            onClickStage6(go);
    }
    public void OnClickStage7(GameObject go)
    {
        if (onClickStage7 != null)
            onClickStage7(go);
    }

}
