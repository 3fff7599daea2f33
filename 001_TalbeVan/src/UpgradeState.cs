/*
 * Runs the armory screen as a game state. Startup waits half a second, creates the UpgradeView,
 * restores the cached weapon and fills the weapons panel. Named buttons select one of four
 * weapons, buy or upgrade the selection, or hide the view and pop the state after a short delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UpgradeState : BasicGameState 
{
	private UpgradeView ugv;
	private PlayerData pdata;

	private int currentObject;
	private static Dictionary <string , int> hd;

	public override void OnStart()
	{
		StartCoroutine(OnStartCoroutine());
	}
	private IEnumerator OnStartCoroutine()
	{
		// ugv, pdata and currentObject are assigned only after this wait.
		yield return new WaitForSeconds(0.5f);
		view = UpgradeView.Create ();
		ugv = view as UpgradeView;
		pdata = PlayerData.instance;
		currentObject = pdata.cacheWeapon;
		// base.OnStart runs only after view has been assigned above.
		base.OnStart ();
		ugv.SetWeaponsPanel ();
	}
	
	public override void OnEnd()
	{
		PlayerPrefs.Save ();
		base.OnEnd ();
	}
	
	public override void AddListeners()
	{
		base.AddListeners ();
		// Needs a scene object named Android with an AndroidListener, and replaces any delegate
		// already assigned to inAppBuy.
		GameObject.Find ("Android").GetComponent <AndroidListener>().inAppBuy = OnInAppDelegate;
	}
	
	public override void OnClickButton(Utilities.UI.uButton uBtn)
	{
		switch(uBtn.name)
		{
		// Indexes into pdata.weaponType: blaster 0, sniper 1, tracer 2, mine 3.
		case "mine_btn":	
			OnClickWeaponType(3);
			break;
		case "tracer_btn":
			OnClickWeaponType(2);
			break;
		case "sniper_btn":
			OnClickWeaponType(1);
			break;
		case "blaster_btn":
			OnClickWeaponType(0);
			break;
		case "Return": 
			uBtn.ScaleFrom(new Vector3(1.25f,1.25f,1.25f));
			static_audiomanager.getInstance.PlayAudio("beep 14");
			ugv.HideAnimated();
			StartCoroutine("AnimateToMenu");
			break;
		case "weapon_buy_btn":
			uBtn.ScaleFrom(new Vector3(1.25f,1.25f,1.25f));
			BuyWeapon(currentObject);
			break;
		}
	}
	private void OnInAppDelegate()
	{
		OnClickWeaponType (currentObject);
	}

	private void OnClickWeaponType(int w_type)
	{
		static_audiomanager.getInstance.PlayAudio("GENERAL button");
		currentObject = w_type;
		ugv.WeaponChange (w_type);
		// An owned weapon (level 0 or more) becomes the active and cached weapon; an unowned one
		// is only shown.
		ValidateToCoreWeapon (pdata.weaponType [w_type]);
	}
	private void ValidateToCoreWeapon(WeaponData weapon)
	{
		if (weapon.level >= 0)
		{
			Core.instance.activeWeapon = weapon.index;
			pdata.cacheWeapon = weapon.index;
		}
	}
	private void BuyWeapon(int w_type)
	{
		static_audiomanager.getInstance.PlayAudio("GENERAL button");
		// Levels below 5 include unowned ones, so one path both buys and upgrades; with cash 500
		// and nextPrice 300, cash drops to 200.
		if (pdata.weaponType [w_type].level < 5)
		{
			if (pdata.cash >= pdata.weaponType [w_type].nextPrice) {
				pdata.cash -= pdata.weaponType[w_type].nextPrice;
				navigationManager.SetOrbVal (pdata.cash);
				pdata.WeaponLevelUp (pdata.weaponType[w_type].index);
				Core.instance.activeWeapon = w_type;
			}
		}
		// The view refresh and ownership check run whether or not a purchase happened.
		ugv.WeaponDescriptionUpdate (w_type);
		ValidateToCoreWeapon (pdata.weaponType [w_type]);
	}
	private IEnumerator AnimateToMenu()
	{
		yield return new WaitForSeconds(0.3f);
		stateManager.PopState();
	}
}
