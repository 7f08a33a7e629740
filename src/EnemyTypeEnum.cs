/*
 * Lists the three enemy kinds by their names as stated.
 */
using UnityEngine;

public enum EnemyTypeEnum
{
    Zombie,
    RangeZombie,
    HealZombie
}
