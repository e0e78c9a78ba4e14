/*
 * Numbers six effect colors with fixed values starting at zero.
 */
using UnityEngine;

public enum EffectColors
{
	green=0,blue=1,red=2,gold=3,silver=4,brocade=5
}
