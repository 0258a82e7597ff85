/*
 * Level kinds for LevelManager.levelTpye; file types 2 and 3 map to TIGER and WOLF.
 */
using UnityEngine;

public enum LevelsType
{
	COMMON = 1,
	TIGER = 2,
	WOLF = 3
}
