/*
 * Interactable block that requires a BoxCollider; its interaction handler does nothing with the
 * sender or the data.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class HLBlockInteractable : HLBlock, HLInteractableObjectInterface
{
	
	#region HLInteractableObjectInterface implementation
	public void BeInteract (GameObject sender, object data = null)
	{
	}
	#endregion
	

}
