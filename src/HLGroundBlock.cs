/*
 * Ground map block exposing energy spawn odds and a first-aid count as public values.
 */
using UnityEngine;

public class HLGroundBlock : HLBlock 
{
	public float _EnegySpawnOdds;
    public int _FirstAidCount;
}
