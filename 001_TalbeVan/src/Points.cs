/*
 * Cash pickup that accelerates toward the player once within 20 units and, on contact, pays a
 * random amount into the temporary cash, spawns a pooled particle and despawns itself.
 */
using UnityEngine;

public class Points : BasicPickup
{
	const string SCORE_TEXTMESH = "ScoreTextMesh";

    public float minSpeed;
    public float maxSpeed = 100f;
    int value;
    private Vector2 desiredDirection;

	private TutorialManager _tutorialManager = null;
	protected TutorialManager tutorialManager{
		get{
			if(_tutorialManager != null)
				return _tutorialManager;
			else{
				_tutorialManager = MonoSingleton<TutorialManager>.instance;
				return _tutorialManager;
			}
		}
	}

	void OnEnable(){
		speed = minSpeed;
		model.gameObject.SetActive(true);
		canMove = true;
		m_sphereMovement.AdjustToSphere();
		// Integer Random.Range excludes its upper bound, so the value is 5 to 9.
		value = Random.Range(5,10);
	}

	void Update(){
        if (!canMove || Player.instance.isHit || !model.gameObject.activeSelf) return;

		if((Player.instance.transform.position - transform.position).magnitude < 20){
			// Speed closes a fraction of the gap to maxSpeed each frame: with minSpeed 0, maxSpeed
			// 100 and a 1/60 s frame, it rises by 5.
			speed += (maxSpeed - speed) * Time.deltaTime * 3;
			Vector3 dir = transform.TransformDirection(new Vector3(0,0,-1));
			transform.position -= dir * speed * Time.deltaTime;
			Quaternion rot = Quaternion.LookRotation(Player.instance.transform.position - transform.position,transform.up);
			// Slerp clamps its factor to 1, so at 60 fps (1/60 × 270 = 4.5) the pickup turns to
			// face the player at once.
			transform.rotation  = Quaternion.Slerp(transform.rotation,rot,Time.deltaTime * 270);
		}
	}

	void OnTriggerEnter(Collider col){
		if(col.tag == "Player"){
			// A hidden model marks a pickup already taken, so a second trigger does not pay twice.
			if(model.gameObject.activeSelf){
				
				static_audiomanager.getInstance.PlayAudio("Pickup item");
				
				PlayerData.instance.tempCash += value;
				ScoreManager.instance.UpdateCashLabel(value);
                canMove = false;
				model.gameObject.SetActive(false);

				ParticleSystem newPart = PoolMan.Spawn<ParticleSystem>("PointParticle",transform.position,default(Quaternion));
				newPart.transform.LookAt(transform.position + transform.up*2);
				newPart.Stop();
				newPart.Play();
				PoolMan.DespawnAfterDelay(newPart.gameObject,1);
				PoolMan.Despawn(gameObject);
			}
		}
	}
}
