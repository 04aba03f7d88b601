/*
 * Lists the four kinds of enemy, from basic minion to final boss.
 */
using UnityEngine;

public enum EnnemyType
{
    MinionBasis,
    MinionMasked,
    MinionMaster,
    FinalBoss
};
