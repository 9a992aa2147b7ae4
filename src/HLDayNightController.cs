/*
 * Drives a looping day, dusk, night and dawn clock that fades the lights, swaps the background
 * music and sky, and hands control between characters at the boundaries. Update advances _CurTime,
 * picks the phase from fixed end times set in Awake, and runs that phase's routine. At dusk's end
 * it pauses the clock and begins the night. At dawn's end it pauses again and zooms the camera in;
 * the camera's finish delegate calls SwitchChar, which restarts the day at zero. A finished night
 * round stops the clock while leaving the phase unchanged.
 */
using UnityEngine;
using System;

public class HLDayNightController : HLSingleton<HLDayNightController>
{
	public Light _DayLight;
    public GameObject directionalLight;
	public Light _NightLight; 
	private float _DayLightIntensity;
	private float _NightLightIntensity;
	
	public float _CurTime; // absolute time
	public float _DawnLength; // dawn phase length
	public float _DayLength; // day phase length
	public float _DuskLength; // dusk phase length
	private float _DayEndTime;
	private float _DuskEndTime;
	private float _NightEndTime;
    private float _DawnEndTime;

	public enum PeriodOfDayType {
		 None = 0, 
         Day = 1,
         Dusk = 2, 
		 Night = 3, 
		Dawn =4
	};
	public PeriodOfDayType _PeriodOfDay;
	
    public float _RoundTime; // round time
	public float _RoundTimeLeft;
	
	private bool _Paused;

    public AudioSource dayBGM;
    public AudioSource nightBGM;
    private float ambientIntensity;

	public GameObject replenishmentBag;

	void Awake ()
    {
        _DayLightIntensity = _DayLight.intensity;
		_NightLightIntensity = 0.0f;

		_CurTime = 0.0f;
		_DayEndTime = _DayLength;
		_DuskEndTime = _DayEndTime + _DuskLength;
        _RoundTime = _DuskEndTime;
        // Night plus dawn last as long as day plus dusk. With day 60, dusk 20 and dawn 10: day
        // ends at 60, dusk at 80, night at 150 and dawn at 160.
        _NightEndTime = _RoundTime * 2 - _DawnLength;

        _DawnEndTime = _NightEndTime + _DawnLength;
        _RoundTimeLeft = _RoundTime;
		_PeriodOfDay = PeriodOfDayType.Day;

        // The day light must have a child, taken here as the directional light that night switches
        // off.
        directionalLight = _DayLight.transform.GetChild(0).gameObject;

        // Any finished camera zoom-in calls SwitchChar, which is why SwitchChar checks for dawn
        // itself.
        HLSingleton<HLCameraController>.Instance.ZoomInFinishDelegate += SwitchChar;

        // The main camera needs at least two AudioSources: the first plays the day music and the
        // second the night music.
        AudioSource[] cameraAudios = Camera.main.GetComponents<AudioSource>();
        dayBGM = cameraAudios[0];
        nightBGM = cameraAudios[1];
        nightBGM.Pause();

        ambientIntensity = RenderSettings.ambientIntensity;
    }
	
	public void Pause()
	{
		_Paused = true;
	}

	public void Resume ()
	{
		_Paused = false;
	}

	public bool GetPaused()
	{
		return _Paused;
	}

	private void NightRoutine()
	{
		_PeriodOfDay = PeriodOfDayType.Night;

		if (_DayLight.intensity > 0.0f)
       {
            // Dims the day light by one unit per second. Once it is no longer positive, the
            // directional light and the ambient light are switched off.
            _DayLight.intensity -= Time.deltaTime;
        }
        else
        {
            directionalLight.gameObject.SetActive(false);
            RenderSettings.ambientIntensity = 0;
        }

        _NightLight.intensity = _NightLightIntensity;
	}

    public void DawnBegin()
    {
        HLSingleton<HLSkySphereController>.Instance.BeginDay();

        directionalLight.gameObject.SetActive(true);

        _PeriodOfDay = PeriodOfDayType.Dawn;
        Singleton<SkillDataManager>.Instance.DayRoundAddBloodTrigger();
        HLSingleton<HLSpawnEnemyController>.Instance.DaySpawnEnemyBegin();

        // Restores the ambient level captured in Awake, which night had set to zero.
        RenderSettings.ambientIntensity = this.ambientIntensity;
        if (dayNightChangeDelegate != null)
            dayNightChangeDelegate();
    }

	public void NightBegin()
	{
		HLSingleton<HLSkySphereController>.Instance.BeginNight();
		_PeriodOfDay = PeriodOfDayType.Night;
		// Starts the night's countdown from the full round length.
		_RoundTimeLeft = _RoundTime;

		NightRoutine();
		HLSingleton<HLSpawnEnemyController>.Instance.NightSpawnEnemyBegin();
		if (dayNightChangeDelegate != null)
			dayNightChangeDelegate();
    }

	private void DawnRoutine()
	{
        _PeriodOfDay = PeriodOfDayType.Dawn;
        _NightLight.intensity = _NightLightIntensity;
        // Ramps the day light linearly from 0 to full across dawn, reaching half at the midpoint.
        _DayLight.intensity = _DayLightIntensity * (_CurTime - _NightEndTime) / _DawnLength;

		if (HLSingleton<HLReplay>.Instance.LittleGirlShadow.activeSelf) {
			HLCharShadow shadow = HLSingleton<HLReplay>.Instance.LittleGirlShadow.GetComponent<HLCharShadow>();
			float intensity = shadow.lightIntensity*(1 - (_CurTime - _NightEndTime) / _DawnLength);
			shadow.SetLightIntensity (intensity);
		}
	}

	private void DayBegin()
	{
		_CurTime = 0.0f;
		_RoundTimeLeft = _RoundTime;
		girlChange = false;
		DayRoutine();
    }

	private void DayRoutine()
	{
        _PeriodOfDay = PeriodOfDayType.Day;
        _DayLight.intensity = _DayLightIntensity;
        _NightLight.intensity = 0.0f;
    }

	private void DuskRoutine()
	{
		_PeriodOfDay = PeriodOfDayType.Dusk;
        // The extra division by 1.1 leaves the day light at about 9% of full, not zero, when dusk
        // ends.
        _DayLight.intensity = _DayLightIntensity * (1-(_CurTime - _DayEndTime) / _DuskLength /1.1f);
        _NightLight.intensity = _NightLightIntensity * (_CurTime - _DayEndTime) / _DuskLength;
    }

	//play audio
    public void PlayDayBGM()
    {
        dayBGM.UnPause();
        nightBGM.Pause();
    }

   public  void PlayNightBGM()
    {
        nightBGM.UnPause();
        dayBGM.Pause();
    }


	public float girlChangeTime = 2.0f;
	void Update ()
	{
		// Game over, a win or a game pause freezes the clock without setting _Paused.
		if(HLSingleton<HLGameController>.Instance.IsWin || HLSingleton<HLGameController>.Instance.IsGameOver || HLSingleton<HLGameController>.Instance.isGamePause){
			return;
		}
		if (_Paused == true || HLSingleton<HLDebugController>.Instance._DebugEnabled == true)
			return;
		
		_RoundTimeLeft -= Time.deltaTime;	
	
		// When the night countdown runs out, the clock stops and the remaining time is clamped to
		// zero.
		if (_PeriodOfDay == PeriodOfDayType.Night && _RoundTimeLeft <= 0.0f)
		{
			Pause();
			if(_RoundTimeLeft < 0)
				_RoundTimeLeft = 0.0f;
		}
		

		_CurTime += Time.deltaTime;

		// All comparisons are strict, so a frame landing exactly on a phase end matches no branch.
		if (_CurTime < _DayEndTime)
		{
			DayRoutine();

		} else if (_CurTime > _DuskEndTime && _CurTime < _NightEndTime)
		{
			// The check that the phase is still dusk makes this transition run once. NightBegin
			// then sets the phase to night.
			if (_PeriodOfDay == PeriodOfDayType.Dusk) {
				if(changeNightDelegate != null)
					changeNightDelegate();

				Pause();

				girlChange = false;
				HLSingleton<HLGameController>.Instance.charLittleGirl.ChangeMaterial (nightMat);
				HLSingleton<HLGameController>.Instance.SwitchChar (true);
				NightBegin ();
				Resources.UnloadUnusedAssets ();
			}
			NightRoutine ();

        } else if (_CurTime < _DawnEndTime && _CurTime > _NightEndTime)
	    {
            DawnRoutine();
			// In the last girlChangeTime seconds of dawn the shadow flickers between material
			// sets; in the last seconds of dusk the girl does the same.
			if (_DawnEndTime - _CurTime <=girlChangeTime) {
				GirlChangeMatrial (nightMat,HLSingleton<HLReplay>.Instance.charLittleGirlShadow);
			}

        }
        else if (_CurTime > _DayEndTime && _CurTime < _DuskEndTime)
        {
            DuskRoutine();
			if (_DuskEndTime - _CurTime <=girlChangeTime) {
				GirlChangeMatrial (nightMat,HLSingleton<HLGameController>.Instance.charLittleGirl);
			}
        }
        else if (_CurTime >= _DawnEndTime && _PeriodOfDay == PeriodOfDayType.Dawn)
	    {
			// Freezes the clock and zooms in. The zoom's finish delegate runs SwitchChar, which
			// starts the next day.
			HLSingleton<HLCameraController>.Instance.ZoomIn(HLSingleton<HLCameraController>.Instance.ZoomInDistance, Time.deltaTime * 20.0f);

	  	    Pause ();
		   	Resources.UnloadUnusedAssets();
			HLSingleton<HLReplay>.Instance.charLittleGirlShadow.ChangeMaterial(dayMat);
          HLSingleton<HLSpawnItemController>.Instance.RefreshChest();

            if (changeDawnDelegate != null)
                changeDawnDelegate();

        }
	}
	 
    void SwitchChar()
    {
        // Acts only at dawn, because this also receives zoom-ins started by other code.
        if (_PeriodOfDay == PeriodOfDayType.Dawn)
        {
            HLSingleton<HLReplay>.Instance.StopRecord();
            HLSingleton<HLReplay>.Instance.LittleGirlShadow.SetActive(false);
			HLSingleton<HLGameController>.Instance.LittleGirl.transform.localScale = Vector3.one;
			Debug.LogWarning("SwitchChar");
            HLSingleton<HLGameController>.Instance.SwitchChar(false);

            DayBegin();

			SpawnReplenishmentBag();
        }
    }

	void SpawnReplenishmentBag()
	{
		if (Singleton<SkillDataManager>.Instance.EquipReplenishment())
		{
			var bigdaddy = HLSingleton<HLGameController>.Instance.BigDaddy.transform;
			var bag = Instantiate(replenishmentBag).transform;
			// Places the bag on the first ground block returned near the big daddy, so the query
			// must return at least one block.
			bag.transform.position = HLSingleton<HLMapController>.Instance.GetBlocksInRange(bigdaddy.position, HLMapGenerator.HLMapElementType.Ground, 1, 2)[0].transform.position;
			bag.transform.localScale = replenishmentBag.transform.localScale;
		}
	}



	//girl progress
	private float lastFlickerTime;
	public  bool girlChange = false;
	public Material[] dayMat;
	public Material[] nightMat;
	public  bool dayGirlChange = false;
	private float dayGirlChangeDra;

	public Action dayNightChangeDelegate;
	public Action changeNightDelegate;
	public Action changeDawnDelegate;
	

	public float delta =0.05f;
	float firstFlickerInterval = 0.5f;
	int flickerCount;

	Material[] curMt;
	void GirlChangeMatrial(Material[] m,HLCreature creature){
		if (!girlChange) {
			lastFlickerTime = Time.time;
			girlChange = true;
			creature.ChangeMaterial(m);
			curMt = m;
			flickerCount =0;
		}

		// The flicker interval shrinks by delta per flip. With the defaults it goes 0.5, 0.45 and
		// so on, reaching the 0.1 floor after eight flips.
		float interval = firstFlickerInterval - flickerCount*delta;
		if(interval <0.1f)  interval = 0.1f;
		
		if (Time.time - lastFlickerTime >= interval) {
			flickerCount++;
			lastFlickerTime = Time.time;

			// Detects the current set by comparing first elements only, then switches to the other
			// set.
			curMt = (curMt[0] == dayMat[0])?nightMat:dayMat;
			creature.ChangeMaterial(curMt);
		}
		
	
	}
}
