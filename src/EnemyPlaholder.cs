/*
 * Tags a scene object with an EnemyType value.
 */
using UnityEngine;
using BattleGroupModel;

public class EnemyPlaholder : MonoBehaviour 
{
    public EnemyType EnemyType;
}
