/*
 * Contract for objects that respond when a sender interacts, with optional data.
 */
using UnityEngine;

public interface HLInteractableObjectInterface
{
    void BeInteract(GameObject sender, object data = null);
}
