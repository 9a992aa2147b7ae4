using UnityEngine;

// a visible trap can be seen by player and triggered by player
public class HLVisibleTrap : HLTrap
{

    public float _ActiveProbability;

}
