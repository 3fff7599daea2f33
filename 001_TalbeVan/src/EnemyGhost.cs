/*
 * Boss enemy that roams, chases the player and releases rings of minions from time to time.
 * Enabling swaps in the boss beam, shows the boss hp bar, wires the hp callback and turns on
 * collision two seconds later. Each physics step picks a target rotation: a random heading when
 * more than 30 units from the player, identity while the player is hit, and otherwise toward the
 * player. A spawn timer drives ReadySpawn, which slows the boss, releases a ring, speeds it back
 * up and restarts the cycle. On death it hides the hp bar and, in tutorial mode, ends the mission
 * as a success.
 */
using UnityEngine;

public class EnemyGhost : BasicEnemy
{
    private float _smoothTurn;
    private float _randTurn;
    private float _interval;
    private float _timer;
    private int _spawnCount;
    private float _spawnRan;
    private float _spawnTimer;
    private bool isSpawning;
    private int _minionWave;
    private float m_speed;
    private Vector3 playerDirection;
    private RaycastHit _hit;
    private Quaternion targetrot;
    private int _curve;
    private float _sideCurve;
    private int _spawnLimit = 10;
    private int[] _activeSpawnRange = new int[2];
    private string[] _minionList = {
        "TURRET",
        "RUNNER",
        "HOMING",
        "SPLITTER",
        "SPINNER",
        "ZIGZAG",
        "WALL",
        "SHOOTING",
        "RUNNER"
    };

    public override void OnEnableOverride()
    {
        // Set before the base call, which reads it to choose the beam.
        m_beamParticleName = "BossLightBeam";
        base.OnEnableOverride();

        isBoss = true;
        Debug.Log(maxHp + "    " + m_currentHp);

        _curve = 0;
        _interval = Random.Range(0.5f, 3f);
        _spawnTimer = 0;
        _timer = 0;
        _spawnCount = 0;
        _minionWave = 0;
        _sideCurve = 0;

        _smoothTurn = Random.Range(0.5f, 2f);
        _spawnRan = Random.Range(4f, 8f);
        isSpawning = false;
        _randTurn = Random.Range(-_smoothTurn, _smoothTurn);
        _activeSpawnRange[0] = 0;
        // The int Random.Range upper bound is exclusive, so minion indexes 0 to 7 are drawn.
        _activeSpawnRange[1] = 8;
        m_sphereMovement.AdjustToSphere();

        MonoSingleton<Game>.instance.GetComponent<InGameState>().igv.BossHpBar.gameObject.SetActive(true);

        Invoke("EnableRequiredComponents", 2);

        onBossHpUpdate = MonoSingleton<Game>.instance.GetComponent<InGameState>().OnBossHpUpdate;
    }

    private void FixedUpdate()
    {
        if (!isActive)
        {
            return;
        }
        _timer += Time.deltaTime;
        if (Vector3.Distance(transform.position, Player.instance.transform.position) > 30)
        {
            if (_timer > _interval)
            {
                // When far away, the previous target is kept until the interval elapses, then a
                // random yaw from -180 to 179 degrees is picked.
                targetrot = Quaternion.AngleAxis(Random.Range(-180, 180), Vector3.up);
            }
        }
        else if (Player.instance.isHit)
        {
            targetrot = Quaternion.identity;
        }
        else
        {
            targetrot = Quaternion.LookRotation(Player.instance.transform.position - transform.position, transform.up);
        }
        if (_timer > _interval)
        {
            _timer = 0;
            // Int range, so the result is -1 or 0.
            _curve = Random.Range(-1, 1);
            _interval = Random.Range(0.5f, 3f);
        }

        _spawnTimer += Time.deltaTime;

        // The cycle starts once _spawnTimer passes _spawnRan (4 to 8 s), while the wave count is
        // at most _spawnLimit.
        if (_spawnTimer > _spawnRan && _spawnCount <= _spawnLimit)
        {
            ReadySpawn();
        }

        if (_sideCurve < _curve)
        {
            _sideCurve += _curve * 0.5f;
        }

        // maxHp / 2 is integer division (151 gives 75); the limit rises only if exactly 10 waves
        // have spawned at that moment.
        if (m_currentHp < maxHp / 2 && _spawnCount == 10)
        {
            _spawnLimit = 20;
        }

        // The Slerp fraction per step is deltaTime times _smoothTurn, 0.5 to 2, so a turn closes
        // more slowly for a low roll.
        transform.rotation = Quaternion.Slerp(transform.rotation, targetrot, Time.deltaTime * _smoothTurn);

        m_sphereMovement.Move(new Vector3(_sideCurve, 0, -1) * minSpeed * Time.deltaTime);
    }

    private void SpawnMinion(int spawnNum, string enemy)
    {
        float spawnDistance = 15;
        _spawnCount++;
        for (int i = 0; i < spawnNum; i++)
        {
            // Copies sit evenly on a 15-unit circle; the angle uses integer division, so 7 copies
            // land at 0, 51, 102, 154, 205, 257 and 308 degrees.
            PoolMan.Spawn(enemy, transform.position + Quaternion.AngleAxis(360 * i / spawnNum, transform.up) * (transform.forward * spawnDistance), transform.rotation);
        }
        isSpawning = true;
    }

    /// <summary>
    /// During the first 4 s past _spawnRan, minSpeed is divided by 1.01 each step. After that it
    /// grows by 1.1 per step while at or below maxSpeed. Once it is above maxSpeed, the last branch
    /// clears isSpawning and restarts the timer with a new _spawnRan.
    /// </summary>
    private void ReadySpawn()
    {
        if (_spawnTimer < _spawnRan + 4)
        {
            minSpeed /= 1.01f;
        }
        else if (minSpeed <= maxSpeed && _spawnCount < _spawnLimit)
        {
            minSpeed *= 1.1f;
        }
        else if (minSpeed <= maxSpeed && _spawnCount >= _spawnLimit)
        {
            minSpeed = maxSpeed;
        }
        else
        {
            isSpawning = false;
            _spawnRan = Random.Range(4f, 8f);
            _spawnTimer = 0;
        }
        // A ring spawns 2 s into the slowdown; isSpawning then blocks further rings until the
        // reset branch clears it.
        if (_spawnTimer > _spawnRan + 2 && !isSpawning)
        {
            // The count is 4 to 11 because the int upper bound is exclusive.
            SpawnMinion(Random.Range(4, 12), _minionList[Random.Range(_activeSpawnRange[0], _activeSpawnRange[1])]);
        }
    }

    public override void Death(bool destroyedByBomb=false)
    {
        base.Death(destroyedByBomb);
        isActive = false;
        MonoSingleton<Game>.instance.GetComponent<InGameState>().igv.BossHpBar.gameObject.SetActive(false);

        GameModeManager.instance.active_enemies--;
        static_audiomanager.getInstance.PlayAudio("GHOST Explosion");
        if (!Core.instance.isGameOver && GameModeManager.instance._gameMode != GameModeManager.GameModes.TUTORIAL_MODE)
        {
            GameModeManager.instance.canSpawn();
        }
        // Tutorial mode skips the spawn request above and ends the mission instead.
        if (GameModeManager.instance._gameMode == GameModeManager.GameModes.TUTORIAL_MODE)
        {
            Core.instance.isGameOver = true;
            Core.instance.isSuccess = true;
            MonoSingleton<Game>.instance.ChangeState(GameStateType.MISSION_COMPLETE);
        }
    }
}
