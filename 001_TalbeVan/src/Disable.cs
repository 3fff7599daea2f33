/*
 * Switches off the UIButton on the same object; the object must have one.
 */
using UnityEngine;

public class Disable : MonoBehaviour {
 
    public void DisableButton()
	{
		GetComponent<UIButton>().enabled = false;
	}
}
