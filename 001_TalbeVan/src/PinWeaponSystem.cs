/*
 * Weapon that fires one pooled pin bullet from a single muzzle point per cooldown. It loads its
 * level, damage, fire rate and special from the fourth weapon data entry at Start. Its static
 * accessor also gives PinBullet the level it uses for bullet lifetime.
 */
using UnityEngine;

public class PinWeaponSystem : WeaponSystem
{
    public float[] rateOfFires;
    public Transform bulletPoint;
    public int weaponLevel;
    public ParticleSystem weaponParticle;
    private float timer;

    private PlayerData pdata;

    public static PinWeaponSystem m_instance;

    public static PinWeaponSystem instance
    {
        get
        {
            if (m_instance == null)
            {
                // The first instance found is cached; if none exists, an error is logged, null is
                // returned and the lookup runs again on the next access.
                m_instance = FindObjectOfType(typeof(PinWeaponSystem)) as PinWeaponSystem;
                if (m_instance == null)
                {
                    Debug.LogError("Pin Weapon System not found");
                }
            }
            return PinWeaponSystem.m_instance;
        }
    }
    private int maxLevel = 14;

    private void Start()
    {
        pdata = PlayerData.instance;
        weaponLevel = pdata.weaponType[3].level;
        damage = pdata.weaponType[3].damage;
        fireRate = pdata.weaponType[3].fireRate;
        special = pdata.weaponType[3].special;
    }

    public override void Shoot()
    {
        if (timer < Time.time)
        {
            static_audiomanager.getInstance.PlayAudio(bulletSoundEffect);
            weaponParticle.Play();
            // The next shot is allowed once Time.time passes now plus fireRate.
            timer = fireRate + Time.time;
            PoolMan.Spawn(bulletName, bulletPoint.position, bulletPoint.rotation);
        }
    }
}
