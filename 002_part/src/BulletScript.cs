using UnityEngine;

/// <summary>
/// Bullet: hands its hit to the ApplyDamage of what it strikes, then is removed.
/// </summary>
public class BulletScript : MonoBehaviour
{
  public void OnCollisionEnter (Collision collision) {
  collision.gameObject.SendMessage("ApplyDamage", SendMessageOptions.DontRequireReceiver);
  Destroy(gameObject);
  }
}
