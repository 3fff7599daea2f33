/*
 * Drives the player ship in a Unity scene and stores the player's saved progress. Player reads the
 * chosen ship and weapon from PlayerData in Start. Each Update then turns movement-pad input into
 * a speed, moves the ship over the sphere, rotates the model, and aims and fires the weapon while
 * the rotation pad is held. Collisions with enemies and enemy bullets use up durability, and
 * running out (or touching a boss) calls Destroyed, which starts either a respawn coroutine or,
 * once lives run out, the end of the mission. PlayerData is a lazily built singleton that holds
 * the ship and weapon stat tables and mirrors cash, gems, scores, ownership and weapon levels into
 * PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour{
	/// <summary>
	/// Name of the child transform that Awake looks up as the ship model, which Turn rotates and
	/// the stop/resume methods hide and show.
	/// </summary>
	private const string MODEL_PARENT = "ModelParent";
	public WeaponSystem m_weaponSystem;
	public ShipData currentShip;
	
	/// <summary>
	/// ReSpawn waits 2 seconds, then respawnDelay - 2 more before giving control back, then half of
	/// respawnDelay before clearing isHit; with 5 that is control at 5 s and collisions counting
	/// again at 7.5 s.
	/// </summary>
	public float respawnDelay = 5f;
	public float maxSpeed;
	public float boostDuration;
	public float boostCooldown;
	/// <summary>
	/// Hits left before Destroyed; Start and ReSpawn reset it to _durability.
	/// </summary>
	public int currentDurability;
    public bool godMode = false;
	/// <summary>
	/// Awake reads this for the shadow lookup before Start replaces it with the ship's name, so
	/// that lookup uses the value set in the inspector.
	/// </summary>
	public string _shipName = string.Empty;
	public float _aimSpeed;
	public float _speed;
	public int _durability;
	public float _acceleration;
	public float _boostCD;
	/// <summary>
	/// Bomb decrements this outside tutorial mode and uses the new value to index bombFills, so
	/// bombFills needs at least as many entries as the starting count.
	/// </summary>
	[HideInInspector]public int bombs = 3;
	[HideInInspector]public bool canShoot;
	[HideInInspector]public bool isBoosting;
	/// <summary>
	/// Set by Destroyed and StopAllPlayerFunctions, cleared only at the end of ReSpawn; while set
	/// and not boosting, collisions are ignored and ResumePlayerFunctions does nothing.
	/// </summary>
	[HideInInspector]public bool isHit;
    public bool canMove = false;
	
	[HideInInspector]public Image[] bombFills;
	[HideInInspector]public Image[] lifeFills;
	[HideInInspector]public Text weaponLabel;
    [HideInInspector] public Image boostFill;
    [HideInInspector] public Image multiplierFill;
    [HideInInspector] public Image upgradeFill;

    /// <summary>
    /// Current speed: starts at the ship's speed, climbs while boosting and is pulled back toward
    /// _speed afterwards.
    /// </summary>
    private float m_speed;
    private float m_bombCooldown = 2f;
    private float directionChange;
	private Vector2 mousePos = Vector2.zero;
	public string model_child;
	/// <summary>
	/// Field initializer, so the screen size is read once when the component is created;
	/// ShootWebPlayer subtracts it to get the mouse offset from the centre.
	/// </summary>
	private Vector3 centerScreen = new Vector3(Screen.width / 2, Screen.height/2, 0);
	/// <summary>
	/// Throttle factor kept in 0.2..1; Move multiplies every displacement by it.
	/// </summary>
	private float modifier;
	private float accel;
	private float decel;
	private float deltaSpeed;
	/// <summary>
	/// Seconds since the last boost began; it keeps counting every frame and ends the boost once
	/// past boostDuration.
	/// </summary>
	private float boostTimer;
    /// <summary>
    /// Time.time after which Boost may fire again.
    /// </summary>
    private float boostCooldownTimer;
    private float bombCooldownTimer;

	 
	private Vector3 angVel;
	private Vector3 shipRot;
	private Vector3 lastDirectionVector;

	private Animator pAnim;
	
	private Transform m_playerTrans;
	private Transform m_modelchild;
	public Transform m_model;

	public MovementPad2 m_movementPad;
	public RotationPad2 m_rotationPad;
	
	private SphereMovement m_sphereMovement;
	private PlayerShooting m_playerShooting;
	private PlayerLife m_playerLife;
	public Transform shadow;
	public ParticleSystem respawnEffect;

	private SphereCollider m_sphereCollider;
	private CapsuleCollider m_boostTrigger;
	private Material m_glowMat;

	private Quaternion m_origRot;
	
	private ParticleSystem m_explode;
	private ParticleSystem m_booster;
	private ParticleSystem m_spawn;
	
	public Transform uiPanel;

    private GameObject weaponModel;

    private Core _core;
    protected Core core { get { return _core ?? (_core = Core.instance); } }
    private TutorialManager2 _tutorialManager;
    protected TutorialManager2 tutorialManager { get { return _tutorialManager ?? (_tutorialManager = TutorialManager2.instance); } }
    private static Player m_instance;
    /// <summary>
    /// Finds the first Player in the scene on first use and caches it; returns null, after a
    /// warning, if none exists.
    /// </summary>
    public static Player instance{
		get{
			if(m_instance == null){
				m_instance = FindObjectOfType(typeof(Player)) as Player;
				if(m_instance == null){
                    Debug.LogWarning("No Player instance found");
				}
			}
			return m_instance;
		}
	}

	/// <summary>
	/// Caches child particle systems, the model and sibling components by name; a missing child
	/// makes the chained GetComponent or FindChild call throw.
	/// </summary>
	private void Awake(){
        m_explode = transform.FindChild("PlayerDestructParticle").GetComponent<ParticleSystem>();
        m_booster = transform.FindChild("PlayerBoostParticle").GetComponent<ParticleSystem>();
        m_spawn = transform.FindChild("PlayerSpawnParticle").GetComponent<ParticleSystem>();

		m_playerTrans = gameObject.transform;
		m_model = m_playerTrans.FindChild( MODEL_PARENT ).transform;
		m_modelchild = m_model.FindChild( model_child ).transform;
        shadow = transform.FindChild(_shipName + "ModelShadow");

		m_sphereMovement = GetComponent<SphereMovement>();
		m_sphereCollider = GetComponent<SphereCollider>();
		m_boostTrigger = GetComponent<CapsuleCollider>();
		m_playerLife = GetComponent<PlayerLife>();
		pAnim = m_model.GetComponent<Animator>();
		m_origRot = transform.rotation;
	}
	
	void Start(){
		// The weapon child is found by the name of the weapon list entry at core.activeWeapon, so
		// each weapon entry needs a child object of the same name.
		m_weaponSystem = transform.FindChild(PlayerData.instance.weaponType[core.activeWeapon].name).GetComponent<WeaponSystem>();
		weaponModel = m_weaponSystem.gameObject;

        currentShip = PlayerData.instance.getShip(core.activeShip);
		_shipName = currentShip.name;
		_aimSpeed = currentShip.aimspeed;
		m_speed = _speed = currentShip.speed;
		_durability = currentShip.durability;
		_acceleration = currentShip.acceleration;
		_boostCD = currentShip.boostCD;
		
		m_model.gameObject.SetActive(true);
		pAnim.enabled = false;
		pAnim.enabled = false;

		currentDurability = _durability;
		m_weaponSystem.transform.localPosition = Vector3.zero;
		// The first boost is only allowed once one full boost cooldown has passed after Start.
		boostCooldownTimer = Time.time + _boostCD;
	}
	
	/// <summary>
	/// Runs before Start, when weaponModel is still null, which the null check in
	/// ResumePlayerFunctions covers.
	/// </summary>
	void OnEnable(){
		ResumePlayerFunctions(); 
	}

	void Update(){
        // While movement is off, nothing advances: speed, throttle and boost timer all freeze.
        if (!canMove) return;

        // A jump in pad direction larger than 0.5 counts as a sharp turn: going from (1,0) to
        // (-1,0) gives 2, which drops the throttle to the 0.2 floor unless boosting.
        directionChange = (m_movementPad.direction - lastDirectionVector).magnitude;
		lastDirectionVector = m_movementPad.direction;
		if(directionChange > 0.5f && !isBoosting){
			m_movementPad.NormalizeDirection();
			modifier = 0f;
		}
		
		if(isBoosting) {
			modifier = 1f;
			m_movementPad.NormalizeDirection();
		}else if(m_movementPad.isPressedmv){
			// Holding the pad raises the throttle by 1 per second, so going from the floor of 0.2
			// to full takes 0.8 s.
			modifier += Time.deltaTime;
		}else{
			// The pad is released, so the modifier decays at a rate set by _acceleration, which
			// Start fills from the ship's acceleration.
			modifier -= Time.deltaTime * _acceleration;
		}

		boostTimer += Time.deltaTime;
		modifier = Mathf.Clamp(modifier, 0.2f, 1f);
		// How far the current speed is above (positive) or below (negative) the ship's base speed.
		deltaSpeed = m_speed - _speed;

		// This ends the boost even when the boost was never started; the checks are cheap to
		// repeat every frame.
		if( boostTimer > boostDuration){
            isBoosting = false;
            m_boostTrigger.enabled = false;
            m_booster.Stop(false);
		}

		if(isBoosting){
			// Boosting adds five times the base speed per second: a base of 30 gains 150 per
			// second.
			m_speed += _speed * Time.deltaTime * 5;
		}else{
			m_booster.enableEmission = false;
			// Drag grows with the square of the excess, clamped to ±1000 per second: 20 over base
			// loses 400/s, 40 over loses the capped 1000/s, and a speed below base is pushed back
			// up the same way.
			m_speed -= Mathf.Clamp( deltaSpeed * Mathf.Abs( deltaSpeed ) , -1000f, 1000f ) * Time.deltaTime;
		}

		// Movement and facing follow the movement pad every frame; the weapon turns and fires only
		// while the rotation pad is held.
		Move(m_movementPad.direction.x, m_movementPad.direction.y);
		Turn(m_movementPad.direction.x, m_movementPad.direction.y);
		
		if ( m_rotationPad.isPressedrp ) {
			TurnWeaponSystem(m_rotationPad.direction.x, m_rotationPad.direction.y);
		}
	}

	/// <summary>
	/// Ramming while boosting kills ordinary enemies, takes 500 HP from bosses and costs the player
	/// nothing. Otherwise the enemy still dies or loses 200 HP, but the multiplier resets,
	/// durability drops (unless godMode) and touching a boss always destroys the ship.
	/// </summary>
	void OnTriggerEnter( Collider col ){
		if ( isHit && !isBoosting ){return;}

		switch ( col.tag ) {
		case "Enemy":
			BasicEnemy enemy = col.gameObject.GetComponent<BasicEnemy>();
			// Enemies that are not active are ignored entirely.
			if (!enemy.isActive) return;
            if (isBoosting){
                if (!enemy.isBoss) enemy.Death(false);
                else {
                    enemy.m_currentHp -= 500;
                    if (enemy.m_currentHp <= 0) enemy.Death(false);
                }
                return;
            }else{
                if (!enemy.isBoss) enemy.Death(false);
                else{
                    enemy.m_currentHp -= 200;
                    if (enemy.m_currentHp <= 0) enemy.Death(false);
                }
            }
            ScoreManager.instance.ResetMultiplier();

            if (!godMode) 
                currentDurability--;
            
			if(currentDurability > 0 && !enemy.isBoss){
				// Surviving a hit drops the throttle, which Update clamps to the 0.2 floor.
				modifier = 0;
				Camera.main.GetComponent<CameraShake>().Shake(0.8f);
			}else{
				Destroyed();
			}
			break;
		case "EnemyBullet":
			Bullet bullet = col.gameObject.GetComponent<Bullet>();
			// While boosting, enemy bullets are removed without any damage to the player.
			if ( isBoosting ){
				bullet.Destruct();
				return;
			}
            
            ScoreManager.instance.ResetMultiplier();
            
            if (!godMode)
                currentDurability--;
            
			if(currentDurability > 0){
				Camera.main.GetComponent<CameraShake>().Shake(0.8f);
			}else{
				Destroyed();
			}
			break;
		}
	}

	/// <summary>
	/// Clears the cached static so a later run searches the scene again.
	/// </summary>
	void OnApplicationQuit(){
		m_instance = null;
	}

	/// <summary>
	/// Mouse-driven control path: it marks the pad as pressed and steers toward the cursor's offset
	/// from screen centre, which stays frozen while boosting.
	/// </summary>
	void ShootWebPlayer(){
		m_movementPad.isPressedmv = true;
		if( !isBoosting ){
			mousePos = (Vector2)(Input.mousePosition - centerScreen);
		}
		
		Vector2 mouseDir = mousePos.normalized;
		// Movement scale is 2.5% of base speed, reduced linearly near the centre: with speed 30
		// the scale is 0.75, and a cursor 30 px out (half of 60) gives 0.375.
		float moveModifier = _speed * 0.025f;

		if(mousePos.magnitude < _speed * 2){
			moveModifier *= (mousePos.magnitude/(_speed*2));
		}
		// During a boost and for 0.2 s after it ends, the scale is forced to 1.
		if(!(boostTimer > boostDuration + 0.2f)){
			moveModifier = 1f;
		}
		//Movement
		Move(mouseDir.x * moveModifier, mouseDir.y * moveModifier);
		Turn(mouseDir.x * moveModifier, mouseDir.y * moveModifier);
		
		
		//Firing
		if ( Input.GetButton ( "Fire1" ) ) {
			TurnWeaponSystem(mouseDir.x, mouseDir.y);
			if (TutorialManager2.instance.gameObject.activeSelf)
            {
                TutorialManager2.instance.OnShootingUpdate();
            }
			
		}
        if (TutorialManager2.instance.gameObject.activeSelf)
        {
            TutorialManager2.instance.OnMovementUpdate();
        }
    }


	/// <summary>
	/// Displacement is direction × throttle × speed × deltaTime and is handed to SphereMovement.
	/// The UI panel tilts by the input times speed/3 (speed/8 while boosting), eased with Slerp,
	/// and eases back to level when the pad is released.
	/// </summary>
	void Move( float h, float v ){
		Vector3 movement = new Vector3( h, 0, v);

		m_sphereMovement.Move(movement * modifier * m_speed * Time.deltaTime);
		if( uiPanel != null ){
			Quaternion uiRot;
			float rotMod = m_speed/(isBoosting? 8f : 3f);

			if(m_movementPad.isPressedmv || isBoosting){
				uiRot = Quaternion.Euler(new Vector3(v,h,0) * rotMod);	
			}else{
				uiRot = Quaternion.Euler(new Vector3(0,0,0));	
			}
			uiPanel.rotation = Quaternion.Slerp(uiPanel.rotation, uiRot, Time.deltaTime);
		}
	}

	/// <summary>
	/// The input is treated as local to the player, converted to world space and flattened onto the
	/// plane perpendicular to the player's up. Inputs shorter than 0.1 leave the heading unchanged,
	/// so a centred stick keeps the last facing.
	/// </summary>
	void Turn( float h, float v ){
		float powerModifier = new Vector3(h, 0, v).magnitude;
		
		Vector3 targetDirection = transform.rotation * new Vector3(h, 0, v);
		targetDirection = Util.ProjectOntoPlane( targetDirection, transform.up );
		
		if(targetDirection.sqrMagnitude > 0.01f){
			Quaternion newRotation = new Quaternion();
			// Util.ConstantSlerp is given 720 * Time.deltaTime as its step; the result is
			// flattened again before building the look rotation around the player's up.
			Vector3 newDirection = Util.ConstantSlerp ( m_model.forward, targetDirection, 720 * Time.deltaTime );
			newDirection = Util.ProjectOntoPlane( newDirection, transform.up );
			
			newRotation.SetLookRotation ( newDirection, transform.up );
			m_model.rotation = newRotation;
		}
	}

	/// <summary>
	/// The aim eases toward the requested direction at a rate scaled by _aimSpeed, so higher aim
	/// speeds track faster. A zero direction keeps the current target. Shoot is called on every
	/// call, that is, every frame the pad is held.
	/// </summary>
	void TurnWeaponSystem( float h, float v ){
		Vector3 direction = m_playerTrans.TransformDirection(new Vector3(h, 0, v));
		
		Quaternion newRotation = m_weaponSystem.transform.rotation;
		if(direction != Vector3.zero){
			newRotation = Quaternion.LookRotation(direction, m_playerTrans.up);
		}
		m_weaponSystem.transform.rotation = Quaternion.Slerp(m_weaponSystem.transform.rotation, newRotation, Time.deltaTime * _aimSpeed);
		m_weaponSystem.Shoot();
		
	}

	/// <summary>
	/// Marks game over and saves the score, hides the player and waits 1 s. It then sets success
	/// per mode (false in tutorial, true in invasion, unchanged otherwise) before switching to the
	/// mission-complete state.
	/// </summary>
	IEnumerator StartDestruction()
    {
        core.isGameOver = true;
        PlayerData.instance.highscore = ScoreManager.instance.highScore;
        static_audiomanager.getInstance.PlayAudio("Player destruction");
		StopAllPlayerFunctions();
		yield return new WaitForSeconds(1);

        if (GameModeManager.instance._gameMode == GameModeManager.GameModes.TUTORIAL_MODE) {
            core.isSuccess = false;
        } else if (GameModeManager.instance._gameMode == GameModeManager.GameModes.INVASION_MODE)
        {
            core.isSuccess = true;
        }

        Game.instance.ChangeState(GameStateType.MISSION_COMPLETE);
	}
	
	void Destroyed(){
		// The guard means destruction runs only once per life, until ReSpawn clears isHit.
		if(isHit) return;
		
		isHit = true;
		isBoosting = false;
		boostTimer = 0;
		// Enemies on the Shootable layer within 30 units are gathered before the player's collider
		// is turned off.
		Collider[] cols  = Physics.OverlapSphere(transform.position, 30f, LayerMask.GetMask(new string[]{"Shootable"}));
		
		StopAllPlayerFunctions();
		// Clear, Stop, Play restarts the explosion from the start even if it is still playing.
		m_explode.Clear ();
		m_explode.Stop ();
		m_explode.Play ();

        static_audiomanager.getInstance.PlayAudio("Player destruction");

		// Only mortal mode spends a life; the icon at the new count is the one lost, so going from
		// 3 lives to 2 hides lifeFills[2].
		if(GameModeManager.instance.mortalMode){
			m_playerLife.currentLife--;
			lifeFills[m_playerLife.currentLife].GetComponent<Animator>().SetBool("isHidden",true);
		}
		
		// With no lives left the count is pinned at 0 and the game-over sequence starts; the
		// nearby enemies are cleared either way.
		if (m_playerLife.currentLife <= 0) {
			m_playerLife.currentLife = 0;
			StartCoroutine (StartDestruction ());
			if (cols.Length > 0) {
				EnemiesToDestroy (cols);
			}
		} else {
			if (cols.Length > 0)
				EnemiesToDestroy (cols);
			ScoreManager.instance.deathCounter ++;
			ScoreManager.instance.ResetMultiplier ();
			// Started by name, so it can also be stopped by name.
			StartCoroutine ("ReSpawn");
		}
	}
	
	/// <summary>
	/// Colliders without an active BasicEnemy are skipped; ordinary enemies die with Death(true),
	/// while bosses only lose 1000 HP and are not killed here even if that empties them.
	/// </summary>
	void EnemiesToDestroy( Collider[] colliders ){
		for (int i = 0; i < colliders.Length; i++) {
			BasicEnemy _baseEnemy = colliders[i].GetComponent<BasicEnemy>();
			if(_baseEnemy && _baseEnemy.isActive){
				if ( !_baseEnemy.isBoss )
					_baseEnemy.Death( true );
				else 
					_baseEnemy.m_currentHp -= 1000;
			}
		}
	}

	IEnumerator ReSpawn(){


		m_spawn.Play();
		yield return new WaitForSeconds(2);

        static_audiomanager.getInstance.PlayAudio("Player Spawn");

		yield return new WaitForSeconds(respawnDelay - 2);
        // If the game ended during the wait, controls stay off, but the effect still plays and
        // isHit is still cleared below.
        if (!core.isGameOver)
        {
            canMove = true;
            canShoot = true;
            m_model.gameObject.SetActive(true);
            m_sphereCollider.enabled = true;
            if (weaponModel != null) weaponModel.gameObject.SetActive(true);
            currentDurability = _durability;
        }
		float respawnTime = 0f;
		float halfdelay = respawnDelay * 0.5f;
		float blinkTime = 0.1f;
		respawnEffect.Stop();
		respawnEffect.Play();
		// Extra window after control returns during which collisions are still ignored because
		// isHit stays set.
		yield return new WaitForSeconds(halfdelay - respawnTime);

		isHit = false;
		
	}

	/// <summary>
	/// A boost needs movement enabled, no boost already running and the cooldown passed. Cooldown
	/// counts from the boost's start, so with a cooldown of 6 the next boost is possible 6 s after
	/// this one began. The iTween tween fills the boost bar from 0 to 1 over that same cooldown.
	/// </summary>
	public void Boost () {
        if(!canMove)return;

		if(!isBoosting && boostCooldownTimer < Time.time){
			m_boostTrigger.enabled = true;
			m_booster.Play();
			m_booster.enableEmission = true;
			isBoosting = true;
			boostTimer = 0;
			boostCooldownTimer = Time.time + _boostCD;
            static_audiomanager.getInstance.PlayAudio("Boost");
            iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", _boostCD, "onupdate", "OnBoostUpdate"));
            if (GameModeManager.instance._gameMode == GameModeManager.GameModes.TUTORIAL_MODE)
            {
                Invoke("OnBoostFinished", 1.5f);
            }
		}
	}

    /// <summary>
    /// Receives each tweened value from Boost and mirrors it into the boost bar, if one is
    /// assigned.
    /// </summary>
    public void OnBoostUpdate(float value)
    {
        if (boostFill != null)
        {
            boostFill.fillAmount = value;
        }
    }

    public void OnBoostFinished()
    {
        tutorialManager.OnBoostUpdate();
    }

	/// <summary>
	/// A bomb needs control, no pending hit, bombs left and the 2 s cooldown passed. Outside
	/// tutorial mode the count drops and the icon at the new count is hidden (3 → 2 hides
	/// bombFills[2]). In tutorial mode no bomb is spent and the tutorial is told once the cooldown
	/// ends.
	/// </summary>
	public void Bomb()
    {
        if (!canMove || isHit)
            return;

		if( bombs > 0 && bombCooldownTimer < Time.time){

            static_audiomanager.getInstance.PlayAudio("Bomb");
			static_audiomanager.getInstance.PlayAudio("Player destruction");

			GameObject newExplosion = PoolMan.Spawn("BombDetonator",  m_playerTrans.position, Quaternion.identity);
            newExplosion.transform.up = m_playerTrans.up;
			newExplosion.GetComponent<Explode>().Detonate();
            Game.BombSplash();
            if (GameModeManager.instance._gameMode != GameModeManager.GameModes.TUTORIAL_MODE)
            {
                bombs--;
                if (bombFills[bombs] != null)
                {
                    bombFills[bombs].GetComponent<Animator>().SetBool("isHidden", true);
                }
            }
            else
            {
                Invoke("OnBombCooldownFinished", m_bombCooldown);
            }

            bombCooldownTimer = Time.time + m_bombCooldown;
            ScoreManager.instance.bombCounter++;
		}
	}

    private void OnBombCooldownFinished()
    {
        tutorialManager.OnBombUpdate();
    }

	/// <summary>
	/// Does nothing while isHit is set, so re-enabling the object cannot revive a destroyed ship
	/// before ReSpawn finishes.
	/// </summary>
	public void ResumePlayerFunctions(){
		if(!isHit){
            canMove = true;
			canShoot = true;
			m_sphereCollider.enabled = true;
			m_model.gameObject.SetActive(true);
			if( weaponModel != null ) weaponModel.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Also sets isHit, which blocks ResumePlayerFunctions until ReSpawn clears it; it needs Start
	/// to have set weaponModel.
	/// </summary>
	public void StopAllPlayerFunctions(){
        canMove = false;
		isHit = true;
		canShoot = false;
		m_sphereCollider.enabled = false;
		m_model.gameObject.SetActive(false);
		weaponModel.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// A lighter stop that leaves the model visible, the collider on and isHit untouched, so
	/// ResumePlayerFunctions can undo it.
	/// </summary>
	public void StopAllPlayerFunctions2(){
        canMove = false;
		canShoot = false;
		if( weaponModel != null ) weaponModel.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// True only while the aim pad is held and the player can move and is not hit.
	/// </summary>
	public bool isShooting{
		get{ return m_rotationPad.isPressedrp && canMove && !isHit; }
	}
	
	public void PlayEscapeShip(){
		// Start disables the model's animator; this turns it back on to play its animation.
		pAnim.enabled = true;
	}
	
	public PlayerLife life {
		get{ return m_playerLife; }
	}
}

/// <summary>
/// Plain class, not a component; the first access to instance builds it, and the constructor loads
/// or seeds everything from PlayerPrefs.
/// </summary>
public class PlayerData {
	private bool _skipAds;
	private int _gamePlayed;
	
	private int _highscore;
	private int _rating;
	
	private int _cash;
	public int tempCash;
	private int _gem;
	
	private List<ShipData> _shiplist = new List<ShipData>();
	/// <summary>
	/// Parallel ship tables indexed by ship position; InitializeShips sizes its loop by shipIndex,
	/// so every other table needs at least that many entries.
	/// </summary>
	private int[]	shipIndex 		= new int[6] 	{0,1,2,3,4,5 };
	private string[]shipName 		= new string[6] {"Valnero", "Buster", "Gonzales", "Breaker", "Osiris", "Trinity"};
	private int[]	shipPrice 		= new int[6] 	{0, 5000, 7500, 10000, 12000, 15000};
	private bool[]	shipIsOwned 	= new bool[6] 	{true, false, false, false, false, false};
	private float[]	shipSpeed 		= new float[6] 	{30f, 10f, 55f, 25f, 40f, 45f};
	private float[]	shipAimspeed 	= new float[6] 	{5f, 2f, 7f, 10f, 7f, 9f};
	private int[]	shipDurability 	= new int[6] 	{1, 10, 1, 8, 5, 7};
	private float[]	shipAcceleration = new float[6] {0.4f, 0.1f, 0.25f, 0.9f, 0.3f, 0.7f};
	private float[]	shipBoostCD		 = new float[6] {6.0f, 8.0f, 7.0f, 2.5f, 5.0f, 4.0f};
	
	private List<WeaponData> _weaponlist = new List<WeaponData>();
	private string[]	_weaponName 	= new string[4] {"Blaster", "Sniper", "Tracer", "Mine"};
	/// <summary>
	/// Starting weapon levels: 0 takes stats from column 0 and the price from column 1, while -1
	/// takes the price from column 0 and keeps column-0 stats.
	/// </summary>
	private int[]		_weaponLevel 	= new int[4] 	{ 0 	  , -1	   , -1 	 , -1};
	
	/// <summary>
	/// Rows are weapon index and columns are levels 0 to 5: weapon 1 at level 2 gets damage 70,
	/// fire rate 0.3 and a next price of 1900 from column 3.
	/// </summary>
	private int[,]		weaponPrices 	= new int[4,6]	{{0, 500, 1050, 1750, 2350, 3000},
														 {550, 1000, 1450, 1900, 2350, 3000},
														 {750, 1250, 1750, 2250, 2750, 3250},
														 {1500, 2000, 2500, 3000, 4000, 4500}};
	private int[,]		weaponDamage 	= new int[4,6]	{{20, 20, 20, 20, 20, 40},
														{50, 60, 70, 80, 90, 100},
														{15, 20, 25, 30, 35, 40},
														{100, 120, 140, 160, 180, 200}};
	private float[,]	weaponFireRate 	= new float[4,6]{{0.2f, 0.18f, 0.16f, 0.15f, 0.14f, 0.1f},
														 {0.4f, 0.35f, 0.3f, 0.25f, 0.2f, 0.15f},
														 {0.2f, 0.18f, 0.16f, 0.14f, 0.12f, 0.1f},
														 {0.5f, 0.47f, 0.44f, 0.4f, 0.37f, 0.33f}};
	private int[,]		weaponSpecial 	= new int[4,6]	{{1, 2, 3, 4, 5, 5},
														 {1, 1, 1, 1, 1, 1},
														 {2, 2, 2, 2, 2, 2},
													     {1, 1, 1, 1, 1, 1}};
	
	private string[]	weaponDescription= new string[4] { "A standard spread shot weapon",
														   "Fires bullets that pierces through enemies",
														   "Fires Homing missiles that chases enemies",
													       "Fires bullets that chases an enemy then deal an \nExplosion damage"
														  };
	/// <summary>
	/// Cash written to PlayerPrefs only when no saved cash exists yet.
	/// </summary>
	private int inital_cash = 4500;
	
	private static PlayerData _instance = null;
	public static PlayerData instance
    {
		get{
			if(_instance == null){
				_instance = new PlayerData();
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// On first run each key is written with its default; on later runs the saved values are
	/// loaded. Ships and weapons are built before cash and highscore.
	/// </summary>
	public PlayerData(){
		if (!PlayerPrefs.HasKey("gamePlayed")){
			PlayerPrefs.SetInt("gamePlayed", 0);
		}else{
			_gamePlayed = PlayerPrefs.GetInt("gamePlayed");
		}

		if (!PlayerPrefs.HasKey("skipAds")){
			PlayerPrefs.SetInt("skipAds", 0);
		}else{
			skipAds = ( PlayerPrefs.GetInt("skipAds") == 0) ? false : true;
		}

		InitializeShips();
		InitializeWeapons();
		InitializeCash();
		InitializeHighscore();
	}
	
	public List<ShipData> shipTypes{
		get{ return _shiplist; }
		set{ _shiplist = value; }
	}
	
	public List<WeaponData> weaponType{
		get{ return _weaponlist; }
		set{ _weaponlist = value; }
	}

	/// <summary>
	/// Every read goes back to PlayerPrefs, so the backing field only holds the last value read or
	/// written.
	/// </summary>
	public bool skipAds{
		get{
			_skipAds = ( PlayerPrefs.GetInt("skipAds") == 0) ? false : true;
			return _skipAds;
		}
		set{
			_skipAds = value;
			PlayerPrefs.SetInt ("skipAds", System.Convert.ToInt32(_skipAds));
		}
	}
	
	public int gamePlayed{
		get{
			_gamePlayed = PlayerPrefs.GetInt("gamePlayed");
			return _gamePlayed;
		}
		set{
			_gamePlayed = value;
			PlayerPrefs.SetInt ("gamePlayed", _gamePlayed);
		}
	}
	
	/// <summary>
	/// Same pattern as skipAds: reads and writes go straight through to the "pcash" key.
	/// </summary>
	public int cash{
		get{
			_cash = PlayerPrefs.GetInt("pcash");
			return _cash;
		}
		set{
			_cash = value;
			PlayerPrefs.SetInt ("pcash", _cash);
		}
	}
	
	public int gem{
		get{
			_gem = PlayerPrefs.GetInt("pgem");
			return _gem;
		}
		set{
			_gem = value;
			PlayerPrefs.SetInt ("pgem", _gem);
		}
	}
	
	/// <summary>
	/// The key includes Core.worldSelected at the moment of access, so each world keeps its own
	/// score; StartDestruction writes here.
	/// </summary>
	public int highscore{
		get{
			_highscore = PlayerPrefs.GetInt(Core.worldSelected+"_highscore", 0);
			return _highscore;
		}
		set{
			_highscore = value;
			PlayerPrefs.SetInt (Core.worldSelected + "_highscore", _highscore);
		}
	}
	
	public int rating{
		get{
			_rating = PlayerPrefs.GetInt(Core.worldSelected+"_rating", 0);
			return _rating;
		}
		set{
			_rating = value;
			PlayerPrefs.SetInt (Core.worldSelected + "_rating", _rating);
		}
	}

	/// <summary>
	/// Last chosen ship index, defaulting to 0 when never saved.
	/// </summary>
	public int cacheShip{
		get{
			return PlayerPrefs.GetInt ("last_ship",0);
		}
		set{
			PlayerPrefs.SetInt ("last_ship", value);
		}
	}

	public int cacheWeapon{
		get{
			return PlayerPrefs.GetInt ("last_weapon",0);
		}
		set{
			PlayerPrefs.SetInt ("last_weapon", value);
		}
	}
	
	/// <summary>
	/// Seeds the starting cash on first run, then loads the saved amount into both _cash and
	/// tempCash.
	/// </summary>
	private void InitializeCash(){
		_cash = inital_cash;
		if(!PlayerPrefs.HasKey("pcash")){
			PlayerPrefs.SetInt("pcash", _cash);
		}
		
		_cash = PlayerPrefs.GetInt("pcash");
		tempCash = _cash;
	}
	
	/// <summary>
	/// A missing key reads as 0, and that 0 is then saved under the current world's key.
	/// </summary>
	private void InitializeHighscore(){		
		_highscore = PlayerPrefs.GetInt(Core.worldSelected+"_highscore");
		if(!PlayerPrefs.HasKey(Core.worldSelected+"_highscore")){
			PlayerPrefs.SetInt(Core.worldSelected+"_highscore", _highscore);
		}
	}
	
	/// <summary>
	/// Each entry is built from the tables at position i and appended. Its ownership is then either
	/// seeded into PlayerPrefs under name_owned or replaced by the saved flag. The copy, change and
	/// store-back keeps the list entry updated.
	/// </summary>
	private void InitializeShips(){
		ShipData[] ship = new ShipData[shipIndex.Length];
		for (int i = 0; i < ship.Length; i++) {
			
			ship[i].index = shipIndex[i];
			ship[i].name = shipName[i];
			ship[i].price = shipPrice[i];
			ship[i].isOwned = shipIsOwned[i];
			ship[i].speed = shipSpeed[i];
			ship[i].aimspeed = shipAimspeed[i];
			ship[i].acceleration = shipAcceleration[i];
			ship[i].durability = shipDurability[i];
			ship[i].boostCD = shipBoostCD[i];
			
			_shiplist.Add(ship[i]);
			
			if(!PlayerPrefs.HasKey(_shiplist[i].name+"_owned"))
				PlayerPrefs.SetInt(_shiplist[i].name+"_owned", (_shiplist[i].isOwned ? 1 : 0));
			else{
				ShipData savedShip = _shiplist[i];
				savedShip.isOwned = PlayerPrefs.GetInt(_shiplist[i].name+"_owned") == 1;
				_shiplist[i] = savedShip;
			}
		}
	}
	
	/// <summary>
	/// Builds each weapon with level-0 stats and a price one column past its starting level. If a
	/// level is saved, that level replaces the default and UpdateWeaponStats recomputes price and
	/// stats from it.
	/// </summary>
	private void InitializeWeapons(){
		WeaponData[] weapon = new WeaponData[4];
		for (int i = 0; i < weapon.Length; i++) {
			
			weapon[i].level = _weaponLevel[i];
			weapon[i].index = i;
			weapon[i].name = _weaponName[i];
			weapon[i].nextPrice = weaponPrices[i, _weaponLevel[i]+1];
			weapon[i].damage = weaponDamage[i, 0];
			weapon[i].fireRate = weaponFireRate[i, 0];
			weapon[i].special = weaponSpecial[i, 0];
			weapon[i].description = weaponDescription[i];
			
			_weaponlist.Add(weapon[i]);
			
			if(!PlayerPrefs.HasKey(_weaponlist[i].name+"_level"))
				PlayerPrefs.SetInt(_weaponlist[i].name+"_level", _weaponlist[i].level);
			else{
				WeaponData savedWeapon = _weaponlist[i];
				savedWeapon.level = PlayerPrefs.GetInt(_weaponlist[i].name+"_level");
				_weaponlist[i] = UpdateWeaponStats(savedWeapon);
			}
		}
	}
	
	/// <summary>
	/// Indexes past the end are clamped to the last ship, so 9 returns entry 5; negative indexes
	/// are not clamped.
	/// </summary>
	public ShipData getShip(int index){
		if(index >= _shiplist.Count){
			index = _shiplist.Count - 1;
		}
		
		if(_shiplist.Contains(_shiplist[index])){
			return _shiplist[index];
		}

		return _shiplist[0];
	}
	
	/// <summary>
	/// Only marks the ship owned and saves the flag; no cash is deducted here.
	/// </summary>
	public void BuyShip(int index){
		ShipData ship = _shiplist[index];
			ship.isOwned = true;
		PlayerPrefs.SetInt(_shiplist[index].name + "_owned", (ship.isOwned == true ? 1 : 0));
		_shiplist[index] = ship;
	}
	
	/// <summary>
	/// Raises the level by one, saves it, then refreshes stats. Callers must keep the level at or
	/// below 5, since UpdateWeaponStats reads the column of the new level.
	/// </summary>
	public void WeaponLevelUp(int index){
		WeaponData weapon = _weaponlist[index];
		weapon.level = weapon.level + 1;
		PlayerPrefs.SetInt(weapon.name+"_level", weapon.level);
		_weaponlist[index] = UpdateWeaponStats(weapon);
	}
	
	/// <summary>
	/// At level 5 there is no next price, so it becomes 0; below 0 only the price is refreshed.
	/// Weapon 2 at level 5 gets price 0, damage 40 and fire rate 0.1.
	/// </summary>
	public WeaponData UpdateWeaponStats(WeaponData weapon){
		if(weapon.level < 5)
			weapon.nextPrice = weaponPrices[weapon.index, weapon.level+1];
		else
			weapon.nextPrice = 0;
				
		if(weapon.level >= 0){
			weapon.damage = weaponDamage[weapon.index, weapon.level];
			weapon.fireRate = weaponFireRate[weapon.index, weapon.level];
			weapon.special = weaponSpecial[weapon.index, weapon.level];
		}
		
		return weapon;
	}
	
	/// <summary>
	/// Returns 0 for a stage that has never saved a score.
	/// </summary>
	public int getHighScore(string stage){
		if ( PlayerPrefs.HasKey(stage+"_highscore") ){
			return PlayerPrefs.GetInt(stage+"_highscore");
		}
		return 0;
	}
	
	public int GetWorldRating(string stage){
		if ( PlayerPrefs.HasKey(stage+"_rating") ){
			return PlayerPrefs.GetInt(stage+"_rating");
		}
		return 0;
	}
}

/// <summary>
/// currentLife starts at maxLife in Start, and Player.Destroyed spends it in mortal mode.
/// </summary>
public class PlayerLife : MonoBehaviour{
	//Player Life
	public int maxLife;
	public int currentLife;
	[HideInInspector] public List<UISprite> lifeFills = new List<UISprite>();
	
	void Start(){
		currentLife = maxLife;
	}
}

/// <summary>
/// When enabled, moves the assigned weapon system under this object's transform.
/// </summary>
public class PlayerShooting : MonoBehaviour{
	public WeaponSystem weaponSystem;
	public int cielingWeaponExp = 100;
	
	void OnEnable(){
		weaponSystem.transform.parent = transform;
	}

	void Update () {
	}

}

/// <summary>
/// Spawns one pooled projectile, named by PROJECTILE_NAME, at the turret's position and rotation
/// per call.
/// </summary>
public class PlayerTurret : MonoBehaviour{
	
	private const string PROJECTILE_NAME = "Blaster";
	
	public void ShootBullets(){
		PoolMan.Spawn(PROJECTILE_NAME, transform.position, transform.rotation);
	}
}
