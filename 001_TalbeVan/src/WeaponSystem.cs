/*
 * Abstract base holding weapon stats and bullet names; each subclass fills the stats from player
 * data and implements Shoot with its own cooldown.
 */
using UnityEngine;

public abstract class WeaponSystem : MonoBehaviour
{
    public string bulletSoundEffect;
    public string bulletName;
    public float initialRateOfFire;
    public float ceilingExp;
    public float currentExp;
    public int damage;
    public float fireRate;
    public int special;
    public int weaponType;
    public WeaponData weaponData;

    public abstract void Shoot();
}
