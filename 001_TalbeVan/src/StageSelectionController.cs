/*
 * Starts panel slide animations by setting one of four Animator bools from a direction string.
 */
using UnityEngine;
using System.Collections.Generic;


public class StageSelectionController : MonoBehaviour {
	Animator animator;
	static private Dictionary<string ,int> gh;

	void Awake(){
		animator = GetComponent<Animator>();
	}

	public void AnimatePanel(string animationType){
		// Unrecognised strings match no case and change nothing.
		switch (animationType) {
			case "LeftIn":	animator.SetBool("SlideInLeft",true);break;
			case "LeftOut" :animator.SetBool("SlideOutLeft",true);break;
			case "RightIn":	animator.SetBool("SlideInRight",true);break;
			case "RightOut":animator.SetBool("SlideOutRight",true);break;
			}
	}
}
