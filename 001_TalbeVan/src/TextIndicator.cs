/*
 * Positions a 3D-UI element over a world position seen by the main camera.
 */
using UnityEngine;

public class TextIndicator : MonoBehaviour {
	Camera ui3D;
	
	void Awake(){
		ui3D = GameObject.Find("3D Camera").camera;
	}
	
	void OnEnable(){
		transform.parent = MonoSingleton<Game>.instance.UI3D.transform.FindChild("Scale");
		transform.localScale = Vector3.one;
	}
	
	public void PositionToWorldSpace(Vector3 position){
		Vector2 viewportPoint = Camera.main.WorldToViewportPoint(position);
		// Subtracting half the screen size makes the centre the origin: a point at viewport (0.5,
		// 0.5) lands at local (0, 0).
		transform.localPosition = (ui3D.ViewportToScreenPoint(new Vector3(viewportPoint.x,viewportPoint.y,0)) - new Vector3(Screen.width/2f,Screen.height/2f,0f));
	}
}
