/*
 * A mob that chases the player while they are within detection range and hurts them within attack
 * range at most once per attack delay; otherwise it wanders.
 */
using UnityEngine;

public class HostileMob : Mob
{
    [Header("Hostile info")]
    [SerializeField] float detectionRange = 35;
    [SerializeField] float attackRange = 1.45f;
    [SerializeField] float attackDamage = 0.1f;
    [SerializeField] float attackDelay = 0.9f;
    private void Awake()
    {
        // Puts Behave into the inherited behave field, so whatever invokes behave runs this logic.
        this.behave = Behave;
    }

    private void Behave(Vector3 gravityUp, Vector3 localUp)
    {
        if (player == null) Wander();
        if (player != null) // Player is alive - poor but easily understood logic
        {
            float distance = Vector3.Distance(player.transform.position, transform.position);
            if (distance < detectionRange) // Close enough to target
            {
                Target(player, gravityUp, localUp);
                // The delay test is strict: with the 0.9 s default, a hit at 10.0 s allows the
                // next only after 10.9 s.
                if (distance < attackRange && Time.time - lastAttackTime > attackDelay) // Close enough to attack
                {
                    lastAttackTime = Time.time;
                    PlayerInfo.HurtPlayer(attackDamage);
                }
            } else
            {
                Wander();
            }
        } else
        {
            Wander();
        }
    }
}
