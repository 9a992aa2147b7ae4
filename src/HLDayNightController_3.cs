/*
 * This runs a day and night cycle driven by _CurTime. It fades a day light and a night light,
 * switches music between two AudioSources on the main camera, and asks GameController1 to spawn
 * enemies and switch characters. Awake derives the period boundaries from the configured lengths.
 * Update waits until GameController1.startTime is set, copies its pause flag, advances time and
 * picks a period by comparing _CurTime with those boundaries. The switches into night and back
 * into day are detected through the previously stored _PeriodOfDay.
 */
using UnityEngine;

public class HLDayNightController_3 : HLSingleton<HLDayNightController_3>
{
    public Light _DayLight;
    public GameObject directionalLight;
    public Light _NightLight;

    private float _DayLightIntensity;
    private float _NightLightIntensity;

    public float _CurTime;
    public float _DawnLength;
    public float _DuskLength;
    public float _DayLength = 20;

    private float _DayEndTime;
    private float _DuskEndTime;
    private float _NightEndTime;
    private float _DawnEndTime;

    public enum PeriodOfDayType
    {
        None,                                                                      //无
        Day,                                                                         //白天
        Dusk,                                                                                    //傍晚
        Night,                                                                                   //晚上
        Dawn,                                                                                   //黎明
    }
    public PeriodOfDayType _PeriodOfDay;

    public float _RoundTime;
    public float _RoundTimeLeft;
    private bool _Paused;
    public float spawnEnemyInterval = 5f;
    private bool becomeNight;
    private float lastSpawnTime;
    private float ambientIntensity;

    public AudioSource dayBGM;
    public AudioSource nightBGM;
	// Use this for initialization
	void Awake () 
    {
        _DayLightIntensity = _DayLight.intensity;
        // Every routine scales _NightLight by this value, so with 0 the night light stays at
        // intensity 0.
        _NightLightIntensity = 0;
        _CurTime = 0f;

        // For example, with day 20, dusk 5 and dawn 5, the boundaries are DayEnd 20, DuskEnd 25,
        // RoundTime 25, NightEnd 45 and DawnEnd 50. Night then spans 25 to 45 and dawn 45 to 50.
        _DayEndTime = _DayLength;
        _DuskEndTime = _DayEndTime + _DuskLength;
        _RoundTime = _DuskEndTime;
        _NightEndTime = _RoundTime * 2 - _DawnLength;
        _DawnEndTime = _NightEndTime + _DawnLength;
        _RoundTimeLeft = _RoundTime;
        _PeriodOfDay = PeriodOfDayType.Day;
        directionalLight = _DayLight.transform.GetChild(0).gameObject;
        ambientIntensity = RenderSettings.ambientIntensity;
        // The main camera needs at least two AudioSources: index 0 is day music and index 1 is
        // night music.
        AudioSource[] audioSources = Camera.main.GetComponents<AudioSource>();
        dayBGM = audioSources[0];
        nightBGM = audioSources[1];
        nightBGM.Pause();
	}

    public void Pause()
    {
        _Paused = true;
    }

    public void Resume()
    {
        _Paused = false;
    }

    public bool GetPaused()
    {
        return _Paused;
    }

    public void PlayDayBGM()
    {
        dayBGM.UnPause();
        nightBGM.Pause();
    }

    public void PlayNightBGM()
    {
        nightBGM.UnPause();
        dayBGM.Pause();
    }

    void NightRoutine()
    {
        _PeriodOfDay = PeriodOfDayType.Night;
        // The day light fades by one unit per second. Once it reaches 0, the directional light
        // child is switched off and ambient light is set to zero.
        if (_DayLight.intensity > 0)
        {
            _DayLight.intensity -= Time.deltaTime;
            
        }
        else
        {
            directionalLight.gameObject.SetActive(false);
            RenderSettings.ambientIntensity = 0.0f;
        }
        _NightLight.intensity = _NightLightIntensity;
    }
    public void DawnBegin()
    {
        // Restores the ambient intensity captured in Awake and re-enables the directional light
        // child.
        HLSingleton<HLSkySphereController>.Instance.BeginDay();
        directionalLight.gameObject.SetActive(true);
        _PeriodOfDay = PeriodOfDayType.Dawn;
        RenderSettings.ambientIntensity = ambientIntensity;
    }
    public void NightBegin()
    {
        HLSingleton<HLSkySphereController>.Instance.BeginNight();
        _PeriodOfDay = PeriodOfDayType.Night;
        _RoundTimeLeft = _RoundTime;
        NightRoutine();
    }

    void DawnRoutine()
    {
        _PeriodOfDay = PeriodOfDayType.Dawn;
        _NightLight.intensity = _NightLightIntensity;
        // Ramps the day light up across dawn. With the example numbers, at _CurTime 47.5 it is
        // (47.5-45)/5 = 0.5 of full intensity.
        _DayLight.intensity = _DayLightIntensity * (_CurTime - _NightEndTime) / (_DawnLength);
    }

    void DayBegin()
    {
        directionalLight.gameObject.SetActive(true);
        // Resetting _CurTime to 0 restarts the cycle, so the dawn branch runs only once per round.
        _CurTime = 0;
        DayRoutine();
        
    }

    void DayRoutine()
    {
        _PeriodOfDay = PeriodOfDayType.Day;
        _DayLight.intensity = _DayLightIntensity;
        _NightLight.intensity = 0f;
    }

    void DuskRoutine()
    {
        _PeriodOfDay = PeriodOfDayType.Dusk;

        // At the midpoint of a 5 s dusk this gives 1 - 0.5/1.3 ≈ 0.62 of full intensity. At the
        // end it is about 0.23, and NightRoutine fades the rest.
        _DayLight.intensity = _DayLightIntensity * (1 - (_CurTime - _DayEndTime) / (_DuskLength) / 1.3f);

        _NightLight.intensity = _NightLightIntensity * (_CurTime - _DayEndTime) / (_DuskLength);
    }

    void Update()
    {
        if (!HLSingleton<GameController1>.Instance.startTime)
        {
            return;
        }
        // Overwritten every frame from GameController1, so a Pause() call made in this method
        // lasts only until the next frame's copy.
        _Paused = HLSingleton<GameController1>.Instance.isGamePause;
        if (_Paused)
        {
            return;
        }

        _RoundTimeLeft -= Time.deltaTime;

        // Once night begins, the round timer counts down and is clamped at 0.
        if (_PeriodOfDay == PeriodOfDayType.Night && _RoundTimeLeft <= 0)
        {
            Pause();
            if (_RoundTimeLeft < 0)
            {
                _RoundTimeLeft = 0;
            }
        }

        // A frame that lands exactly on a boundary value, such as 20 or 25 in the example, matches
        // no branch and changes nothing that frame.
        _CurTime += (Time.deltaTime);

        if (_CurTime < _DayEndTime)
        {
            DayRoutine();
            // During the last 5 s of day, enemies are pre-spawned once. becomeNight is cleared
            // again during dusk.
            if (_CurTime> _DayEndTime - 5f && !becomeNight)
            {
                Debug.Log("become night");
                becomeNight = true;
                HLSingleton<GameController1>.Instance.SpawnEnemy();//预生成经灵
            }
        }
        else if (_CurTime > _DuskEndTime && _CurTime < _NightEndTime)
        {
            // The first night frame is recognised because _PeriodOfDay still says Dusk. That frame
            // switches characters, resets the round timer, unloads unused assets and starts the
            // night music.
            if (_PeriodOfDay == PeriodOfDayType.Dusk)
            {
                Pause();
                HLSingleton<GameController1>.Instance.SwitchChar();
                NightBegin();
                Resources.UnloadUnusedAssets();
                PlayNightBGM();
            }
            NightRoutine();
            // Enemies spawn every spawnEnemyInterval seconds of Time.time while it is night;
            // lastSpawnTime starts at 0.
            if (Time.time - lastSpawnTime > spawnEnemyInterval)
            {
                lastSpawnTime = Time.time;
                HLSingleton<GameController1>.Instance.SpawnEnemy();//预生成经灵
            }
        }
        else if (_CurTime < _DawnEndTime && _CurTime > _NightEndTime)
        {
            DawnRoutine();
        }
        else if (_CurTime > _DayEndTime && _CurTime < _DuskEndTime)
        {
            DuskRoutine();
            becomeNight = false;
        }
        else if (_CurTime >= _DawnEndTime && _PeriodOfDay == PeriodOfDayType.Dawn)
        {
            Pause();
            HLSingleton<GameController1>.Instance.SwitchChar();
            DayBegin();
            PlayDayBGM();
        }

    }
}
