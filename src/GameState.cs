/*
 * Game-state enum; it defines only Playering, with value 0.
 */
using UnityEngine;

public enum GameState
{
	Playering = 0
}
