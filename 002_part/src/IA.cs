/*
 * Drives an enemy that aligns itself to the ground each Update and then chases the object stored
 * in Core.PlayerObj. It sees the player only through a ray cast within DetectDistance and
 * remembers the last point where that ray hit the player. It walks toward that point until within
 * ShootDistance and cross-fades walk, shoot or idle animations along the way. It destroys itself
 * once live drops to zero or the player is farther away than distanceAutodestruct; each
 * ApplyDamage call takes 10 life.
 */
using UnityEngine;

public class IA : MonoBehaviour
{
  public float DetectDistance = 15.0f;
  public float ShootDistance = 0.2f;
  public float SpeedRotation = 15.0f;
  public float SpeedMove = 3.5f;
  private Vector3 LastPlayerPosition;
  public LayerMask Layer;
  public int live = 100;
  public float distanceAutodestruct = 20;

  public GameObject AIAnimObj;

  //Aligning On Slopity or Slippy Surfaces
  private Vector3 desiredUp;
  public int dampingCorrect = 5;
  public float RayDistance = 1;
  public LayerMask groundLayers;
  public float gravity = 30.0f;

  //Animations Variables
  private string IdleAnimName;
  private string ShootAnimName;
  private string WalkAnimName;

  public void Update () {
    GravityModifier();
    Move();
  }

  public void GravityModifier()
  {
    // Blends up toward the ground normal: desiredUp is averaged with the current up, then only
    // adjustSpeed of it is added (0.02 s times 5 gives 0.1), so tilting is gradual; with no ground
    // below, the previous desiredUp is reused.
    var adjustSpeed = Mathf.Clamp01(Time.deltaTime * dampingCorrect);
    RaycastHit hit;
    if (Physics.Raycast (transform.position + new Vector3(0,0.5f,0), -transform.up, out hit, RayDistance, groundLayers.value))
     desiredUp = hit.normal;
    desiredUp = (transform.up + desiredUp).normalized;
    Vector3 newUp = (transform.up + (desiredUp * adjustSpeed)).normalized;
    float angleChange = Vector3.Angle(transform.up, newUp);
    Vector3 axis = Vector3.Cross (transform.up, newUp).normalized;
    Quaternion q = Quaternion.AngleAxis (angleChange, axis);
    transform.rotation = q * transform.rotation;
  }

  public void Move () {

  if (Core.PlayerObj)
  {
   // Destroy takes effect at the end of the frame, so the rest of this Move still runs.
   if (live <= 0)
    Destroy(gameObject);
   
   Vector3 distVector = Core.PlayerObj.transform.position - transform.position;
   
   if (distVector.magnitude < DetectDistance) { // distance less than vision
      
       RaycastHit hit; 
       
      // If anything on Layer blocks the line to the player, Move returns early and skips movement
      // and the distance check for this frame.
      if (Physics.Raycast (transform.position,distVector,out hit,Mathf.Infinity,Layer.value))
       {
       Debug.DrawLine (transform.position, hit.point);
         if (hit.collider.tag == "Player")
             LastPlayerPosition = hit.point;
         else
          return;
       }
   }
   
   // If player detected, action

   if (LastPlayerPosition != Vector3.zero) {

           // LastPlayerPosition stays zero until the player is first seen and keeps the last
           // sighting afterwards, so the enemy keeps heading there after losing sight.
           if ((LastPlayerPosition - transform.position).magnitude > ShootDistance)
           {
            Vector3 backward = transform.TransformDirection(Vector3.back);
            // Subtracting the backward vector moves the enemy forward at SpeedMove units per
            // second.
            transform.position -= backward * SpeedMove * Time.deltaTime;
            Quaternion targetRotation = Quaternion.LookRotation(LastPlayerPosition - transform.position,transform.up);
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * SpeedRotation);
            // Scaling by mass makes the pull an acceleration of gravity along the enemy's own
            // down, which matches its ground alignment.
            rigidbody.AddForce (transform.up * -gravity * rigidbody.mass);
            
            // animation of IA
              if (AIAnimObj.animation)
                  AIAnimObj.animation.CrossFade(WalkAnimName);
          }
          else
          {
           if (AIAnimObj.animation)
               AIAnimObj.animation.CrossFade(ShootAnimName);
          }
   }
   else
   {
          if (AIAnimObj.animation)
             AIAnimObj.animation.CrossFade(IdleAnimName);
   }
   
   if (distVector.magnitude > distanceAutodestruct)
    AutoDestruct();
  }

  else if (AIAnimObj.animation)
         AIAnimObj.animation.CrossFade(IdleAnimName);
    
  }

  public void ApplyDamage() {
  // Starting from 100, ten calls bring live to 0, and the next Move destroys the enemy.
  live -= 10;
  }

  public void AutoDestruct() {
  DestroyImmediate(gameObject);
  }
}
