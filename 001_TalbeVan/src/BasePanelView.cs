/*
 * Panel of four child buttons whose labels and visibility change for each menu screen, with each
 * click sent by slot index to that slot's callback. The buttons are found once on first access and
 * cached, and every setup method reuses that cache. Show and close skip animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class BasePanelView : BasicView {

	/// <summary>
	/// One callback per button slot 0–3; if a slot is unset, clicking that button does nothing.
	/// </summary>
	public Delegate[] onClickButton = new Delegate[4];
	public delegate void Delegate(int place);

	private Button[] _buttons;

	public override void Show(bool animated, params System.Action[] dels) {
		base.Show(false, dels);
	}

	public override void Close(bool animated, params System.Action[] dels) {
		base.Close(false, dels);
	}

	void Awake () {
		
	}
	
	/// <summary>
	/// place must be 0–3, since any other value throws IndexOutOfRangeException on the array.
	/// </summary>
	public void OnClickButton (int place) {
		if (onClickButton[place] != null) {
			onClickButton[place](place);
		}
	}

	public Button [] buttons {
		get {
			// Finds the children buttons/btn0 to buttons/btn3 on first call; later calls return
			// the same array.
			if (_buttons == null) {
				_buttons = new Button[4];
				for (int i = 0; i < 4; i++) {
					_buttons[i] = GetComponentFromChild<Button>("buttons/btn" + i);
				}
			}
			return _buttons;
		}
	}
	// buttons setup
	public void MainMenuButtonSetup () {
		foreach (var button in buttons) {
			button.gameObject.SetActive (true);
		}
		buttons[0].GetComponentInChildren<Text>().text = "ARMORY";
		buttons[1].GetComponentInChildren<Text>().text = "SETTINGS";
		buttons[2].GetComponentInChildren<Text>().text = "RANKINGS";
		buttons[3].GetComponentInChildren<Text>().text = "SHOP";
	}

	/// <summary>
	/// Leaves only slots 1 and 2 visible; the hidden slots 0 and 3 keep their old labels.
	/// </summary>
	public void ArmoryButtonSetup () {
		buttons[0].gameObject.SetActive (false);
		buttons[1].gameObject.SetActive (true);
		buttons[2].gameObject.SetActive (true);
		buttons[1].GetComponentInChildren<Text>().text = "SHIPS";
		buttons[2].GetComponentInChildren<Text>().text = "WEAPONS";
		buttons[3].gameObject.SetActive (false);
	}

	/// <summary>
	/// Sets labels only, so visibility stays as the previous setup left it.
	/// </summary>
	public void SettingsButtonSetup () {
		buttons[0].GetComponentInChildren<Text>().text = "SOUNDS";
		buttons[1].GetComponentInChildren<Text>().text = "FACEBOOK";
		buttons[2].GetComponentInChildren<Text>().text = "RESET DATA";
		buttons[3].GetComponentInChildren<Text>().text = "CREDITS";
	}

	public void GameOverButtonSetup () {
		for (int i = 0; i < buttons.Length; i++) {
			buttons[i].gameObject.SetActive (false);
		} 
	}
}
