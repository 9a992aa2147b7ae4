/*
 * Searchable object that requires an interactable component and a BoxCollider; its interaction
 * handler reads the sender's character type and returns early for anything but the little girl or
 * her shadow.
 */
using UnityEngine;

[RequireComponent(typeof(HLInteractableObject))]
[RequireComponent(typeof(BoxCollider))]
public class HLBlockSearchable : MonoBehaviour, HLInteractableObjectInterface
{
    #region HLInteractableObjectInterface implementation
    public void BeInteract(GameObject sender, object data = null)
    {
        HLMainCharacter.HLCharType type = sender.GetComponent<HLMainCharacter>().Type;
        if (type != HLMainCharacter.HLCharType.LittleGirl && type != HLMainCharacter.HLCharType.LittleGirlShadow)
        {
            return;
        }
    }
    #endregion
}
