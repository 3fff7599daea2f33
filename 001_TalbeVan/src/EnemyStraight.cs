using UnityEngine;

public class EnemyStraight : BasicEnemy
{
	float speed;
	
	public override void OnEnableOverride ()
	{
		base.OnEnableOverride ();
		Invoke ("EnableRequiredComponents", 2);

		speed = 0;
	}
	
	private void Update ()
	{

		// speed ramps up toward maxSpeed by minSpeed per second.
		if(speed < maxSpeed)
			speed += minSpeed * Time.deltaTime;

		if(isActive)
			m_sphereMovement.Move(Vector3.forward * speed * Time.deltaTime);

	}
}
