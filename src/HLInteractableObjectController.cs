/*
 * Singleton registry that maps random integer IDs to interactable objects. Interaction data can
 * name its receiver by ID and is routed to that object's Interact.
 */
using UnityEngine;
using System.Collections.Generic;

public class HLInteractableObjectController : HLSingleton<HLInteractableObjectController>
{
    Dictionary<int, GameObject> ObjectDict;

    public HLInteractableObjectController()
    {

    }

    public int Regist(HLInteractableObject registObject)
    {
        if (registObject == null)
        {
            return -1;
        }

        int ID;
        do
        {
            // Draws until an unused ID appears; a null registration gets -1 instead. ClearRegist
            // forgets every ID, so older IDs then log an error in Interact.
            ID = HLUtil.Random(0, 99999);
        }
        while (ObjectDict.ContainsKey(ID));

        ObjectDict.Add(ID, registObject.gameObject);

        return ID;
    }

    public void ClearRegist()
    {
        ObjectDict = new Dictionary<int, GameObject>();
    }

    public void Interact(HLMainCharacter sender, HLInteractableObject.HLInteractableObjectData data)
    {
        int ID = data.ReceiverID;

        if (!ObjectDict.ContainsKey(ID))
        {
            Debug.LogError("ERROR: Object " + ID + " not exist!");
            return;
        }

        GameObject obj = ObjectDict[ID];
        obj.GetComponent<HLInteractableObject>().Interact(sender, data);
    }

    void Awake()
    {
        ObjectDict = new Dictionary<int, GameObject>();
    }

}
