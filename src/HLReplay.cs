/*
 * Records the tracked character's movement and gameplay events with timestamps, then plays them
 * back through a shadow character, either forward or as a fast rewind of positions. StartRecord
 * clears the lists, FixedUpdate samples a move each physics step, and the other Record methods
 * append events while stat is Recording. Replay restarts forward playback from the first entry,
 * and Update then plays due entries, pausing before each recorded trigger until the companion
 * comes within _MaxReplayDistance of the shadow. InverseReplay asks the camera to zoom in, its
 * finish callback starts the rewind, and the rewind ends by starting a forward replay.
 */
using UnityEngine;
using System.Collections.Generic;

public class HLReplay : HLSingleton<HLReplay>
{
    /// <summary>
    /// stat drives Update: Recording skips playback, Playing and Pause run forward replay,
    /// InversePlaying steps the rewind, and Stop leaves Update doing nothing.
    /// </summary>
    public enum Status
    {
        Recording,
        Playing,
        Pause,
        InversePlaying,
        Stop
    }

    public enum HLReplayDataType
    {
        None,
        PlayerMove,
        PlayerFootprint,
        PlayerUseItem,
        PlayerInteract,
        PlayerDeath,
        ItemSphereSpawn,
        RecordableObjectTriggered
    }

    /// <summary>
    /// Stored with each move sample; the flying states take precedence over carrying, and None
    /// remains when neither applies.
    /// </summary>
    public enum PlayerStatus
    {
        None,
        StartFly,
        Flying,
        Porter
    }

    //录制状态
    public Status stat = Status.Stop;

    /// <summary>
    /// Seconds before a recorded trigger's time at which forward playback pauses for the companion.
    /// </summary>
    public float _PauseBeforeNextObj = 1f;
    /// <summary>
    /// The companion must come strictly within this distance of the shadow to resume a paused
    /// replay.
    /// </summary>
    public float _MaxReplayDistance = 3f;

    //回放状态数据

    private List<HLReplayData> CurReplayDataList;
    private GameObject TrackTarget;
    /// <summary>
    /// Index of the next entry in CurReplayDataList to play.
    /// </summary>
    private int CurReplayDataID;
    /// <summary>
    /// Recordable objects in the order they were triggered; an object triggered twice appears
    /// twice.
    /// </summary>
    private List<HLRecordableObject> _RecordableObjectTriggeredInReplay;
    /// <summary>
    /// Index of the next trigger to pause before; it advances each time a pause ends by proximity.
    /// </summary>
    private int _NextRecordableObjectCnt;
    private float ReplayStartTime;
    private float RecordStartTime;
    /// <summary>
    /// Seconds spent paused or rewinding since ReplayStartTime, subtracted from elapsed time so
    /// playback resumes where it stopped.
    /// </summary>
    private float PauseTime;

    //影子
    public GameObject LittleGirlShadowPrefab;
    public GameObject LittleGirlShadow;
    public HLCharShadow charLittleGirlShadow;

    //倒放影子状态数据
    private List<HLReplayData> CurInverseReplayDataList;
    /// <summary>
    /// Position in the rewind list, advanced by step on each tick.
    /// </summary>
    private int CurInverseReplayDataIndex;
    public Camera mainCamera;
    //倒放影子callback
    public System.Action StartInverseReplayCallBack;
    public System.Action FinishInverseReplayCallback;
    public int inverseReplayNeedTime = 2;
    public float interval = 0.05f;
    public float lastStepTime;
    public int totalNums = 20;
    public int step = 10;

    //Logic
    public void Awake()
    {
        // The shadow is created hidden here, before Start subscribes the rewind, so it exists when
        // later code positions it.
        LittleGirlShadow = GameObject.Instantiate(LittleGirlShadowPrefab);
        charLittleGirlShadow = LittleGirlShadow.GetComponent<HLCharShadow>();
        LittleGirlShadow.SetActive(false);
        // The lists are created up front so Replay and DoInverseReplay can check their counts
        // before any recording.
        CreateNewReplay();
        mainCamera = Camera.main;
        // With the defaults of 2 and 0.05 this gives about 40 rewind ticks; the integer cast
        // truncates.
        totalNums = (int)(inverseReplayNeedTime / interval);
    }

    void Start()
    {
        // DoInverseReplay runs only when the camera reports a finished zoom-in, which
        // InverseReplay requests.
        HLSingleton<HLCameraController>.Instance.ZoomInFinishDelegate += DoInverseReplay;
    }

    /// <summary>
    /// Discards all recorded data, so IDs of new entries restart from zero because they come from
    /// the list count.
    /// </summary>
    void CreateNewReplay()
    {
        _RecordableObjectTriggeredInReplay = new List<HLRecordableObject>();
        _NextRecordableObjectCnt = 0;
        CurReplayDataList = new List<HLReplayData>();
        CurReplayDataID = 0;
        CurInverseReplayDataList = new List<HLReplayData>();
        CurInverseReplayDataIndex = 0;
    }

    //Record Operation
    public void StartRecord(GameObject trackTarget)
    {
        stat = Status.Recording;
        // Timestamps are stored relative to this, so a replay can compare them with the time since
        // its own start.
        RecordStartTime = Time.time;
        TrackTarget = trackTarget;
        CreateNewReplay();
        print("Start Record");
    }

    public void StopRecord()
    {
        if (stat != Status.Recording)
            return;
        stat = Status.Stop;
        print("Record finished.");
    }

    public void RecordEventPlayerFootprint(Vector3 pos, Vector3 eulerAngles)
    {
        if (stat != Status.Recording)
            return;
        HLReplayData data = new HLReplayData();
        data.Type = HLReplayDataType.PlayerFootprint;
        data.Pos = pos;
        data.EulerAngles = eulerAngles;
        // ID equals the entry's index in CurReplayDataList, so IDs rise in recording order.
        data.ID = CurReplayDataList.Count;
        data.TimeStamp = Time.time - RecordStartTime;
        CurReplayDataList.Add(data);
    }
    /// <summary>
    /// Called from FixedUpdate on each physics step while recording; this is the only event that is
    /// also added to the rewind list.
    /// </summary>
    public void RecordEventPlayerMove()
    {
        if (stat != Status.Recording)
            return;
        HLReplayData data = new HLReplayData();
        data.Type = HLReplayDataType.PlayerMove;
        // TrackTarget must carry an HLCharLittleGirl component, which is read below.
        data.Pos = TrackTarget.transform.position;
        data.EulerAngles = TrackTarget.transform.eulerAngles;
        data.ID = CurReplayDataList.Count;
        data.AdditionalData = false;
        data.TimeStamp = Time.time - RecordStartTime;
        data.isInMoving = HLSingleton<HLGameController>.Instance.charLittleGirl.InputMove;
        HLCharLittleGirl girl = TrackTarget.GetComponent<HLCharLittleGirl>();
        if (girl.stat == HLMainCharacter.HLMainCharStatus.StartFly)
        {
            data.status = PlayerStatus.StartFly;
        }
        else if(girl.stat == HLMainCharacter.HLMainCharStatus.Flying)
        {
            data.status = PlayerStatus.Flying;
        }
        else if(girl.curCarryStarNums > 0)
        {
            data.status = PlayerStatus.Porter;
        }
        CurReplayDataList.Add(data);
        // HLReplayData is a struct, so each list holds its own copy, and reversing the rewind list
        // leaves the forward list in recording order.
        CurInverseReplayDataList.Add(data);
    }
    public void RecordEventPlayerUseItem(Vector3 pos,Vector3 eulerAngles,HLItemController.HLItemID itemID)
    {
        if (stat != Status.Recording)
            return;
        HLReplayData data = new HLReplayData();
        data.Type = HLReplayDataType.PlayerUseItem;
        data.Pos = pos;
        data.EulerAngles = eulerAngles;
        data.ID = CurReplayDataList.Count;
        data.TimeStamp = Time.time - RecordStartTime;
        data.AdditionalData = itemID;
        CurReplayDataList.Add(data);
    }
    public void RecordEventPlayerInteract(HLInteractableObject.HLInteractableObjectData objData)
    {
        if (stat != Status.Recording)
            return;
        HLReplayData data = new HLReplayData();
        data.Type = HLReplayDataType.PlayerInteract;
        data.ID = CurReplayDataList.Count;
        data.TimeStamp = Time.time - RecordStartTime;
        data.AdditionalData = objData;
        CurReplayDataList.Add(data);
    }
    public void RecordEventObjTriggered(HLRecordableObject obj)
    {
        if(stat != Status.Recording)
            return;
        HLReplayData data = new HLReplayData();
        data.Type = HLReplayDataType.RecordableObjectTriggered;
        data.ID = CurReplayDataList.Count;
        data.TimeStamp = Time.time - RecordStartTime;
        data.AdditionalData = obj;
        print("RecordID:" + data.ID + " TS: " + data.TimeStamp);
        CurReplayDataList.Add(data);
        _RecordableObjectTriggeredInReplay.Add(obj);
    }
    public void RecordEventItemSphereSpawn(Vector3 pos, Vector3 eulerAngles, HLItemController.HLItemID itemID)
    {
        if (stat != Status.Recording)
            return;
        HLReplayData data = new HLReplayData();
        data.Type = HLReplayDataType.ItemSphereSpawn;
        data.Pos = pos;
        data.EulerAngles = eulerAngles;
        data.ID = CurReplayDataList.Count;
        data.TimeStamp = Time.time - RecordStartTime;
        data.AdditionalData = itemID;
        print("RecordID:" + data.ID + " TS: " + data.TimeStamp);
        CurReplayDataList.Add(data);
    }

    //Replay Operation
    public void DebugReplay()
    {
        // The level is reset first so the replay runs against a fresh scene.
        HLSingleton<HLGameController>.Instance.ResetLevel();
        Replay();
    }
    public void Replay()
    {
        if (HLSingleton<HLGameController>.Instance.IsWin)
        {

        }
        // An empty recording leaves stat unchanged.
        if (CurReplayDataList.Count < 1)
            return;
        print("Replay: Len:" + CurReplayDataList.Count);
        CurReplayDataID = 0;
        LittleGirlShadow.transform.position = CurReplayDataList[0].Pos;
        stat = Status.Playing;
        ReplayStartTime = Time.time;
        PauseTime = 0;
        _NextRecordableObjectCnt = 0;
        foreach (HLRecordableObject obj in _RecordableObjectTriggeredInReplay)
        {
            // Recorded objects are returned to their start state so their triggers can fire again
            // during playback.
            obj.Reset();
        }
    }

    public void InverseReplay()
    {
        // This only requests the zoom; the rewind itself starts in DoInverseReplay once the camera
        // finishes.
        HLSingleton<HLCameraController>.Instance.ZoomIn(HLSingleton<HLCameraController>.Instance.ZoomInDistance, Time.deltaTime * 20);
    }

    private void DoInverseReplay()
    {
        // Skipped during recording or forward playback, and when there are no move samples.
        if (CurInverseReplayDataList.Count == 0 || stat == Status.Playing || stat == Status.Recording)
            return;
        print("Inverse Replay: cout is " + CurInverseReplayDataList.Count);
        // The list is reversed in place, and only while it is still in recorded order, so a second
        // rewind without a new recording plays it backwards again.
        if (CurInverseReplayDataList[0].ID < CurInverseReplayDataList[CurInverseReplayDataList.Count - 1].ID)
            CurInverseReplayDataList.Reverse();
        CurInverseReplayDataIndex = 0;
        // The real character is hidden by a zero scale while the shadow stands in for it.
        HLSingleton<HLGameController>.Instance.LittleGirl.transform.localScale = Vector3.zero;
        HLSingleton<HLGameController>.Instance.charLittleGirl.ChangeMaterial(HLSingleton<HLDayNightController>.Instance.dayMat);
        LittleGirlShadow.SetActive(true);
        charLittleGirlShadow.ChangeMaterial(HLSingleton<HLDayNightController>.Instance.nightMat);
        LittleGirlShadow.transform.position = CurInverseReplayDataList[0].Pos;
        // Example: 400 move samples with totalNums of 40 give step 10, so the index visits 10, 20
        // and on to 390, then 400 is clamped to 399, which takes 40 ticks; fewer samples than
        // totalNums give step 1.
        step = CurInverseReplayDataList.Count / totalNums;
        if (step < 1)
            step = 1;
        stat = Status.InversePlaying;
        SetCameraEffects(true);
        if (StartInverseReplayCallBack != null)
        {
            StartInverseReplayCallBack();
        }
        // The shadow component stays disabled for the whole rewind, and Update re-enables it when
        // the last sample is reached.
        LittleGirlShadow.GetComponent<HLCharShadow>().spotLight.SetActive(false);
        LittleGirlShadow.GetComponent<HLCharShadow>().enabled = false;
    }

    public void SetCameraEffects(bool b)
    {
        // Both image effects must be attached to the camera found in Awake, or GetComponent
        // returns null here.
        mainCamera.GetComponent<UnityStandardAssets.ImageEffects.ScreenOverlay>().enabled = b;
        mainCamera.GetComponent<UnityStandardAssets.ImageEffects.Grayscale>().enabled = b;
    }

    public void Pause()
    {
        // A pause set from outside is also ended by proximity in Update, which then advances the
        // trigger counter.
        stat = Status.Pause;
    }

    public void Resume()
    {
        // Sets Playing from any state, including Stop.
        stat = Status.Playing;
    }

    void FixedUpdate()
    {
        if (HLSingleton<HLGameController>.Instance.isGamePause)
        {
            return;
        }
        if (stat == Status.Recording && TrackTarget != null)
        {
            RecordEventPlayerMove();
        }
    }

    private bool IsCloseEnoughToShadow(Vector3 from,Vector3 to, float distance)
    {
        if(Vector3.Distance(from, to) < distance)
        {
            return true;
        }
        return false;
    }
    
    void Update()
    {
        if(HLSingleton<HLGameController>.Instance.isGamePause)
        {
            return;
        }
        if (HLSingleton<HLGameController>.Instance.IsGameOver)
        {
            return;
        }
        // Returning here means playback and rewind never advance while recording.
        if (stat == Status.Recording)
        {
            return;
        }
        // While the shadow is missing, forward playback is held paused.
        if (LittleGirlShadow == null && stat == Status.Playing)
        {
            Pause();
            return;
        }
        //当近距离，影子自动开启下一步移动
        if (stat == Status.Pause && IsCloseEnoughToShadow(HLSingleton<HLGameController>.Instance.BigDaddy.transform.position, LittleGirlShadow.transform.position, _MaxReplayDistance))
        {
            // The counter moves on before resuming, so the same trigger does not pause playback
            // again.
            _NextRecordableObjectCnt++;
            Resume();
        }
        if (stat == Status.Playing)
        {
            if (CurReplayDataID == CurReplayDataList.Count - 1)
                return;
            // _PauseBeforeNextObj ahead of the next recorded trigger the shadow pauses until the
            // companion comes close, which counts the trigger as passed.
            if (stat == Status.Playing && _NextRecordableObjectCnt < _RecordableObjectTriggeredInReplay.Count
                && Time.time - ReplayStartTime - PauseTime > _RecordableObjectTriggeredInReplay[_NextRecordableObjectCnt].Data.TimeStamp - RecordStartTime - _PauseBeforeNextObj)
            {
                Pause();
            }
            else if (Time.time - ReplayStartTime - PauseTime > CurReplayDataList[CurReplayDataID].TimeStamp)
            {
                // At most one due entry is played per frame, so a burst of entries with close
                // timestamps is spread over consecutive frames.
                DoReplay(CurReplayDataList[CurReplayDataID]);
                CurReplayDataID++;
            }
        }
        else if (stat == Status.Pause)
        {
            // Pause time keeps growing, so the elapsed playback clock stands still while paused.
            PauseTime += Time.deltaTime;
        }
        else if (stat == Status.InversePlaying)
        {
            // Rewind time also accumulates here, but Replay clears it when the rewind ends.
            PauseTime += Time.deltaTime;
            // Real time is used, so the rewind pace ignores Time.timeScale; the first tick fires
            // at once when lastStepTime is more than interval in the past.
            if ((Time.realtimeSinceStartup - lastStepTime) >= interval)
            {
                lastStepTime = Time.realtimeSinceStartup;
                CurInverseReplayDataIndex += step;
                if (CurInverseReplayDataIndex >= CurInverseReplayDataList.Count)
                {
                    CurInverseReplayDataIndex = CurInverseReplayDataList.Count - 1;
                }
                DoInversePlay(CurInverseReplayDataList[CurInverseReplayDataIndex]);
                // Reaching the oldest sample ends the rewind and starts a forward replay from the
                // beginning of the recording.
                if (CurInverseReplayDataIndex == CurInverseReplayDataList.Count - 1)
                {
                    LittleGirlShadow.GetComponent<HLCharShadow>().enabled = true;
                    SetCameraEffects(false);
                    Replay();
                    if (FinishInverseReplayCallback != null)
                    {
                        FinishInverseReplayCallback();
                    }
                    HLSingleton<HLCameraController>.Instance.ZoomOut(HLSingleton<HLCameraController>.Instance.OriginalDistance, Time.deltaTime * 20);
                }
            }
            
        }
    }

    private void DoReplay(HLReplayData data)
    {
        // AdditionalData is cast to the type that the matching Record method stored, so each event
        // type must keep the same payload in both places.
        if (data.Type == HLReplayDataType.PlayerMove)
        {
            LittleGirlShadow.GetComponent<HLCharShadow>().MoveToDestination(data.Pos,data.status,data.isInMoving);
        }
        else if (data.Type == HLReplayDataType.PlayerUseItem)
        {
            LittleGirlShadow.GetComponent<HLCharShadow>().UseItemByID((HLItemController.HLItemID)data.AdditionalData);
        }
        else if (data.Type == HLReplayDataType.RecordableObjectTriggered)
        {
            HLRecordableObject obj = (HLRecordableObject)data.AdditionalData;
            obj.Data.TriggerCallback();
        }
        else if (data.Type == HLReplayDataType.PlayerInteract)
        {
            HLInteractableObject.HLInteractableObjectData objData = (HLInteractableObject.HLInteractableObjectData)data.AdditionalData;
            // The interactable object is read from the payload's own AdditionalData field.
            LittleGirlShadow.GetComponent<HLCharShadow>().StartInteract((HLInteractableObject)objData.AdditionalData);
        }
        else if (data.Type == HLReplayDataType.ItemSphereSpawn)
        {
            GameObject item = HLItemController.GetItemSphereInstance((HLItemController.HLItemID)data.AdditionalData, 0);
            if (item == null)
                return;
            item.transform.position = data.Pos;
            item.transform.eulerAngles = data.EulerAngles;
            item.GetComponent<HLItemSphere>().PopRadius = 0f;
            item.GetComponent<HLItemSphere>().Pop(false);
        }
        else if (data.Type == HLReplayDataType.PlayerFootprint)
        {
            HLSingleton<HLTrailController>.Instance.SpawnFootPrint(data);
        }
    }

    /// <summary>
    /// The rewind only places the shadow; no events are replayed.
    /// </summary>
    private void DoInversePlay(HLReplayData data)
    {
        LittleGirlShadow.transform.position = data.Pos;
        LittleGirlShadow.transform.eulerAngles = data.EulerAngles;
    }
    
    private bool IsWorldPointInScreen(Vector3 point)
    {
        // The edges count as inside, and only x and y are tested, so depth is ignored.
        Vector3 result = Camera.main.WorldToViewportPoint(point);
        if (result.x < 0 || result.x > 1 || result.y < 0 || result.y > 1)
            return false;
        return true;
    }

    //HLReplayData
    public struct HLReplayData
    {
        public HLReplayDataType Type;
        /// <summary>
        /// The payload type depends on Type: an item ID, interact data, a recordable object, or
        /// false for moves.
        /// </summary>
        public System.Object AdditionalData;
        public Vector3 Pos;
        public Vector3 EulerAngles;
        public float TimeStamp;
        public int ID;
        public PlayerStatus status;
        public bool isInMoving;
    }
}
