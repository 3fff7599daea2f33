/*
 * Weapon that fires one pooled sniper bullet per cooldown from a single muzzle point, with a sound
 * but no muzzle particle. Its stats load from the second weapon data entry at Start. A static
 * accessor finds the scene instance lazily.
 */
using UnityEngine;

public class SniperWeaponSystem : WeaponSystem
{
    public float[] rateOfFires;
    public Transform bulletPoint;
    public int weaponLevel;
    private float timer;

    private PlayerData pdata;

    public static SniperWeaponSystem m_instance;

    public static SniperWeaponSystem instance
    {
        get
        {
            if (m_instance == null)
            {
                // Cached after the first find; a null result is logged and the lookup retried on
                // the next access.
                m_instance = FindObjectOfType(typeof(SniperWeaponSystem)) as SniperWeaponSystem;
                if (m_instance == null)
                {
                    Debug.LogError("Blaster Weapon System not found");
                }
            }
            return SniperWeaponSystem.m_instance;
        }
    }
    private int maxLevel = 14;

    private void Start()
    {
        pdata = PlayerData.instance;
        weaponLevel = pdata.weaponType[1].level;
        damage = pdata.weaponType[1].damage;
        fireRate = pdata.weaponType[1].fireRate;
        special = pdata.weaponType[1].special;
    }

    public override void Shoot()
    {
        if (timer < Time.time)
        {
            static_audiomanager.getInstance.PlayAudio(bulletSoundEffect);
            // With fireRate 1.5 at Time.time 4, the next shot is allowed after 5.5.
            timer = fireRate + Time.time;
            PoolMan.Spawn(bulletName, bulletPoint.position, bulletPoint.rotation);
        }
    }
}
