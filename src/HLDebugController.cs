/*
 * Holds one flag; while it is set, the day-night clock stops advancing.
 */
using UnityEngine;

public class HLDebugController : HLSingleton<HLDebugController>
{
	public bool _DebugEnabled;
}
