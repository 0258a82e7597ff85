/*
 * Enumerates candy states, numbered from zero with NONE as the default.
 */
using UnityEngine;

public enum CandyState
{
	NONE = 0,
	NORMAL,
	MOVE,
	MOVING,
	WAIT,
	WAITREMOVE,
	REMOVING,
	REMOVE,
	REMOVEEND
}
