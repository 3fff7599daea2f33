/*
 * Pause panel loaded under the game's UI2D root. Show passes false to the base, while the animated
 * show, hide and close paths scale the "imgFrame" image over transitionDuration.
 */
using UnityEngine;
using Utilities.UI;

public class PauseView : BasicView 
{
    private const string PAUSE_PANEL = "Prefabs/NewGUI/PausePanel";

    public static PauseView Create()
    {
		return BasicView.Create<PauseView>(PAUSE_PANEL, MonoSingleton<Game>.instance.UI2D);
    }

    public override void Show (bool animated, params System.Action[] dels)
	{
        base.Show(false, dels);
	}

    public override void ShowAnimated()
    {
        // Requires an "imgFrame" entry in imageMap; the frame grows to scale 1 here and shrinks to
        // 0 in the hide and close paths.
        iTween.ScaleTo(imageMap["imgFrame"].gameObject, Vector3.one, transitionDuration);
    }

    public override void HideAnimated()
    {
        iTween.ScaleTo(imageMap["imgFrame"].gameObject, Vector3.zero, transitionDuration);
    }

    public override void CloseAnimated()
    {
        iTween.ScaleTo(imageMap["imgFrame"].gameObject, Vector3.zero, transitionDuration);
    }

    
}
