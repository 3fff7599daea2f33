/*
 * Holds game-wide state as a single instance: the game-over and wave flags, the chosen world, the
 * active weapon and ship, and the two pad controllers. It also runs a full-screen black fade
 * through an iTween value tween. It clears every tagged enemy and pickup from the scene and
 * switches the ScoreManager on the same object on and off.
 */
using UnityEngine;
using UnityEngine.UI;

public class Core : MonoBehaviour
{
	public bool isGameOver = false;
	public bool isNextWave = false;
	public CameraTouchPan ctCamera;
	public GameObject screen;
	public Image fadeScreen;
	public bool isSuccess;
	public TouchInput touchInput;
	
	public static Core instance;
	private ScoreManager m_scoreManager;
	
	public static string worldSelected = "HAZOR";

	private void Awake ()
	{
		if (instance != null)
			Destroy (this.gameObject);
		else
			instance = this;
	}

	private void OnApplicationQuit ()
	{
		// Clearing the static reference lets the next Awake register itself instead of finding an
		// instance.
		instance = null;
	}

	public void EnableInternalComponents ()
	{
		scoreManager.enabled = true;
	}
	
	public void DisableInternalComponents ()
	{
		scoreManager.enabled = false;
	}
		
	public void EndGame ()
	{
		isGameOver = true;
	}
	
	public void StartBlackFade (float initVal, float finalVal, float duration = 2)
	{
		fadeScreen.gameObject.SetActive (true);
		// iTween calls tweenFadeOnUpdateCallback by name with values running from initVal to
		// finalVal. A call with 0, 1 and 2 darkens the screen to opaque black over two seconds.
		iTween.ValueTo (gameObject, iTween.Hash ("from", initVal, "to", finalVal, "time", duration, "onupdate", "tweenFadeOnUpdateCallback"));
	}
	
	
	private void tweenFadeOnUpdateCallback (float val)
	{
		//If you do not set the color alpha, it will default to 0 and simply toggle the fading screen from showing
		fadeScreen.color = new Color (0, 0, 0, val);
	}
	
	public void DestroyRemainingEnemies ()
	{
		// Every object tagged Enemy must carry a BasicEnemy, or the Death call fails on null.
		GameObject[] enemies = GameObject.FindGameObjectsWithTag ("Enemy");
		for (int i = 0; i < enemies.Length; i++)
		{
			BasicEnemy bEnemy = enemies[i].GetComponent<BasicEnemy>();
			
			bEnemy.Death (false);
			// Enemies start an EnableRequiredComponents invoke 2 s after enabling. Cancelling it
			// keeps an enemy killed inside that delay from switching its components back on.
			bEnemy.CancelInvoke ("EnableRequiredComponents");


		}
		
		GameObject[] pickups = GameObject.FindGameObjectsWithTag ("Pickup");
		
		for (int i = 0; i < pickups.Length; i++)
		{
			// Pickups are only deactivated here, not returned to the pool.
			pickups[i].SetActive (false);
		}
	}
	
	/// <summary>
	/// Both pads must be assigned before ShowControllers or ResetControllers is called.
	/// </summary>
	public MovementPad2 movementPad2 { get; set;}
	public RotationPad2 rotationPad2 { get; set;}
	
	public void ShowControllers(bool flag)
	{
		touchInput.enabled = flag;
		movementPad2.SetActive (flag);
		rotationPad2.SetActive (flag);
	}
	
	public void ResetControllers()
	{
		movementPad2.Reset ();
		rotationPad2.Reset ();
	}
	
	public int activeWeapon = 0;
	public int activeShip = 0;

	public ScoreManager scoreManager
	{
	    get 
        { 
            // The ScoreManager lookup runs once and is then cached.
            if(m_scoreManager == null)
                m_scoreManager = GetComponent<ScoreManager>();
            return m_scoreManager; 
        }
	}
}
