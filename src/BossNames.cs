/*
 * Names the bosses as an enum whose members take integer values from zero.
 */
using UnityEngine;

public enum BossNames
{
    GreatMaligtopus,
    GreatMaligmic,
    Maligdrum,
    AzureScarMenace,
    CorruptedWarrior,
    CorruptedArcher,
    CroakingPeak,
    CorruptedCleric,
    CumulusCaprinus,
    Maleagle
}
