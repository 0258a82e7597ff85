/*
 * Names two animation styles: CandyCrash is 0 and CookieJam follows as 1.
 */
using UnityEngine;

public enum AnimationStyle
{
	CandyCrash = 0,
	CookieJam
}
