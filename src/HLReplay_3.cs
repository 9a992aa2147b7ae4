/*
 * A singleton that records the tracked player every physics step and plays the path back through a
 * shadow object. StartRecord clears the buffers; FixedUpdate then appends a PlayerMove sample to
 * both the forward list and the rewind list. InverseReplay starts a camera zoom, and the
 * zoom-finish delegate calls DoInverseReplay, which reverses the rewind list, makes the camera
 * follow the shadow and steps backward in real time with screen effects on. At the oldest sample,
 * Replay starts forward playback, which moves the shadow through the samples at their recorded
 * time offsets, minus time spent paused.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class HLReplay_3 : HLSingleton<HLReplay_3> {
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

    public enum PlayerStatus
    {
        None,
        StartFly,
        Flying,
        Porter
    }

    public struct HLReplayData
    {
        public HLReplayDataType Type;
        public object AdditionalData;
        public Vector3 Pos;
        public Vector3 EulerAngles;
        public float TimeStamp;
        public int ID;

        public PlayerStatus status;
    }

    /// <summary>
    /// Public because other classes read it, for example to show jars only during Playing.
    /// </summary>
    public Status stat = Status.Stop;
    private List<HLReplayData> CurReplayDataList;
    private GameObject TrackTarget; //录制的物体
    public float _PauseBeforeNextObj = 1;
    public float _MaxReplayDistance = 3; //记录回放能回溯的最大距离
    private int CurReplayDataID;
    private List<HLRecordableObject> _RecordableObjectTriggeredInReplay;
    public GameObject LittleGirlShadowPrefab;
    public GameObject LittleGirlShadow;
    private float ReplayStartTime;
    private float RecordStartTime;

    /// <summary>
    /// Seconds spent in Pause and InversePlaying; it is subtracted from elapsed playback time so
    /// paused time does not advance samples.
    /// </summary>
    private float PauseTime; //暂停时间

    private List<HLReplayData> CurInverseReplayDataList;
    private int CurInverseReplayDataIndex;


    public Camera mainCamera;
    public int inverseReplayNeedTime = 2;
    public float interval = 0.05f;
    public int totalNums = 20;
    public int step = 10;

    public Action StartInverseReplayCallBack;
    public Action FinishInverseReplayCallback;

    public float lastStepTime;

    private UnityStandardAssets.Utility.SmoothFollow smoothFollow;

    public void Awake(){
        stat = Status.Stop;
        // Created in Awake so other components can fetch it in their Start.
        LittleGirlShadow = GameObject.Instantiate(LittleGirlShadowPrefab);
        LittleGirlShadow.SetActive(false);
        CreateNewReplay();

        
        mainCamera = Camera.main;        
        // The rewind aims to span the list in about totalNums steps, each interval real seconds
        // apart, so it lasts roughly inverseReplayNeedTime seconds.
        totalNums = (int)(inverseReplayNeedTime / interval);
        
        mainCamera = Camera.main;
        smoothFollow = mainCamera.GetComponentInParent<UnityStandardAssets.Utility.SmoothFollow>();
        // The rewind begins only when the camera zoom-in reports that it has finished.
        smoothFollow.ZoomInFinishDelegate += DoInverseReplay;
    }

    void Start(){
        LittleGirlShadow.SetActive(false);
        LittleGirlShadowPrefab.SetActive(false);
    }

    private void CreateNewReplay()
    {
        _RecordableObjectTriggeredInReplay = new List<HLRecordableObject>();
        CurReplayDataList = new List<HLReplayData>();
        CurReplayDataID = 0;

        CurInverseReplayDataList = new List<HLReplayData>();
        CurInverseReplayDataIndex = 0;
    }

    public void StartRecord(GameObject trackTarget)
    {
        stat = Status.Recording;
        RecordStartTime = Time.time;
        TrackTarget = trackTarget;
        CreateNewReplay();
        print("Start Record"); 
    }

    public void StopRecord()
    {
        if (stat != Status.Recording)
        {
            return;
        }
        stat = Status.Stop;
        print("Record finished.");
    }

    public void RecordEventPlayerFootprint(Vector3 pos, Vector3 eulerAngles) {
        if (stat != Status.Recording)
        {
            return;
        }
        HLReplayData rd = new HLReplayData();
        rd.Type = HLReplayDataType.PlayerFootprint;
        rd.Pos = pos;
        rd.EulerAngles = eulerAngles;
        // ID equals the sample's index in the forward list; footprints go only to that list, never
        // to the rewind list.
        rd.ID = CurReplayDataList.Count;
        rd.TimeStamp = Time.time - RecordStartTime;
        CurReplayDataList.Add(rd);
    }

    public void RecordEventPlayerMove()
    {
        if (stat != Status.Recording)
        {
            return;
        }
        HLReplayData rd = new HLReplayData();
        rd.Type = HLReplayDataType.PlayerMove;
        rd.Pos = TrackTarget.transform.position;
        rd.EulerAngles = TrackTarget.transform.eulerAngles;
        rd.ID = CurReplayDataList.Count;
        rd.AdditionalData = false;
        rd.TimeStamp = Time.time - RecordStartTime;

        //小女孩动画状态是否正在搬运
        
        if (HLSingleton<GameController1>.Instance.littleGirl.isPickUp)
        {
            rd.status = PlayerStatus.Porter;
        }
        else if (HLSingleton<GameController1>.Instance.littleGirl.isFlying)
        {
            rd.status = PlayerStatus.Flying;
        }

        CurReplayDataList.Add(rd);
        // The same sample goes to both lists, so IDs rise along the rewind list too, which
        // DoInverseReplay relies on.
        CurInverseReplayDataList.Add(rd);
    }

    public void Replay()
    {
        // With nothing recorded, the state is left unchanged.
        if (CurReplayDataList.Count < 1)
        {
            return;
        }
        print("Replay: Len:"+CurReplayDataList.Count);
        

        CurReplayDataID = 0;
        LittleGirlShadow.SetActive(true);
        LittleGirlShadow.transform.position = CurReplayDataList[0].Pos;
        stat = Status.Playing;
        ReplayStartTime = Time.time;
        PauseTime = 0;
    }

    public void InverseReplay()
    {
        smoothFollow.ZoomIn(smoothFollow.ZoomInDistance, Time.deltaTime * 20);
    }

    public void DoInverseReplay() {

        // A rewind is refused during forward playback or recording, or when there are no move
        // samples.
        if (CurInverseReplayDataList.Count == 0 || stat == Status.Playing || stat == Status.Recording)
        {
            return ;
        }
        print("Inverse Replay: cout is "+CurInverseReplayDataList.Count);

        // Reversed in place only while in recorded order, so a second call without a new
        // recording still rewinds.
        if (CurInverseReplayDataList[0].ID < CurInverseReplayDataList[CurInverseReplayDataList.Count - 1].ID)
        {
            CurInverseReplayDataList.Reverse();
        }
        CurInverseReplayDataIndex = 0;
        LittleGirlShadow.SetActive(true);
        smoothFollow.Target = LittleGirlShadow;
        LittleGirlShadow.transform.position = CurInverseReplayDataList[0].Pos;
        // Example: 400 samples and totalNums 40 give a step of 10; with 30 samples the integer
        // division gives 0, so it is raised to 1 and the rewind takes 30 steps.
        step = CurInverseReplayDataList.Count / totalNums;
        if (step < 1)
        {
            step = 1;
        }

        stat = Status.InversePlaying; 

        SetCameraEffects(true);
        if(StartInverseReplayCallBack != null){
            StartInverseReplayCallBack.Invoke();
        }
    }

    public void SetCameraEffects(bool b)
    {
        mainCamera.GetComponent<UnityStandardAssets.ImageEffects.ScreenOverlay>().enabled = b;
        mainCamera.GetComponent<UnityStandardAssets.ImageEffects.Grayscale>().enabled = b;
    }

    public void Pause()
    {
        stat = Status.Pause;
    }

    public void Resume()
    {
        stat = Status.Playing;
    }

    void FixedUpdate()
    {
            
        if (stat == Status.Recording && TrackTarget != null)
        {
            RecordEventPlayerMove();
        }

    }

    private bool IsCloseEnoughToShadow(Vector3 from,Vector3 to, float distance){
        if (Vector3.Distance(from, to) < distance)
        {
            return true;
        }
        return false;
    }

    void Update()
    {
        if (stat == Status.Recording)
        {
            return;
        }

        if (LittleGirlShadow == null && stat == Status.Playing)
        {
            Pause();
            return ;
        }

        if (stat == Status.Playing)
        {
            // Playback stops when the index reaches the last entry, before that entry is applied.
            if (CurReplayDataID == CurReplayDataList.Count - 1)
            {
                stat = Status.Stop;
                return ;
            }
            // Example: playback started at 10 with 1 second paused applies a sample stamped 2.5 on
            // the first frame after 13.5; at most one sample is applied per frame.
            if (Time.time - ReplayStartTime - PauseTime > CurReplayDataList[CurReplayDataID].TimeStamp)
            {
                DoReplay(CurReplayDataList[CurReplayDataID]);
                CurReplayDataID++;
            }
        }
        else if (stat == Status.Pause)
        {
            PauseTime += Time.deltaTime;
        }
        else if (stat == Status.InversePlaying) 
        {
            
            PauseTime += Time.deltaTime;
            // Uses realtimeSinceStartup so the rewind pace is unaffected by Time.timeScale.
            if(Time.realtimeSinceStartup - lastStepTime >= interval)
            {
                lastStepTime = Time.realtimeSinceStartup;
                CurInverseReplayDataIndex += step;
                if(CurInverseReplayDataIndex >= CurInverseReplayDataList.Count) {
                    // The clamp makes the last step land exactly on the oldest sample, which ends
                    // the rewind below.
                    CurInverseReplayDataIndex = CurInverseReplayDataList.Count -1;
                }
                DoInversePlay(CurInverseReplayDataList[CurInverseReplayDataIndex]);

                if (CurInverseReplayDataIndex == CurInverseReplayDataList.Count - 1) {
                    Time.timeScale = 1;
                    // Replay resets the index, start time and PauseTime, then plays forward from
                    // the first recorded sample.
                    Replay();
                    SetCameraEffects(false);
                    if(FinishInverseReplayCallback != null){
                        FinishInverseReplayCallback.Invoke();
                    }
                }
            }
        }
    }

    void DoReplay(HLReplayData data)
    {
        //playerMove
        if (data.Type == HLReplayDataType.PlayerMove)
        {

            // In forward play only PlayerMove samples act; recorded footprints are skipped here.
            LittleGirlShadow.GetComponent<HLCharShadow_3>().MoveToDestination(data.Pos,data.status);
        }
    }

    void DoInversePlay(HLReplayData data){

        // The rewind places the shadow directly, unlike forward play, which sends it toward each
        // destination.
        LittleGirlShadow.transform.position = data.Pos;
        LittleGirlShadow.transform.eulerAngles = data.EulerAngles;
    }
}
