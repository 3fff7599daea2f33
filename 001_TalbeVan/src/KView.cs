/*
 * Builds and drives the start menu panel, which is loaded from a prefab under the game's 2D UI.
 * AddUIReference must run first: it caches the ship buttons, weapon buttons, name effects and
 * world buttons by child path, and the other methods index those arrays by ship or world number.
 * Ships are locked or unlocked by toggling a lock child, button states, sprites loaded from
 * Resources and the alpha of child texts and stat bars. World buttons are enabled or dimmed
 * together, and worldsActive records the last choice for the delayed pass started during setup.
 */
using UnityEngine;

using UnityEngine.UI;

using System;
using System.Collections;
using System.Collections.Generic;

using Utilities;
using Utilities.UI;

/// <summary>
/// Start menu UI view.
/// </summary>

public class KView : BasicView
{
	private const string PREFAB_PATH = "Prefabs/NewGUI/KPanel";

	public uScrollRect planetScrollRect;
	public uScrollRect shipScrollRect;

    public Animator ErrorPanel;

	/// <summary>
	/// Sized for six ships. The ship loop runs to weaponText.Length, so these arrays must stay the
	/// same length.
	/// </summary>
	private Button[] shipsBtn = new UnityEngine.UI.Button[6];
	private Button[] weapBtn = new UnityEngine.UI.Button[6];
	private Button[] worldBtn = new UnityEngine.UI.Button[6];
	private ScaleEffect[] shipStatVal = new ScaleEffect[3];
	private TypeWriterEffect[] shipNameEffect = new TypeWriterEffect[6];
	/// <summary>
	/// Five world entries. WorldReferences, ResetPlanetsEffect and SetActiveWorlds loop to these
	/// lengths.
	/// </summary>
	private TypeWriterEffect[] worldNameEffect = new TypeWriterEffect[5];
	private Text[] weaponText = new Text[6];
	private Text[] highscoreText = new Text[5];
	private uImageShimmer[] uimageShimmer = new uImageShimmer[6];
	/// <summary>
	/// Last status passed to SetActiveWorlds(bool), which delayedActiveWorld reads.
	/// </summary>
	private bool worldsActive = true;

	#region Class Functions

	/// <summary>
	/// Create this view.
	/// </summary>
	public static KView Create()
	{
		return BasicView.Create<KView>(PREFAB_PATH, MonoSingleton<Game>.instance.UI2D);
	}
	
	/// <summary>
	/// Show custom animation. (handled in story board mostly)
	/// </summary>
	public override void ShowAnimated()
	{
		TweenShow();
	}
	
	/// <summary>
	/// Hide custom animation. (handled in story board mostly)
	/// </summary>
	public override void HideAnimated()
	{
		TweenHide();
	}
	
	public void AddUIReference()
	{
		ShipReferences();
		WorldReferences();
	}

	private IEnumerator enterPanelSound()
	{
		// Plays one beep per ship up to the active one, 0.05 s apart; an active ship of 2 gives
		// three beeps.
		for(int i=0; i<Core.instance.activeShip+1; i++)
		{
		yield return new WaitForSeconds(0.05f);
		static_audiomanager.getInstance.PlayAudio("beep 8");
		}
	}

    private void ShipReferences(string shipPath = "ShipMask/Content/")
	{
		for (int count = 0; count < weaponText.Length; count++) 
		{
			// Child paths are built from the ship names in PlayerData, such as
			// ShipMask/Content/name/btnname, so the prefab's child names must match them.
			string path = PlayerData.instance.shipTypes[count].name;
			shipsBtn[count] = GetChild(shipPath + path + "/btn" + path).GetComponent<Button>();
			// Weapon buttons are numbered btnWeapon_00 to btnWeapon_05 by ship index.
			weapBtn[count] = GetChild(shipPath + path + "/btn" + path + "/btnWeapon_0" + (count).ToString()).GetComponent<Button>();
			// Each shimmer child is named after its button plus Shimmer and starts disabled.
			// LockShip turns it on only for affordable ships.
			uimageShimmer[count] = shipsBtn[count].transform.FindChild(shipsBtn[count].name + "Shimmer").GetComponent<uImageShimmer>();
			uimageShimmer[count].enabled = false;
			weaponText[count] = GetChild(shipPath + path + "/wpnText").GetComponent<Text>();
			shipNameEffect[count] = GetChild(shipPath + path + "/shipNameText").GetComponent<TypeWriterEffect>();
		}
	}

	private void WorldReferences(string planetPath = "PlanetMask/Content/")
	{
		string[] worldPath = new string[]{ 
			"Thermophylae/btnThermophylae",
			"Terranova/btnTerranova",
			"NovusOrdo/btnNovusOrdo",
			"Gilgamesh/btnGilgamesh",
			"Lelantos/btnLelantos",
			"ChryosAlpha/btnChryosAlpha"
		};

		for (int count = 0; count < highscoreText.Length; count++) 
		{
			string path = worldPath[count];
			worldBtn[count] = GetChild(planetPath + path).GetComponent<Button>();
			highscoreText[count] = GetChild(planetPath + path + "/highscoreText").GetComponent<Text>();
			worldNameEffect[count] = GetChild(planetPath + path + "/worldNameText").GetComponent<TypeWriterEffect>();
		}

		// All worlds are enabled one second after setup, unless KState has disabled them in the
		// meantime for an unowned ship.
		StartCoroutine(delayedActiveWorld());
	}

	private IEnumerator delayedActiveWorld()
	{
		yield return new WaitForSeconds(1.0f);

		SetActiveWorlds(worldsActive);
	}

	public void UpdateWeaponTexts(string val)
	{
		foreach (Text weap in weaponText) 
		{
			weap.GetComponent<TypeWriterEffect>().TypeTo(val);
		}
	}

	public void UpdateHighscore()
	{
		// This order must match highscoreText, which follows the world buttons Thermophylae,
		// Terranova, NovusOrdo, Gilgamesh and Lelantos.
		string[] worldName = new string[]{"HAZOR", "KANDOR", "MORDOR", "GILGAMESH", "LELANTOS"};

		for(int i=0; i<highscoreText.Length; i++)
		{
			highscoreText[i].GetComponent<TypeWriterEffect>().TypeTo(PlayerData.instance.getHighScore(worldName[i]).ToString());
		}
	}

	public void ResetShipsEffect(int curShip, string val)
	{
		// Only the entry matching curShip types the name. An index outside 0 to 5 changes nothing.
		for (int count = 0; count < shipNameEffect.Length; count++) 
		{
			if (curShip == count) 
			{
				shipNameEffect[count].TypeTo(val);
			}
		}
	}
	
	public void ResetPlanetsEffect()
	{
		for (int count = 0; count < worldNameEffect.Length; count++) 
		{
			worldNameEffect[count].OnReset();
			highscoreText[count].GetComponent<TypeWriterEffect>().OnReset();
		}
	}
	
	public void UpdateShipStat(int curShip, string path)
	{
		//durability, speed, boost cd
		float[] baseStat = new float[]{
			PlayerData.instance.shipTypes[curShip].durability/10f,
			PlayerData.instance.shipTypes[curShip].speed/50f,
			3f/PlayerData.instance.shipTypes[curShip].boostCD
		};
		
		// Each stat is scaled to a bar value and rounded to one decimal. Durability 7 gives 0.7,
		// speed 35 gives 0.7, and a boost cooldown of 5 gives 3/5 = 0.6.
		for (int count = 0; count < baseStat.Length; count++) 
		{
			// The bars are found under the given ship name as barVal_01 to barVal_03 and cached
			// for ResetShipStat.
			ScaleEffect scale = GetChild("ShipMask/Content/" + path + "/stats/barVal_0" + (count+1)).GetComponent<ScaleEffect>();
			scale.ScaleTo(Mathf.Round(baseStat[count]*10)/10);
			shipStatVal[count] = scale;
		}
	}
	
	public void ResetShipStat()
	{
		// UpdateShipStat must have run first, because it fills shipStatVal.
		for (int count = 0; count < shipStatVal.Length; count++) 
		{
			shipStatVal[count].GetComponent<ScaleEffect>().ScaleTo(Mathf.Round(0));
		}
	}

	public void UnlockShip(int curShip)
	{
		shipsBtn[curShip].transform.FindChild("lock").gameObject.SetActive(false);
		// The ship button is used only for buying, so it is disabled once the ship is owned, and
		// the weapon button takes over with the go sprite.
		shipsBtn[curShip].interactable = false;
		weapBtn[curShip].GetComponent<Image>().sprite = Resources.Load<Sprite>("New UI/Main Menu/Buttons/shipWeaponGo");
		weapBtn[curShip].interactable = true;
		weapBtn[curShip].enabled = true;

		// Texts under the ship's parent, except those named price, and its barVal images return to
		// full alpha.
		GetAllTextChildToAlpha(shipsBtn[curShip].transform.parent, 1);
		GetAllImageChildToAlpha(shipsBtn[curShip].transform.parent, 1); //for stat

		uimageShimmer[curShip].enabled = false;
	}

	public void LockShip(int curShip, bool canBuy)
	{
		shipsBtn[curShip].transform.FindChild("lock").gameObject.SetActive(true);
		shipsBtn[curShip].interactable = true;
		ChangeBuyBtnSprite(curShip, canBuy);
		// The shimmer runs only when the player can afford the ship.
		uimageShimmer[curShip].enabled = (canBuy);
		weapBtn[curShip].interactable = false;
		weapBtn[curShip].enabled = false;

		// Locked ships are shown at 0.3 alpha.
		GetAllTextChildToAlpha(shipsBtn[curShip].transform.parent, 0.3f);
		GetAllImageChildToAlpha(shipsBtn[curShip].transform.parent, 0.3f); //for stat
	}

	public void SetActiveWorlds(int curWorld, bool status)
	{
		worldBtn[curWorld].interactable = status;
		// Each world button needs Play and Shimmer children.
		Image worldPlay = worldBtn[curWorld].transform.FindChild("Play").GetComponent<Image>();

		uImageShimmer shimmer = worldBtn[curWorld].transform.FindChild("Shimmer").GetComponent<uImageShimmer>();
		shimmer.enabled = status;

		if (status) 
		{
			worldPlay.sprite = Resources.Load<Sprite>("New UI/Main Menu/Buttons/PlayBtnBright");
			GetAllTextChildToAlpha(worldBtn[curWorld].transform, 1);
		}
		else 
		{
			worldPlay.sprite = Resources.Load<Sprite>("New UI/Main Menu/Buttons/PlayBtnDark");
			GetAllTextChildToAlpha(worldBtn[curWorld].transform, 0.3f);
		}
	}

	public void ChangeBuyBtnSprite(int curShip, bool canBuy)
	{
		Image buyImage = weapBtn[curShip].GetComponent<Image>();
		
		// Unaffordable ships get the Dim variant of the buy sprite.
		string spriteStr = "New UI/Main Menu/Buttons/shipWeaponBuy" + ((!canBuy) ? "Dim" : string.Empty);

		buyImage.sprite = Resources.Load<Sprite>(spriteStr);
	}

	public void SetActiveWorlds(bool status)
	{
		worldsActive = status;
		for (int count = 0; count < worldNameEffect.Length; count++) 
		{
			SetActiveWorlds(count, status);
		}
	}

    public void ShowErrorPanel()
    {
        ErrorPanel.gameObject.SetActive(true);
        ErrorPanel.Play("ErrorPanelPopUp");
    }

    public void HideErrorPanel()
    {
        // The coroutine is started by name, so this string must match the method below.
        StartCoroutine("HideErrorPanelAnim");
    }

	private void GetAllTextChildToAlpha(Transform parent, float alpha)
	{
		foreach (Transform child in parent) 
		{
			if(child != null)
			{
				if(child.GetComponent<Text>() != null)
				{
					// Texts named price are skipped, so prices keep their alpha when a ship is
					// dimmed.
					if (child.GetComponent<Text>() != null && !child.name.Contains("price"))
					{
						Color col = child.GetComponent<Text>().color;
						child.GetComponent<Text>().color = new Color(col.r, col.g, col.b, alpha);
					}
				} 

				// Recurses into every child, so the whole subtree is changed.
				GetAllTextChildToAlpha(child, alpha);
			}
		}
	}

	private void GetAllImageChildToAlpha(Transform parent, float alpha)
	{
		foreach (Transform child in parent) 
		{
			if(child != null)
			{
				if(child.GetComponent<Image>() != null)
				{
					// Only images whose names contain barVal, the stat bars, are changed.
					if (child.GetComponent<Image>() != null && child.name.Contains("barVal"))
					{
						Color col = child.GetComponent<Image>().color;
						child.GetComponent<Image>().color = new Color(col.r, col.g, col.b, alpha);
					}
				} 

				GetAllImageChildToAlpha(child, alpha);
			}
		}
	}

	public void LoadLastShipPosition(float index)
	{
		shipScrollRect.SetContentPosition(index);
	}

	IEnumerator HideErrorPanelAnim()
    {
        ErrorPanel.Play("ErrorPanelPopDown");
        // The object is deactivated only after 0.15 s, so the pop-down animation can play.
        yield return new WaitForSeconds(0.15f);
        ErrorPanel.gameObject.SetActive(false);
    }
    #endregion
}
