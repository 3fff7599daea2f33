/*
 * Weapon that fires two pooled homing bullets, one from each of two muzzle points, whenever its
 * cooldown allows. Its level, damage, fire rate and special come from the third weapon data entry
 * at Start. A static accessor finds the scene instance on first use.
 */
using UnityEngine;

public class HomingWeaponSystem : WeaponSystem
{
    public Transform[] bulletPoint;
    public int weaponLevel;
    public ParticleSystem weaponParticle;
    private float timer;

    private PlayerData pdata;

    public static HomingWeaponSystem m_instance;

    public static HomingWeaponSystem instance
    {
        get
        {
            if (m_instance == null)
            {
                // The first instance found is cached; if there is none, an error is logged, null
                // is returned, and the search retries on the next access.
                m_instance = FindObjectOfType(typeof(HomingWeaponSystem)) as HomingWeaponSystem;
                if (m_instance == null)
                {
                    Debug.LogError("Homing Weapon System not found");
                }
            }
            return HomingWeaponSystem.m_instance;
        }
    }

    private int maxLevel = 14;

    private void Start()
    {
        pdata = PlayerData.instance;
        weaponLevel = pdata.weaponType[2].level;
        damage = pdata.weaponType[2].damage;
        fireRate = pdata.weaponType[2].fireRate;
        special = pdata.weaponType[2].special;
    }

    public override void Shoot()
    {
        if (timer < Time.time)
        {
            static_audiomanager.getInstance.PlayAudio(bulletSoundEffect);
            weaponParticle.Play();
            // timer holds the next allowed shot time: with fireRate 0.25 at Time.time 10, the next
            // shot comes after 10.25.
            timer = fireRate + Time.time;
            PoolMan.Spawn(bulletName, bulletPoint[0].position, bulletPoint[0].rotation);
            PoolMan.Spawn(bulletName, bulletPoint[1].position, bulletPoint[1].rotation);
        }
    }
}
