/*
 * Chest map block; it adds no behaviour to the base block.
 */
using UnityEngine;

public class HLBlockChest : HLBlock 
{
	
}
