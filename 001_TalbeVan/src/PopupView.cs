/*
 * Loads the popup panel prefab under the game's 2D UI root, exposing its container and animator.
 */
using UnityEngine;

public class PopupView : BasicView
{
    private const string PREFAB_PATH = "Prefabs/NewUI/PopupPanel";

    public GameObject pContainer;
    public Animator pAnimator;

    public static PopupView Create()
    {
        return Create<PopupView>(PREFAB_PATH, MonoSingleton<Game>.instance.UI2D);
    }
}
