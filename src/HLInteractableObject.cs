using UnityEngine;

/// <summary>
/// Marks an object that a main character can interact with. It registers with the
/// HLInteractableObjectController under a random ID, and an interaction is handed on to every
/// HLInteractableObjectInterface on the same object (HLBlockSearchable, HLBlockInteractable,
/// HLDrill, HLCharLittleGirl).
/// </summary>
public class HLInteractableObject : MonoBehaviour
{
    /// <summary>
    /// One interaction: who sent it, the receiver's ID in the controller, and the receiving
    /// HLInteractableObject itself, which the replay hands to the shadow's StartInteract.
    /// </summary>
    public class HLInteractableObjectData
    {
        public GameObject Sender;
        public int ReceiverID;
        public object AdditionalData;
    }

    /// <summary>
    /// -1 until the controller accepts the registration; CleanMap clears every registration along
    /// with the map's objects.
    /// </summary>
    private int ID = -1;

    void Start()
    {
        // Registered in Start rather than Awake, so the controller's dictionary already exists
        // whatever order the scene's objects wake up in.
        if (HLSingleton<HLInteractableObjectController>.Instance)
        {
            ID = HLSingleton<HLInteractableObjectController>.Instance.Regist(this);
        }
    }

    public void Interact(HLMainCharacter sender, HLInteractableObjectData data)
    {
        data.ReceiverID = ID;
        data.AdditionalData = this;
        if (data.Sender == null && sender != null)
        {
            data.Sender = sender.gameObject;
        }

        // The girl's interactions are recorded so that her shadow repeats them in the night's
        // replay; RecordEventPlayerInteract ignores the call unless a recording runs. The shadow's
        // own interactions are never recorded.
        if (sender != null && !sender.IsShadow && HLSingleton<HLReplay>.Instance)
        {
            HLSingleton<HLReplay>.Instance.RecordEventPlayerInteract(data);
        }

        MonoBehaviour[] behaviours = GetComponents<MonoBehaviour>();
        for (int i = 0; i < behaviours.Length; i++)
        {
            HLInteractableObjectInterface receiver = behaviours[i] as HLInteractableObjectInterface;
            if (receiver != null)
            {
                receiver.BeInteract(data.Sender, data);
            }
        }
    }
}
