/*
 * Base enemy that pooled instances reuse. Awake caches components and records the prefab's hp and
 * speeds. Every enable then rescales hp, counts the enemy as active, snaps it onto the sphere and
 * plays a spawn beam. Components start disabled and subclasses turn them on later, so bullets only
 * count once isActive is set. Bullet triggers subtract damage until hp reaches zero; Death then
 * despawns the enemy, awards score, may drop pickups and tells the game mode or the tutorial that
 * an enemy is gone.
 */
using UnityEngine;

public class BasicEnemy : MonoBehaviour
{
	private const string SCORE_TEXTMESH = "ScoreTextMesh";
	public bool isActive;
	public bool isBoss;
	public int m_currentHp;
	public string m_deathParticleName;
	public float minSpeed;
	public float maxSpeed;
	protected ParticleSystem m_deathParticle;
	protected ParticleSystem m_beam;
	protected SphereMovement m_sphereMovement;
	protected SphereCollider m_sphereCollider;
	protected Transform m_model;
	protected Player player;

	// For boss mode hp bar
	public System.Action<float> onBossHpUpdate;

	public int scoreValue = 10;
	public int multiplierValue = 10;
	public int maxHp = 100;

	public string m_beamParticleName = "PurpleLightBeam";

	protected string m_modelPath = "Model";
	/// <summary>
	/// Thresholds compared against one roll from 1 to 99 in GenerateRandomPickup; being static, a
	/// change applies to every enemy at once.
	/// </summary>
	public static int orbChance = 50;
	public static int lifeChance = 3;
	public static int bombChance = 5;


	/// <summary>
	/// Shared scaling for all enemies, read on each enable; because the base values are kept apart,
	/// repeated respawns never compound the scaling.
	/// </summary>
	public static float ENEMY_HP_multiplier = 1;
	public static float ENEMY_SPEED_multiplier = 1;

	// The prefab's own hp and speeds, which the multipliers scale on every enable.
	protected int m_baseHp;
	protected float m_baseMinSpeed;
	protected float m_baseMaxSpeed;

	private void Awake()
	{
		OnAwakeOverride();
	}

	private void OnEnable()
	{
		OnEnableOverride();
	}

	public virtual void OnAwakeOverride()
	{
		m_sphereCollider = GetComponent<SphereCollider>();
		m_sphereMovement = GetComponent<SphereMovement>();
		m_model = transform.FindChild(m_modelPath).transform;
		player = Player.instance;
		isBoss = false;
		// Awake runs before the first OnEnable, so these hold the unscaled prefab values.
		m_baseHp = maxHp;
		m_baseMinSpeed = minSpeed;
		m_baseMaxSpeed = maxSpeed;

		// Leaves a new instance inert, with no collider, a hidden model and isActive false, until
		// a subclass enables it.
		DisableRequiredComponents();
	}

	public virtual void OnEnableOverride()
	{
		// maxHp uses ENEMY_HP_multiplier
		maxHp = (int)(m_baseHp * ENEMY_HP_multiplier);

		m_currentHp = maxHp;

		if (GameModeManager.instance != null)
		{
			GameModeManager.instance.active_enemies++;
		}
		m_sphereMovement.AdjustToSphere();

		if (!string.IsNullOrEmpty(m_beamParticleName))
		{
			m_beam = PoolMan.Spawn<ParticleSystem>(m_beamParticleName, transform.position);
			// Points the beam at a spot 20 units along the enemy's up axis, with up as the roll
			// reference.
			m_beam.transform.LookAt(transform.position + transform.up * 20, transform.up);
			static_audiomanager.getInstance.PlayAudio("ENEMY spawn");
			// Clear, Stop, then Play restarts the pooled system from empty, so no particles from
			// its last use are shown.
			m_beam.Clear();
			m_beam.Stop();
			m_beam.Play();
		}
	}

	public void OnTriggerEnter(Collider col)
	{
		if (col.tag == "Bullet")
		{
			// Hits before activation are ignored.
			if (!isActive)
			{
				return;
			}
			Bullet bullet = col.GetComponent<Bullet>();
			m_currentHp -= bullet.damage;

			// hp is not clamped, so overkill makes the ratio negative: with a max of 150 and hp at
			// -15 it is -0.1.
			if (isBoss)
			{
				// Adjust the boss health bar
				onBossHpUpdate((float)m_currentHp / (float)maxHp);
			}
			if (m_currentHp <= 0)
			{
				Death();
			}
		}
	}

	public virtual void Death(bool destroyedByBomb=false)
	{
		// The flag only skips the explosion sound; all other steps run either way.
		if (destroyedByBomb)
		{
			PoolMan.Despawn(gameObject);
		}
		else
		{
			static_audiomanager.getInstance.PlayAudio(gameObject.name + " Explosion");
			PoolMan.Despawn(gameObject);
		}

        GameModeManager.instance.active_enemies--;

		PlayDeathParticle();
		DisableRequiredComponents();
		AdjustScore();

        // During game over no pickups drop, and neither the spawn request nor the tutorial notice
        // is sent.
        if (!Core.instance.isGameOver)
        {
            GenerateRandomPickup();

            if (GameModeManager.instance._gameMode != GameModeManager.GameModes.TUTORIAL_MODE)
            {
                GameModeManager.instance.canSpawn();
            }
            else
            {
                MonoSingleton<TutorialManager2>.instance.OnEnemyDead();
            }
        }
	}

	protected void DisableRequiredComponents()
	{
		isActive = false;
		m_sphereCollider.enabled = false;
		m_model.gameObject.SetActive(false);
	}

	protected void EnableRequiredComponents()
	{
		isActive = true;
		m_sphereCollider.enabled = true;
		m_model.gameObject.SetActive(true);
	}

	protected void AdjustScore()
	{
		ScoreManager.instance.IncreaseMultiplierExp(multiplierValue);
		ScoreManager.instance.IncreaseScore(scoreValue);
        ScoreManager.instance.killCounter++;
	}

	protected void GenerateRandomPickup()
	{
        if (!Core.instance.isGameOver && !Core.instance.isNextWave)
        {
            //Set spawn Location
            Vector3 spawnLoc = transform.position + ((transform.right * Random.Range(-5, 5)) + (transform.forward * Random.Range(-5, 5)));

            // One roll from 1 to 99: under 50 drops 1 to 4 orbs, under 5 a bomb, under 3
            // a life.
            int roll = Random.Range(1, 100);
            //Spawn Orb
            if (roll < orbChance)
            {
                // The int upper bound is exclusive, so 1 to 4 orbs drop.
                int orbCount = Random.Range(1, 5);
                for (int k = 0; k < orbCount; k++)
                {
                    // Each orb lands -7 to 7 units along the right and forward axes and is turned
                    // to face the enemy.
                    GameObject orb = PoolMan.Spawn("Points", transform.position + ((transform.right * Random.Range(-7, 8)) + (transform.forward * Random.Range(-7, 8))));
                    orb.transform.LookAt(transform, transform.up);
                }
            }

            //Spawn Life
            if (roll < lifeChance)
            {
                // These checks are not chained: a roll of 2 passes all three and drops orbs, a
                // life and a bomb, while a roll of 4 drops orbs and a bomb.
                PoolMan.Spawn("Life", transform.position + ((transform.right * Random.Range(-5, 5)) + (transform.forward * Random.Range(-5, 5))));
            }

            //Spawn Bomb
            if (roll < bombChance)
            {
                PoolMan.Spawn("Bomb", transform.position + ((transform.right * Random.Range(-5, 5)) + (transform.forward * Random.Range(-5, 5))));
            }
        }
	}

	protected void PlayDeathParticle()
	{
		if (!string.IsNullOrEmpty(m_deathParticleName))
		{
			m_deathParticle = PoolMan.Spawn<ParticleSystem>(m_deathParticleName, transform.position);
			m_deathParticle.transform.LookAt(transform.position + transform.up, transform.up);
			m_deathParticle.Clear();
			m_deathParticle.Stop();
			m_deathParticle.Play();

			// The particle goes back to the pool after 1 second.
			PoolMan.DespawnAfterDelay(m_deathParticle.gameObject, 1);
		}
	}
}
