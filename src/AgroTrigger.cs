/*
 * Enables an enemy when the player stays inside this object's 2D trigger, and disables it when the
 * player leaves. While the player is inside and the enemy is not yet agroed, each physics step can
 * first test line of sight. It then starts the linked EnemyAI movement and EnemyShooting toward
 * the player's transform and raises OnPlayerAgroEnter. Leaving reverses both and raises
 * OnPlayerAgroExit.
 */
using System;
using UnityEngine;

public class AgroTrigger : MonoBehaviour
{
    [SerializeField] private EnemyAI enemyAI;
    [SerializeField] private EnemyShooting enemyShooting;

    [SerializeField] bool requireLineOfSight;

    [Serializable]
    public struct AgroEvents
    {
        public UnityEngine.Events.UnityEvent OnPlayerAgroEnter;
        public UnityEngine.Events.UnityEvent OnPlayerAgroExit;
    }

    public AgroEvents events;

    /// <summary>
    /// Only AgroEnemy sets this and only exit clears it. It stops OnTriggerStay2D from re-enabling
    /// the enemy every physics step, and makes exit do nothing when agro never began.
    /// </summary>
    bool enemyAgroed = false;


    private void OnTriggerStay2D(Collider2D otherCollider) {
        if (otherCollider.tag == "Player" && !enemyAgroed)
        {
            GameObject playerObj = otherCollider.gameObject;
            

            if (requireLineOfSight)
            {
                Vector2 targetDir = playerObj.transform.position - transform.position;

                // No layer mask or length limit: past triggers and this enemy's own colliders, the
                // first collider in that direction on any layer must be the player for sight to count.
                RaycastHit2D hitInfo = System.Array.Find(Physics2D.RaycastAll(transform.position, targetDir), hit => !hit.collider.isTrigger && !hit.transform.IsChildOf(enemyAI.transform));

                if (hitInfo && hitInfo.transform.tag == "Player")
                {
                    AgroEnemy(playerObj);
                }
            }

            else
            {
                AgroEnemy(playerObj);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collider) {
        if (collider.tag == "Player" && enemyAgroed)
        {
            enemyAI.DisableEnemyMovement();
            enemyShooting.DisableEnemyShooting();
            events.OnPlayerAgroExit.Invoke();
            enemyAgroed = false;
        }
    }

    private void AgroEnemy(GameObject playerObj)
    {
        enemyAI.EnableEnemyMovement(playerObj.transform);
        enemyShooting.EnableEnemyShooting(playerObj.transform);
        events.OnPlayerAgroEnter.Invoke();
        enemyAgroed = true;
    }
}
