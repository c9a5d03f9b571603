/*
 * Activates every listed enemy and calls StartEnemy on each so they begin moving.
 */
using System.Collections.Generic;
using UnityEngine;


public class EnemyEncounter : MonoBehaviour
{
    public List<EnemyController> ListOfEnemy;

    public void SpawnEnemy()
    {
        for (int i = 0; i < ListOfEnemy.Count; i++)
        {
            ListOfEnemy[i].gameObject.SetActive(true);          
            ListOfEnemy[i].StartEnemy();
        }
    }

}
