/*
 * Two candy styles, with Hard as zero and Soft as one.
 */
using UnityEngine;

public enum CandyStyle
{
	Hard = 0,
	Soft
}
