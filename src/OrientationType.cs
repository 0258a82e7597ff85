/*
 * Lists the four directions, with NONE as the zero default; RemoveControlle.CheckStalemate stores
 * them as the swap direction for each cell.
 */
using UnityEngine;

public enum OrientationType
{
	NONE = 0,
	UP,
	DOWN,
	LEFT,
	RIGHT
}
