/*
 * Detonate shakes the camera and starts a coroutine that grows a blast radius i from 1 by 2 per
 * fixed update, up to 1.6 times the world's x scale. On each step the ring moves to where the
 * blast circle meets the world circle, then grows and fades. Every step also kills active non-boss
 * enemies on the Shootable layer inside the sphere, while a boss loses 500 HP once per blast.
 */
using UnityEngine;
using System.Collections;

public class Explode : MonoBehaviour 
{
	public Transform ring;
	public ParticleSystem cParticle;

	private bool bossHit = false;
	private Transform cTransform;
	private Material ringMaterial;
	private float radius;
	
	void Awake()
	{
		cTransform = transform;
		// Reading .material gives this renderer its own material instance, so fading the ring's
		// tint leaves other objects that share the material unchanged.
		ringMaterial = ring.renderer.material;
	}
	
	void Update () 
	{
	    
	}
	
	void EnemiesToDestroy(Collider[] colliders)
	{
		for (int i=0;i< colliders.Length;i++)
		{
			BasicEnemy bEnemy = colliders[i].GetComponent<BasicEnemy>();
			if (bEnemy && bEnemy.isActive)
			{
				if (!bEnemy.isBoss)
				{
					bEnemy.Death(true);
				}
				else if (!bossHit)
				{
					// bossHit is reset when each blast starts, so a boss takes the 500 damage only
					// once per blast even though the sphere finds it again on every step.
					bossHit = true;
					bEnemy.m_currentHp -= 500;
					if (bEnemy.m_currentHp <= 0)
						bEnemy.Death(false);
				}
			}
		}
	}

	public void Detonate()
	{
		Camera.main.GetComponent<CameraShake>().Shake(0.4f);
		StartCoroutine("DetonateCoroutine");
	}

	IEnumerator DetonateCoroutine()
	{
		float worldRadius = GameModeManager.instance.transform.localScale.x;
		// For example, with a world scale of 10 the limit is 16, so i takes the values 1, 3, …,
		// 15: eight steps of one fixed update each.
		float explosionRadius = 1.6f * worldRadius;
		cParticle.Play();
		float speed = 2f;

		bossHit = false;

		float i = 1f;
		while (i < explosionRadius)
		{
			Vector3 hitA = Vector3.zero;
			Vector3 hitB = Vector3.zero;
			// radius still holds the previous step's i, which UpdateRadius set, so the ring
			// placement lags the damage sphere by one step.
			CCIntersection (cTransform.position, Vector3.zero, radius, worldRadius, cTransform.right, out hitA, out hitB);

			Debug.DrawLine(Vector3.zero, hitA, Color.red);
			Debug.DrawLine(Vector3.zero, hitB, Color.green);

			Vector3 projectedPoint = (hitA + hitB) * 0.5f;

			// When the circles don't meet, the square root of a negative number gives NaN, and the
			// ring then keeps its last position.
			if (!float.IsNaN(projectedPoint.x)
				&& !float.IsNaN(projectedPoint.y)
				&& !float.IsNaN(projectedPoint.z))
			{
				ring.position = projectedPoint;
			}

			float ringRadius = i*1.9f;
			ring.localScale = new Vector3(ringRadius, ringRadius, ringRadius);

			// Alpha reaches 0 at 95% of the limit: with a limit of 16, p is 1 at i = 15.2.
			float p = i / (explosionRadius * 0.95f);
			Color col = ringMaterial.GetColor("_TintColor");
			col.a = Mathf.Lerp(1f, 0f, p);
			ringMaterial.SetColor("_TintColor", col);
			
			Collider[] colliders = Physics.OverlapSphere(cTransform.position, i, LayerMask.GetMask("Shootable"));
			//check all enemies
			if(colliders != null)
			{
				EnemiesToDestroy(colliders);
			}

			yield return UpdateRadius(i);

			i += speed;
		}
	}

	YieldInstruction UpdateRadius(float i)
	{
		radius = i;
		return new WaitForFixedUpdate();
	}

	/// <summary>
	/// Intersects a circle of radius ra around a with a circle of radius rb around b. x is the
	/// distance from a toward b to the chord through both points, y is half that chord, and the two
	/// points sit on either side of the chord's midpoint along dn × normal.
	/// </summary>
	void CCIntersection(Vector3 a, Vector3 b, float ra, float rb, Vector3 normal, out Vector3 i1, out Vector3 i2)
	{
		float x, y;

		float d = ra * ra - rb * rb;
		float d2 = Vector3.Distance (a, b);
		Vector3 dn = (b - a).normalized;

		Vector3 r = Vector3.Cross (dn, normal);

		x = (d + d2 * d2) / (2 * d2);
		y = Mathf.Sqrt (ra * ra - x * x);

		i1 = a + x * dn + y * r;
		i2 = a + x * dn - y * r;
	}

	void OnDrawGizmosSelected()
	{
		Gizmos.DrawWireSphere(cTransform.position, radius);
	}
}
