/*
 * Shared death entry point that PlayerMovement.Attack calls on every enemy it hits. The object's
 * name and GlobalInfo.atFinalScene decide whether FirstDocileEnemyScript, EntityScript or
 * AttackEnemyScript handles the death.
 */
using UnityEngine;

public class EnemyScript : MonoBehaviour
{
    public void Die()
    {
        Debug.Log("Die");
        if (this.name == "FirstDocileEnemy")
        {
            this.GetComponent<FirstDocileEnemyScript>().SwitchOff();
        }
        else
        {
            if (GlobalInfo.atFinalScene)
            {
                this.GetComponent<EntityScript>().Die();
            }
            else
            {
                this.GetComponent<AttackEnemyScript>().Die();
            }
        }
    }
}
