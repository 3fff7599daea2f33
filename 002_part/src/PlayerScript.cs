/*
 * Controls the player body from the static input in Core and, in Awake, registers itself as
 * Core.PlayerObj, which the camera and enemies follow. Each FixedUpdate moves and turns the body,
 * pulls it toward its own down and then tilts it toward the ground normal. The child
 * PlayerGeometrie is turned separately toward the aim or movement direction. Firing runs while
 * Core.LookPadCount is above zero.
 */
using UnityEngine;

public class PlayerScript : MonoBehaviour
{
  //Variables du joueur. Script à mettre sur l'objet
  public Transform PlayerGeometrie;

  //Aligning On Slopity or Slippy Surfaces
  public float RayDistance = 1;
  public LayerMask groundLayers;
  private Vector3 desiredUp;
  public int dampingCorrect = 5;
  public float gravity = 30.0f;

  //Deplacement
  public float Speed = 8.0f;

  //Animations Variables
  private string IdleAnimName;
  private string ShootAnimName;
  private string WalkAnimName;

  //Tire
  public Transform bulletPrefab; // prefab de l'obus
  public Transform ShootAxe; // axe du canon
  private float nextFireTime; // prochain tir
  public float fireRate = 0.5f; // vitesse de tir
  public float bulletSpeed = 20; // vitesse de déplacement de l'obus

  public void Awake ()
  {
  // le player est actif, il prend le focus camera et le control
  Core.PlayerObj = gameObject;
  // Layer 9 is one of the layers Core.Awake sets to ignore collisions with layer 8.
  gameObject.layer = 9;
  }

  public void FixedUpdate () {
  Move();
  GravityModifier();
  }

  public void GravityModifier()
  {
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
   Vector3 forward = Vector3.zero;
   // Without aim input, y drives forward or back and x turns the body; while aiming, the body
   // keeps its heading and x strafes.
   if (Core.inputPosition.magnitude > 0)
   {
    if (Core.LookPadCount == 0)
    {
     forward = transform.TransformDirection(new Vector3(0, 0, Core.inputPosition.y));
     // Turning is mirrored when moving backwards so steering works like reversing; a full x input
     // turns 2 degrees per call.
     if (Core.inputPosition.y >= 0)
      transform.Rotate(0, Core.inputPosition.x * 100 * 0.02f, 0);
     else
      transform.Rotate(0, -Core.inputPosition.x * 100 * 0.02f, 0);
     
    }
    else
     forward = transform.TransformDirection(new Vector3(Core.inputPosition.x, 0, Core.inputPosition.y));
    
     transform.position = transform.position + forward * Speed * Time.deltaTime;
   }
   
   rigidbody.AddForce (transform.up * -gravity * rigidbody.mass);
   
   // Joystick de visée
    if (Core.inputRotation.magnitude > 0)
    {
     Vector3 look = transform.TransformDirection(new Vector3(Core.inputRotation.x, 0, Core.inputRotation.y));
     PlayerGeometrie.rotation = Quaternion.LookRotation(look, PlayerGeometrie.up);
     // Keeping only the local yaw stops the model from pitching or rolling relative to the body.
     PlayerGeometrie.transform.localEulerAngles = new Vector3(0,PlayerGeometrie.transform.localEulerAngles.y,0);
    }
    else if (Core.inputPosition.magnitude > 0)
    {
     // Pure turning with no y input leaves forward at zero, so the body's own forward is used to
     // keep LookRotation valid.
     PlayerGeometrie.rotation = Quaternion.LookRotation(forward != Vector3.zero ? forward : transform.forward, PlayerGeometrie.up);
     PlayerGeometrie.transform.localEulerAngles = new Vector3(0,PlayerGeometrie.transform.localEulerAngles.y,0);
    }
   
    // Animations du joueur
    if (PlayerGeometrie.animation)
    {
     if (Core.inputPosition.magnitude > 0)
      PlayerGeometrie.animation.CrossFade(WalkAnimName);
     else
      if (Core.LookPadCount == 0)
       PlayerGeometrie.animation.CrossFade(IdleAnimName);
      else
       PlayerGeometrie.animation.Play(ShootAnimName);
    }

  // Tire
   if (Core.LookPadCount > 0)
    IfShoot();
  }

  public void IfShoot() {
   
   // gestion simple du temps entre 2 tirs
    if (Time.time > nextFireTime + fireRate) {
    
    Transform bullet = Instantiate(bulletPrefab, ShootAxe.position, PlayerGeometrie.transform.rotation) as Transform;
    
    // The bullet flies along the model's facing at bulletSpeed units per second.
    bullet.rigidbody.velocity = PlayerGeometrie.TransformDirection(Vector3.forward * bulletSpeed);
    
    nextFireTime = Time.time;
    }
  }
}
