/*
 * Lists the move directions, with NONE as the zero default; lEFT is spelled as declared.
 */
using UnityEngine;

public enum MoveType
{
	NONE = 0,
	UP,
	DOWN,
	lEFT,
	RIGHT
}
