/*
 * Create builds a TutorialView from the tutorial panel prefab under Game's UI2D.
 */
using UnityEngine;

public class TutorialView : BasicView 
{
	private const string PREFAB_PATH = "Prefabs/NewGUI/TutorialPanel";

	public static TutorialView Create()
	{
		return Create<TutorialView> (PREFAB_PATH,MonoSingleton <Game>.instance.UI2D);
	}
}
