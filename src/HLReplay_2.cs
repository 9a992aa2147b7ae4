/*
 * Records the tracked player's path and replays it through a hidden "shadow" object. It plays the
 * path forward by timestamp, or first rewinds it quickly. While stat is Recording, FixedUpdate
 * appends a PlayerMove sample every physics step to both the forward and the inverse list.
 * InverseReplay only asks the SmoothFollow camera to zoom; its ZoomInFinishDelegate, hooked in
 * Start, calls DoInverseReplay. That method reverses the inverse list and switches to
 * InversePlaying. Update then teleports the shadow through the reversed samples in strides and
 * calls Replay at the end. Replay moves the shadow through the forward samples as playback time
 * passes their timestamps.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityStandardAssets.Utility;
using UnityStandardAssets.ImageEffects;

public class HLReplay_2 : HLSingleton<HLReplay_2>
{
    public struct HLReplayData
    {
        public HLReplayDataType Type;
        
        public object AdditionalData;
        public Vector3 Pos;
        public Vector3 EulerAngles;
        /// <summary>
        /// Seconds since StartRecord, compared against playback time in Update.
        /// </summary>
        public float TimeStamp;
        /// <summary>
        /// Taken from the forward list's count before adding, so IDs rise in recording order and
        /// footprints share the same counter.
        /// </summary>
        public int ID;

        public PlayerStatus status;
    };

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
    
    public enum Status
    {
        Recording,
        Playing,
        Pause,
        InversePlaying,
        Stop,
    }
    /// <summary>
    /// Single state shared by recording, forward playback and rewind; Update, FixedUpdate and the
    /// public calls all branch on it.
    /// </summary>
    public Status stat = Status.Stop;

    List<HLReplayData> CurReplayDataList;
    GameObject TrackTarget;
    int CurReplayDataID;

    List<HLRecordableObject> _RecordableObjectTriggeredInReplay;

    public GameObject LittleGirlShadowPrefab;
    public GameObject LittleGirlShadow;

    public float _PauseBeforeNextObj = 1.0f;
    public float _MaxReplayDistance = 3;

    float ReplayStartTime;
    float RecordStartTime;
    /// <summary>
    /// Seconds subtracted from forward playback time; it grows while paused or rewinding and is
    /// reset by Replay.
    /// </summary>
    float PauseTime;

    /// <summary>
    /// Holds only PlayerMove samples, so footprints appear in forward playback data but never in
    /// the rewind.
    /// </summary>
    List<HLReplayData> CurInverseReplayDataList;
    int CurInverseReplayDataIndex;
    public Camera mainCamera;
 
    public int inverseReplayNeedTime = 2;
    
    public float interval = 0.05f;
    public int totalNums = 20;
    public int step = 10;
    
    public System.Action StartInverseReplayCallBack;
    public System.Action FinishInverseReplayCallback;
    
    public float lastStepTime;

    SmoothFollow smoothFollow;

    public void Awake()
	{
		stat = Status.Stop;
        LittleGirlShadow = GameObject.Instantiate(LittleGirlShadowPrefab);
        LittleGirlShadow.SetActive(false);
	    CreateNewReplay();
	    mainCamera = Camera.main;
	    smoothFollow = mainCamera.GetComponentInParent<SmoothFollow>();
	    // Number of interval-long rewind steps that fit into inverseReplayNeedTime;
	    // DoInverseReplay divides the sample count by it to get the stride.
	    totalNums = (int)(inverseReplayNeedTime / interval);
	}
	
	void Start()
	{
	    LittleGirlShadow.SetActive(false);
    	LittleGirlShadowPrefab.SetActive(false);
	    // The rewind starts only after the camera zoom finishes, which is why InverseReplay itself
	    // changes no state.
	    smoothFollow.ZoomInFinishDelegate += this.DoInverseReplay;
	}

    void CreateNewReplay()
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

        // Clearing the lists after setting stat means any earlier recording or rewind data is
        // discarded.
        CreateNewReplay();
        
        print("Start Record");
    }
    
    public void StopRecord()
    {
        if (stat != Status.Recording) {
        	return;
    	}
        
        stat = Status.Stop;

        print("Record finished.");
    }
    
    public void RecordEventPlayerFootprint(Vector3 pos, Vector3 eulerAngles)
    {
        if (stat != Status.Recording) {
        	return;
    	}
        
        HLReplayData data = new HLReplayData();
        data.Type = HLReplayDataType.PlayerFootprint;
        data.Pos = pos;
        data.EulerAngles = eulerAngles;
        data.ID = CurReplayDataList.Count;
        data.TimeStamp = Time.time - RecordStartTime;
        
        CurReplayDataList.Add(data);
    }
    
    public void RecordEventPlayerMove()
    {
        if (stat != Status.Recording) {
        	return;
    	}

        HLReplayData data = new HLReplayData();
        data.Type = HLReplayDataType.PlayerMove;
        data.Pos = TrackTarget.transform.position;
        data.EulerAngles = TrackTarget.transform.eulerAngles;
        data.ID = CurReplayDataList.Count;
        data.AdditionalData = false;
        data.TimeStamp = Time.time - RecordStartTime;
        
        // status stays None unless the girl is being carried, in which case the shadow replays as
        // Porter.
        if (HLSingleton<GameController>.Instance.littleGirl.isPickUp)
        {
            data.status = PlayerStatus.Porter;
        }
        
        CurReplayDataList.Add(data);
        CurInverseReplayDataList.Add(data);
    }

    public void Replay()
    {
        if (CurReplayDataList.Count < 1) {
        	return;
    	}
        print("Replay: Len:" + CurReplayDataList.Count);

        CurReplayDataID = 0;

        LittleGirlShadow.SetActive(true);
        
        // The shadow starts at the first sample; later samples are reached through
        // MoveToDestination in DoReplay.
        LittleGirlShadow.transform.position = CurReplayDataList[0].Pos;


        stat = Status.Playing;
        
        ReplayStartTime = Time.time;
        // Starts playback time at zero, so time spent in the rewind that calls Replay does not
        // delay forward playback.
        PauseTime = 0;
    }

    public void InverseReplay()
    {
        smoothFollow.ZoomIn(smoothFollow.ZoomInDistance, Time.deltaTime * 20);
    }
    
    private void DoInverseReplay()
    {
        // Nothing to rewind or an active recording or playback makes the zoom callback a no-op.
        if (CurInverseReplayDataList.Count == 0 || stat == Status.Playing || stat == Status.Recording) {
        	return;
    	}
        print("Inverse Replay: cout is "+CurInverseReplayDataList.Count);
        
        // Reverses the list in place, and only while it is still in recorded order, so calling
        // this a second time without a new recording rewinds again.
        if (CurInverseReplayDataList[0].ID < CurInverseReplayDataList[CurInverseReplayDataList.Count - 1].ID) {
            CurInverseReplayDataList.Reverse();
        }
        CurInverseReplayDataIndex = 0;
        LittleGirlShadow.SetActive(true);
        smoothFollow.Target = LittleGirlShadow;
        LittleGirlShadow.transform.position = CurInverseReplayDataList[0].Pos;

        // The stride makes the rewind last about totalNums steps whatever the recording length:
        // 600 samples with totalNums 40 gives a stride of 15, and Max keeps it at least 1 for
        // short recordings.
        step = Mathf.Max(1, CurInverseReplayDataList.Count / totalNums);
        
        stat = Status.InversePlaying;
        
        SetCameraEffects(true);
        if (StartInverseReplayCallBack != null) {
            StartInverseReplayCallBack();
        }
    }
    
    public void SetCameraEffects(bool b)
    {
        // Both image effects must be present on the main camera, since GetComponent results are
        // used directly.
        mainCamera.GetComponent<ScreenOverlay>().enabled = b;
        mainCamera.GetComponent<Grayscale>().enabled = b;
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
        // Sampling in FixedUpdate ties the sample rate to the physics step rather than the frame
        // rate.
        if (stat == Status.Recording && TrackTarget != null)
        {
            RecordEventPlayerMove();
        }
    }
    
    bool IsCloseEnoughToShadow(Vector3 from, Vector3 to, float distance)
    {
        if (Vector3.Distance(from, to) < distance)
        {
            return true;
        }
        return false;
    }
    
    void Update()
    {
        if (stat == Status.Recording) {
        	return;
    	}
        
        // A destroyed shadow pauses forward playback instead of letting DoReplay touch it.
        if (LittleGirlShadow == null && stat == Status.Playing) {
        	Pause();
        	return;
    	}
    	
        if (stat == Status.Playing) 
        {
            // Playback stops once the index reaches the last entry.
            if (CurReplayDataID == CurReplayDataList.Count - 1)
            {
                stat = Status.Stop;
                return;
            }

            // At most one sample is played per frame, once playback time passes its timestamp: a
            // sample at 1.5 s, started at t=10 with 0.4 s paused, fires after t=11.9.
            if (Time.time - ReplayStartTime - PauseTime > CurReplayDataList[CurReplayDataID].TimeStamp)
            {
                DoReplay(CurReplayDataList[CurReplayDataID]);
                CurReplayDataID += 1;
            }
        } 
        else if (stat == Status.Pause)
        {
            PauseTime += Time.deltaTime;
        }
        else if (stat == Status.InversePlaying)
        {
            PauseTime += Time.deltaTime;
            // Real time is used so the rewind keeps stepping even when Time.timeScale is 0.
            if (Time.realtimeSinceStartup - lastStepTime >= interval)
            {
                lastStepTime = Time.realtimeSinceStartup;
                CurInverseReplayDataIndex += step;
                // Clamping guarantees the final sample is shown and the end condition below is
                // reached.
                if (CurInverseReplayDataIndex >= CurInverseReplayDataList.Count)
                {
                    CurInverseReplayDataIndex = CurInverseReplayDataList.Count - 1;
                }
                DoInversePlay(CurInverseReplayDataList[CurInverseReplayDataIndex]);

                if (CurInverseReplayDataIndex == CurInverseReplayDataList.Count - 1)
                {
                    // Replay switches stat to Playing, which ends the rewind branch from the next
                    // frame.
                    Replay();
                    SetCameraEffects(false);
                    if (FinishInverseReplayCallback != null)
                    {
                        FinishInverseReplayCallback();
                    }
                }
            }
        }
    }
    
    private void DoReplay(HLReplayData data)
    {
        if (data.Type == HLReplayDataType.PlayerMove){
            // Only PlayerMove samples move the shadow; other types are ignored during playback.
            LittleGirlShadow.GetComponent<HLCharShadow_2>().MoveToDestination(data.Pos, data.status);
        }
    }
    
    private void DoInversePlay(HLReplayData data)
    {
        LittleGirlShadow.transform.position = data.Pos;
        LittleGirlShadow.transform.eulerAngles = data.EulerAngles;
    }
}
