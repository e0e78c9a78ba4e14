/*
 * Maps effect names onto seven numeric kinds; the alternate names alias floor or stayfloor.
 */
using UnityEngine;

public enum Set_EffectType
{
	stayfloor=0,floor =1,high60 = 2, high100 = 3 , high210 = 4,flameprojector=5,flameprojectorHeight=6,
	shell = floor, pipe = floor, standard = floor, cone = floor,
	None = stayfloor, none = stayfloor, UNKNOWN = stayfloor, COMMON = stayfloor, tap = stayfloor, off = stayfloor,
}
