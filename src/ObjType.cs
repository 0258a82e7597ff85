/*
 * Lists the kinds of board objects, with NONE as the zero default.
 */
using UnityEngine;

public enum ObjType
{
	NONE = 0,
	CANDY,
	ICE,
	BARRIER,
	TOP
}
