/*
 * Seven-member enum whose first member, None, is 0.
 */
using System;

public enum dDataType
{
	None,
	dDataGameObj,
	dDataGameBarrier,
	dDataGameTop,
	dDataGameSub,
	dDataGameTransfer,
	dDataIce
}
