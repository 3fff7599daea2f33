/*
 * Runs the start menu. It creates the menu view, restores the cached ship and weapon, and keeps
 * ship locks, world buttons and the orb count in step with PlayerData. Drags on the scroll rects
 * select a ship or planet through OnChangeShip and OnChangeWorld, while button clicks buy ships,
 * open the upgrade state or start a world. lastShipSelected, set by OnChangeShip, decides whether
 * a world may start, and infiniteWorldName carries the chosen paid world from the click to OnYes.
 * Starting a world removes the listeners, sets Core.worldSelected and fades out before switching
 * to the in-game state.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

using Utilities.UI;

/// <summary>
/// Start menu state controller.
/// </summary>
public class KState : BasicGameState
{
	/// <summary>
	/// The start menu UI view.
	/// </summary>
	private KView _kView;
	
	private PlayerData pdata;
	private AudioSource bgm;

	/// <summary>
	/// Set just before the paid-world popup opens, and read by OnYes once the player confirms.
	/// </summary>
	private string infiniteWorldName;

	/// <summary>
	/// Index of the ship last shown in the ship scroll rect, owned or not. It starts at 0 and only
	/// OnChangeShip updates it.
	/// </summary>
	private int lastShipSelected;
	/// <summary>
	/// Stored in planet order after the reversal in OnChangeWorld. It only decides when the planet
	/// effects are reset.
	/// </summary>
	private int lastPlanetSelected;

	#region IGameState Actions

	/// <summary>
	/// Called on state start
	/// </summary>
	public override void OnStart()
	{
		// The view is stored both in the base field and in _kView before InitializeState reads it.
		view = _kView = KView.Create();
		pdata = PlayerData.instance;

		navigationManager.Show();
		
		base.OnStart();

		InitializeState();
	}
	
	/// <summary>
	/// Called on state end.
	/// </summary>
	public override void OnEnd()
	{
		// Drag delegates are detached only here. Pausing just disables the scroll rects, and
		// AddListeners sets the delegates again.
		_kView.shipScrollRect.RemoveEndDragDelegates();
		bgm.Stop();

		base.OnEnd();
	}

	/// <summary>
	/// Adds the listeners.
	/// </summary>
	public override void AddListeners()
	{
		base.AddListeners();

		_kView.shipScrollRect.enabled = _kView.planetScrollRect.enabled = true;
		// Both scroll rects share the end-drag beep handler; only the selection callback differs.
		_kView.shipScrollRect.SetEndDragDelegates(OnChangeShip, OnScollRectEndDrag);
		_kView.planetScrollRect.SetEndDragDelegates(OnChangeWorld, OnScollRectEndDrag);
		// Needs a scene object named Android that carries an AndroidListener. After an in-app
		// purchase, lock and buy states are recomputed from PlayerData.
		UnityEngine.GameObject.Find("Android").GetComponent<AndroidListener>().inAppBuy = LoadPreviousData;
	}

	/// <summary>
	/// Removes the listeners.
	/// </summary>
	public override void RemoveListeners()
	{
		base.RemoveListeners();
		
		_kView.shipScrollRect.enabled = _kView.planetScrollRect.enabled = false;
	}

	/// <summary>
	/// Called on state is paused.
	/// (Usually called when the application is minimized)
	/// </summary>
	public override void OnPause()
	{
		RemoveListeners();
		
		base.OnPause();
	}

	/// <summary>
	/// Called on state is resumed.
	/// (Usually called when the application back to foreground)
	/// </summary>
	public override void OnResume()
	{
		// The listeners OnPause removed come back, scroll rects included.
		AddListeners();
		
		// The weapon text and ship locks are recomputed on resume from the current core and
		// PlayerData values.
		UpdateWeaponValue(core.activeWeapon);

		LoadPreviousData();

		base.OnResume();
	}

	/// <summary>
	/// Called on uButton click.
	/// </summary>
	/// <param name="uBtn">U button.</param>
	public override void OnClickButton(uButton uBtn)
	{
		base.OnClickButton(uBtn);
		
		// Checked before the switch because weapon button names carry an index suffix, such as
		// btnWeapon_00, so an exact match would fail.
		if (uBtn.name.Contains("btnWeapon"))
		{
			//play sound here!
			static_audiomanager.getInstance.PlayAudio("beep 14");
			uBtn.ScaleFrom(new Vector3(1.25f, 1.25f, 1.25f));
            MonoSingleton<Game>.instance.PushState(GameStateType.UPGRADE);
			return;
		}

		// Each button and its Shimmer child map to the same action. Ship buttons pass their index
		// in PlayerData.shipTypes.
		switch (uBtn.name)
		{
			case "btnValnero":
			case "btnValneroShimmer":
				BuyShip(0);
				break;

			case "btnBuster":
			case "btnBusterShimmer":
				BuyShip(1);
				break;

			case "btnGonzales":
			case "btnGonzalesShimmer":
				BuyShip(2);
				break;

			case "btnBreaker":
			case "btnBreakerShimmer":
				BuyShip(3);
				break;

			case "btnOsiris":
			case "btnOsirisShimmer":
				BuyShip(4);
				break;

			case "btnTrinity":
			case "btnTrinityShimmer":
				BuyShip(5);
				break;

			case "btnGilgamesh":
			case "btnGilgameshShimmer":
				// Costs orbs only once the Powerups tutorial unit is finished. Before that, the
				// world starts at no charge.
				infiniteWorldName = "GILGAMESH";

				if(tutorialManager.isTutorialUnitFinished(NorteFen.TutorialUnitType.Powerups))
				{
					popupManager.Show("N O T i C E",
				    "P A Y   2 0 0   O R B S   T O   P L A Y \n T H I S  M O D E",
				          OnYes, OnNo, 0.25f, PopupManager.PopupType.Default);
				}
				else
					PlayCurrentWorld("GILGAMESH");
				break;

			case "btnNovusOrdo":
			case "btnNovusOrdoShimmer":
				// Button and world names differ: NovusOrdo starts MORDOR, Terranova starts KANDOR
				// and Thermophylae starts HAZOR.
				PlayCurrentWorld("MORDOR");
				break;

			case "btnTerranova":
			case "btnTerranovaShimmer":
				PlayCurrentWorld("KANDOR");
				break;

			case "btnThermophylae":
			case "btnThermophylaeShimmer":
				PlayCurrentWorld("HAZOR");
				break;

			case "btnLelantos":
			case "btnLelantosShimmer":
				infiniteWorldName = "LELANTOS";

				if(tutorialManager.isTutorialUnitFinished(NorteFen.TutorialUnitType.Powerups))
				{
					popupManager.Show("N O T i C E",
					"P A Y   4 0 0   O R B S   T O   P L A Y \n T H I S  M O D E",
					          OnYes, OnNo, 0.25f, PopupManager.PopupType.Default);
				}
				else
					PlayCurrentWorld("LELANTOS");
				break;

			case "btnChryosAlpha": //REQUEST BTN
			case "btnChryosAlphaShimmer":
				static_audiomanager.getInstance.PlayAudio("GENERAL button");
				// Only logs an analytics event and shows a thank-you popup; no world starts.
				FlurryManager.logEvent("More Worlds Request");
				popupManager.Show("T H A N K   Y O U", "Y O U R   R E Q U E S T   H A S   B E E N   S E N T\nT O   T H E   P U B L I S H E R", null, 0.25f, PopupManager.PopupType.Default, "beep 21");
				break;
		}
	}

	private void OnNo(uButton btn)
	{

	}

	private void OnYes(uButton btn)
	{
		// The cost is taken before the world starts, and only when the ship last viewed is owned,
		// as PlayCurrentWorld starts nothing otherwise.
		switch(infiniteWorldName)
		{
			case "GILGAMESH":
				if(pdata.cash >= 200)
				{
					if(pdata.shipTypes[lastShipSelected].isOwned)
						pdata.cash -= 200;
					PlayCurrentWorld(infiniteWorldName);
				}
				else
					StartCoroutine(GilgameshPlayError());
				break;

			// Same flow as GILGAMESH at twice the price, and it reuses the same not-enough-orbs
			// coroutine.
			case "LELANTOS":
			if(pdata.cash >= 400)
			{
				if(pdata.shipTypes[lastShipSelected].isOwned)
					pdata.cash -= 400;
				PlayCurrentWorld(infiniteWorldName);
			}
			else
				StartCoroutine(GilgameshPlayError());
				break;
		}
	}

	private IEnumerator GilgameshPlayError()
	{
		// The confirm popup is hidden first and the error appears half a second later, so the two
		// popups never overlap.
		popupManager.Hide();
		yield return new WaitForSeconds(0.5f);

		popupManager.Show("E R R O R",
		                  "N O T  E N O U G H  O R B S",
		                  null, 0.25f, PopupManager.PopupType.Error, "menu wrong");
	}
	#endregion

	#region Custom Functions

	private void InitializeState()
	{
		_kView.AddUIReference();
		_kView.UpdateHighscore();

		core.DestroyRemainingEnemies();

		core.activeShip = pdata.cacheShip;
		core.activeWeapon = pdata.cacheWeapon;

		UpdateWeaponValue(core.activeWeapon);
		// The returned source is kept so that OnEnd can stop the music.
		bgm = static_audiomanager.getInstance.play_bgm("Audio/Valnero Ambiance",0.5f);
		InitializeNavigation();
		// OnChangeShip runs before the ship stats are reset, and also while lastShipSelected is
		// still 0. For ship 0 the reset and stat update inside it are skipped, which is why the two
		// calls after it repeat them.
		OnChangeShip(core.activeShip);
		_kView.ResetShipsEffect(core.activeShip, pdata.shipTypes[core.activeShip].name);
		_kView.UpdateShipStat(core.activeShip, pdata.shipTypes[core.activeShip].name);
		_kView.LoadLastShipPosition(core.activeShip);
		// LoadPreviousData starts at index 1, so only ships from 1 onward get lock or unlock
		// visuals here.
		LoadPreviousData();
	}

	private void InitializeNavigation()
	{
		navigationManager.Show();
		navigationManager.SetOrbVal(pdata.cash);
	}	

	private void OnScollRectEndDrag(uScrollRect.uEventData eventData)
	{
		// Spreads one beep per index crossed over the drag duration. For example, 0.6 s across 3
		// ships gives beeps at 0, 0.2 and 0.4 s. A zero delta plays nothing.
		float soundRate = eventData.bDuration/eventData.indexDeltaAbs;
		
		for (int count = 0; count < eventData.indexDeltaAbs; count++) 
		{
			AudioSource audio = static_audiomanager.getInstance.GetAudio("beep 8");
			audio.PlayDelayed(count*soundRate);
		}
	}
	
	private void OnChangeShip(uScrollRect.uEventData eventData)
	{
		OnChangeShip(eventData.currentIndex);
	}

	private void OnChangeShip(int curShip)
	{
		// An unowned ship can be viewed but never becomes the active ship, so core.activeShip
		// keeps its previous value.
		if (pdata.shipTypes[curShip].isOwned) 
		{
			core.activeShip = curShip;
		}

		UpdateWeaponValue(core.activeWeapon);

		// World buttons are toggled only when ownership differs from the previous ship. Scrolling
		// from an owned ship to a locked one dims them, while two locked ships in a row cause no
		// call.
		if (pdata.shipTypes[lastShipSelected].isOwned != pdata.shipTypes[curShip].isOwned) 
		{
			_kView.SetActiveWorlds(pdata.shipTypes[curShip].isOwned);
		}

		// The name and stats are redrawn only when the index actually changes.
		if (lastShipSelected != curShip) 
		{
			_kView.ResetShipsEffect(curShip, pdata.shipTypes[curShip].name);
			_kView.UpdateShipStat(curShip, pdata.shipTypes[curShip].name);
			lastShipSelected = curShip;
		}
	}

	private void OnChangeWorld(uScrollRect.uEventData eventData)
	{
		OnChangeWorld(eventData.currentIndex);
	}

	private void OnChangeWorld(int inverseCurWorld)
	{
		// The planet list runs in reverse: index 0 maps to world 4, and index 4 maps to world 0.
		int curWorld = 4 - inverseCurWorld;

		if (lastPlanetSelected != curWorld) 
		{
			_kView.ResetPlanetsEffect();
			lastPlanetSelected = curWorld;
		}
	}

	private void BuyShip(int curShip)
	{
		static_audiomanager.getInstance.PlayAudio("GENERAL button");
		// An owned ship is simply selected, at no cost.
		if (pdata.shipTypes[curShip].isOwned == true)
		{
			core.activeShip = curShip;
			return;
		}

		if (pdata.cash >= pdata.shipTypes[curShip].price) 
		{
			pdata.cash -= pdata.shipTypes[curShip].price;
			pdata.BuyShip(curShip);
			_kView.UnlockShip(curShip);
			navigationManager.SetOrbVal(pdata.cash);
			core.activeShip = curShip;
			_kView.SetActiveWorlds(pdata.shipTypes[curShip].isOwned);
			// All lock states are redrawn, because the lower orb count can make other ships
			// unaffordable.
			LoadPreviousData();
		}
		else
		{
			popupManager.Show("E R R O R",
			                  "N O T  E N O U G H  O R B S",
			null, 0.25f, PopupManager.PopupType.Error, "menu wrong");
		}
	}

	private void UpdateWeaponValue(int weaponIndex)
	{
		// Indexes outside 0 to 3 leave the weapon text unchanged.
		switch (weaponIndex) 
		{
			case 0:	{
					_kView.UpdateWeaponTexts("B L A S T E R");
					break;
				}
			case 1:	{
					_kView.UpdateWeaponTexts("S N I P E R");
					break;
				}
			case 2:	{
					_kView.UpdateWeaponTexts("T R A C E R");
					break;
				}
			case 3:	{
					_kView.UpdateWeaponTexts("M I N E S");
					break;
				}
		}
	}

	public void LoadPreviousData()
	{	
		// Starts at 1, so ship 0's visuals are never changed here.
		for (int count = 1; count < pdata.shipTypes.Count; count++) 
		{
			if (pdata.shipTypes[count].isOwned) 
			{
				_kView.UnlockShip(count);
			}
			else
			{
				_kView.LockShip(count, (pdata.cash >= pdata.shipTypes[count].price));
			}
		}
	}
	
	/// <summary>
	/// Single-ship form of the loop above.
	/// </summary>
	public void LoadPreviousData(int i)
	{	
		if (pdata.shipTypes[i].isOwned) 
		{
			_kView.UnlockShip(i);
		}
		else
		{
			_kView.LockShip(i, (pdata.cash >= pdata.shipTypes[i].price));
		}
	}

	private void PlayCurrentWorld(string worldName)
	{
		// Uses lastShipSelected, the ship in view, not core.activeShip. A locked ship in view
		// blocks every world.
		if (pdata.shipTypes[lastShipSelected].isOwned == true) 
		{
			RemoveListeners();

			// Until the whole tutorial is finished, any world choice is replaced by HAZOR
			// TUTORIAL.
			worldName = !tutorialManager.isTutorialFinished() ? "HAZOR TUTORIAL" : worldName;

			Core.worldSelected = worldName;
			StartCoroutine(FadeToGameCoroutine(0.5f));
			static_audiomanager.getInstance.PlayAudio("WORLD button");
		}
	}

	private IEnumerator FadeToGameCoroutine(float duration)
	{
		// With a duration of 0.5, the menu hides, the black fade starts 0.3 s later and the state
		// changes at 0.8 s.
		_kView.HideAnimated();
		navigationManager.Hide();
		
		yield return new WaitForSeconds(0.3f);
		
		core.StartBlackFade(0, 1, duration);
		
		yield return new WaitForSeconds(duration);
		
		_kView.Close();
		game.ChangeState(GameStateType.IN_GAME);
	}

	#endregion
}
