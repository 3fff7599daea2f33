/*
 * Create builds a TutorialView2 from the second tutorial panel prefab under Game's UI2D.
 */
using UnityEngine;

public class TutorialView2 : BasicView
{
	private const string PREFAB_PATH = "Prefabs/NewGUI/TutorialPanel2";
	
	public static TutorialView2 Create()
	{
		return Create<TutorialView2> (PREFAB_PATH,MonoSingleton <Game>.instance.UI2D);
	}
}
