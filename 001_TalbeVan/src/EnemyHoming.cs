/*
 * Enemy that steers toward the player and speeds up, but veers and slows while another enemy is
 * within 10 units ahead. Its hp and speeds scale with the shared multipliers on each enable, and
 * collision starts two seconds after spawning.
 */
using UnityEngine;

public class EnemyHoming : BasicEnemy
{
    private float _smoothTurn;
    private float _randTurn;
    private RaycastHit _hit;
    private Quaternion targetrot;

    public override void OnEnableOverride()
    {
        maxHp = (int)(m_baseHp * ENEMY_HP_multiplier);
        maxSpeed = m_baseMaxSpeed * ENEMY_SPEED_multiplier;
        minSpeed = m_baseMinSpeed * ENEMY_SPEED_multiplier;

        // The int overload is used, so the turn rate is 1 or 2.
        _smoothTurn = Random.Range(1, 3);
        _randTurn = Random.Range(-_smoothTurn, _smoothTurn);
        base.OnEnableOverride();
        Invoke("EnableRequiredComponents", 2);
    }

    private void FixedUpdate()
    {
        if (!isActive)
        {
            return;
        }

        if (Physics.Raycast(transform.position, transform.forward, out _hit, 10) && _hit.collider.gameObject.tag == "Enemy")
        {
            // Turns by a fixed yaw of up to ±10 degrees each step while blocked.
            transform.Rotate(0, (_randTurn * 5), 0);
            minSpeed /= 1.01f;
        }
        else
        {
            if (!player.isHit)
            {
                targetrot = Quaternion.LookRotation(player.transform.position - transform.position, transform.up);
            }
            else
            {
                targetrot = Quaternion.identity;
            }
            // The check comes before the multiply, so speed can overshoot: with maxSpeed 10, a
            // minSpeed of 9.5 becomes 10.45 and then stops growing.
            if (minSpeed <= maxSpeed)
            {
                minSpeed *= 1.1f;
            }
        }

        transform.rotation = Quaternion.Slerp(transform.rotation, targetrot, Time.deltaTime * _smoothTurn);

        m_sphereMovement.Move(Vector3.forward * minSpeed * Time.deltaTime);
    }
}
