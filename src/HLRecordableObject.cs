/*
 * Wraps two callbacks in a data struct. Build stamps the time and RandomID and stores both
 * callbacks, ExecuteAction runs the trigger callback, and Reset runs the reset callback if one is
 * set. Build must come before ExecuteAction, because a default struct holds a null trigger
 * callback.
 */
using System;
using UnityEngine;

public class HLRecordableObject : MonoBehaviour
{
    public HLRecordableObjectData Data;
    /// <summary>
    /// Copied into ReceiverID by Build.
    /// </summary>
    public int RandomID;

    void Start()
    {
         
    }

    public void Build(Action triggerCallback, Action resetCallback)
    {
        // The object initializer leaves Sender and AdditionalData at their defaults.
        Data = new HLRecordableObjectData()
        {
            TimeStamp = Time.time,
            ReceiverID = RandomID,
            TriggerCallback = triggerCallback,
            ResetCallback = resetCallback
        };
    }

    public void ExecuteAction()
    {
        Data.TriggerCallback();
    }

    /// <summary>
    /// The editor also sends Reset when the component is added, before any Build.
    /// </summary>
    public void Reset()
    {
        if (Data.ResetCallback != null)
            Data.ResetCallback();
    }

    public struct HLRecordableObjectData
    {
        public GameObject Sender;
        public int ReceiverID;
        public Action TriggerCallback;
        public Action ResetCallback;
        public object AdditionalData;
        public float TimeStamp;

        /// <summary>
        /// This constructor also stamps Time.time, as Build does.
        /// </summary>
        public HLRecordableObjectData(GameObject sender, int receiverID, Action triggerCallback = null, Action resetCallback = null, object additionalData = null)
        {
            Sender = sender;
            ReceiverID = receiverID;
            TriggerCallback = triggerCallback;
            ResetCallback = resetCallback;
            AdditionalData = additionalData;
            TimeStamp = Time.time;
        }
    }
}
