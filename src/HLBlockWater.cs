/*
 * Punishes the little girl for walking into water: on trigger entry, unless the game is over or
 * she is flying, she takes 2 damage and is moved onto the nearest ground block around her.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HLBlockWater : MonoBehaviour {

    HLMainCharacter player;
    BoxCollider box;
    void Awake()
    {
        box = this.GetComponent<BoxCollider>();
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag != "Player" || HLSingleton<HLGameController>.Instance.IsGameOver)
        {
            return;
        }
        // The player is taken from the game controller, not from the entering collider.
        player = HLSingleton<HLGameController>.Instance.MainCharacter.GetComponent<HLMainCharacter>();

        if (player.Type != HLMainCharacter.HLCharType.LittleGirl || player.stat == HLMainCharacter.HLMainCharStatus.Flying)
        {
            return;
        }//玩家受到掉水里伤害
        player.Hurt(2);
        //将玩家传回空地
        playerPos = player.transform.position;
        List<HLBlock> mapGroundBlocks = HLSingleton<HLMapController>.Instance.GetBlocksInRange(player.transform.position, HLMapGenerator.HLMapElementType.Ground, 1);
        // Comparer reads playerPos, set just above, and sorts by squared distance ascending, so
        // index 0 is the nearest ground block.
        mapGroundBlocks.Sort(Comparer);
        player.transform.position = mapGroundBlocks[0].transform.position;
    }

    private Vector3 playerPos;  
    private int Comparer(HLBlock l, HLBlock r) 
    { 
        Vector3 a = l.transform.position - playerPos; 
        Vector3 b = r.transform.position - playerPos;  
        if (a.sqrMagnitude > b.sqrMagnitude) 
        { 
            return 1; 
        }  
        if (a.sqrMagnitude < b.sqrMagnitude) 
        { 
            return -1; 
        }  
        return 0; 
    }

}
