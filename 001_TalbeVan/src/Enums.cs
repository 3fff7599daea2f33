/*
 * Game-wide enums for game states, enemy kinds, button sounds and an analytics gender, plus value
 * structs for a ship's stats and ownership and a weapon's level, price and firing stats.
 */
using System;

public enum GameStateType
{
	MAIN_MENU,
	IN_GAME,
	SHOP,
	GAME_CENTER,
	PAUSE_GAME,
	NEXT_WAVE,
	SETTINGS,
	UPGRADE,
	GAME_OVER,
	STAGE_SELECT,
	MISSION_COMPLETE,
	MISSION_FAILED,
	CREDITS,
	K
}

public enum FlurryGender
{
	MALE,
	FEMALE,
}


public enum EnemyType
{
	TURRET,
	RUNNER,
	HOMING,
	SHOOTING,
	SPLITTER,
	MINISPLITTER,
	ZIGZAG,
	SPINNER,
	WALL,
	GHOST,
	ROTATING
}

public enum ButtonSound {
	General, 
	Scroll,
	Close,
	Gravball
}

/// <summary>
/// This is a struct, so a ShipData read from an array is a copy, and a change such as isOwned must
/// be written back to the array to stick.
/// </summary>
public struct ShipData {
	public int index;
	public string name;
	public int price;
	public bool isOwned;
	public float speed;
    public float aimspeed;
    public int durability;
    public float acceleration;
    public float boostCD;
}

public struct WeaponData {
	public int level;
	public int index;
	public string name;
	public int nextPrice;
	public int damage;
	public float fireRate;
    public int special;
    public String description;
}
