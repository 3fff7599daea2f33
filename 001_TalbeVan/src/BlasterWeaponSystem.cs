/*
 * Fires pooled bullets from an array of muzzle points at a rate limited by fireRate. Start copies
 * level, damage, fire rate and special from the first weaponType entry in PlayerData. Shoot plays
 * the sound and spawns bullets only once the cooldown timer has passed. Bullets read
 * speedAdjustment each frame; BlasterBullet adds it to its own speed.
 */
using UnityEngine;

public class BlasterWeaponSystem : WeaponSystem
{
    #region Singleton
    /// <summary>
    /// Found lazily with FindObjectOfType on first access. If none exists in the scene, the getter
    /// logs an error and returns null.
    /// </summary>
    public static BlasterWeaponSystem m_instance;
    public static BlasterWeaponSystem instance
    {
      get {
        if (m_instance == null)
        {
          m_instance = FindObjectOfType(typeof(BlasterWeaponSystem)) as BlasterWeaponSystem;
          if (m_instance == null) Debug.LogError("Blaster Weapon System not found");
        }
        return m_instance;
      }
    }
    #endregion

    // Properties
    public Transform[] bulletPoints;
    public int weaponLevel;
    private int maxLevel = 14;
    public ParticleSystem weaponParticle;
    private float timer;
    private PlayerData pdata;

    void Start()
    {
        pdata = PlayerData.instance;
        // Requires PlayerData.instance to exist with at least one weaponType entry.
        weaponLevel = pdata.weaponType[0].level;
        damage = pdata.weaponType[0].damage;
        fireRate = pdata.weaponType[0].fireRate;
        special = pdata.weaponType[0].special;
    }

    public override void Shoot()
    {
        // With fireRate 0.2 and a shot at Time.time 5.0, timer becomes 5.2. Further Shoot calls do
        // nothing until time passes 5.2.
        if (timer < Time.time)
        {
            static_audiomanager.getInstance.PlayAudio(bulletSoundEffect);
            timer = fireRate + Time.time;

            Levels();
        }
    }

    private void Levels()
    {
        // Spawns one bullet per special, with parity choosing the points. special 3 uses points 0,
        // 1 and 2; special 2 uses 1 and 2; special 4 uses 1 to 4; special 0 spawns nothing. An
        // even special needs special+1 points, an odd one needs special.
        for (int i = 0; i < special; i++)
        {
            if (special % 2 == 0) PoolMan.Spawn(bulletName, bulletPoints[i+1].position, bulletPoints[i+1].rotation);
            else PoolMan.Spawn(bulletName, bulletPoints[i].position, bulletPoints[i].rotation);
        }
    }

    /// <summary>
    /// Level1 through Level5 spawn the same point sets that Levels produces for special 1 through
    /// 5.
    /// </summary>
    private void Level1()
    {	// Instantiates the bullet at the first position. 
        PoolMan.Spawn(bulletName, bulletPoints[0].position, bulletPoints[0].rotation);
    }

    private void Level2()
    {	// Instantiates 2 bullets.
        PoolMan.Spawn(bulletName, bulletPoints[1].position, bulletPoints[1].rotation);
        PoolMan.Spawn(bulletName, bulletPoints[2].position, bulletPoints[2].rotation);
    }

    private void Level3()
    {	// Instantiates 3 bullets. 
        PoolMan.Spawn(bulletName, bulletPoints[0].position, bulletPoints[0].rotation);
        PoolMan.Spawn(bulletName, bulletPoints[1].position, bulletPoints[1].rotation);
        PoolMan.Spawn(bulletName, bulletPoints[2].position, bulletPoints[2].rotation);
    }

    private void Level4()
    {	 // Instantiates 4 bullets.
        PoolMan.Spawn(bulletName, bulletPoints[1].position, bulletPoints[1].rotation);
        PoolMan.Spawn(bulletName, bulletPoints[2].position, bulletPoints[2].rotation);
        PoolMan.Spawn(bulletName, bulletPoints[3].position, bulletPoints[3].rotation);
        PoolMan.Spawn(bulletName, bulletPoints[4].position, bulletPoints[4].rotation);
    }

    private void Level5()
    {	// Instantiates 5 bullets.
        PoolMan.Spawn(bulletName, bulletPoints[0].position, bulletPoints[0].rotation);
        PoolMan.Spawn(bulletName, bulletPoints[1].position, bulletPoints[1].rotation);
        PoolMan.Spawn(bulletName, bulletPoints[2].position, bulletPoints[2].rotation);
        PoolMan.Spawn(bulletName, bulletPoints[3].position, bulletPoints[3].rotation);
        PoolMan.Spawn(bulletName, bulletPoints[4].position, bulletPoints[4].rotation);
    }

    public int speedAdjustment
    {
        // Keeps the bonus between 0 and 8, so level 14 gives 8 and level -1 gives 0.
        get { return Mathf.Clamp(weaponLevel, 0, 8); }
    }
}
