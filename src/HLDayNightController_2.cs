/*
 * Singleton that runs a repeating day, dusk, night and dawn cycle driven by _CurTime. For each
 * phase it sets the light intensities, swaps the background music, and tells GameController to
 * spawn enemies and switch characters. Awake derives the phase end times once from the lengths set
 * in the inspector, and Update selects the phase by comparing _CurTime with them. Nothing advances
 * until GameController's startTime is set, and while its isGamePause flag is true.
 */
using UnityEngine;

public class HLDayNightController_2 : HLSingleton<HLDayNightController_2>
{
	public enum PeriodOfDayType
	{
		None, Day, Dusk, Night, Dawn
	}
	public Light _DayLight;	
	public GameObject directionalLight;
	public Light _NightLight;
	private float _DayLightIntensity;	
	private float _NightLightIntensity;
	public float _CurTime;
	public float _DayLength = 20.0f;
	public float _DawnLength;
	public float _DuskLength;
	private float _DayEndTime;
	private float _DuskEndTime;
	private float _NightEndTime;
	private float _DawnEndTime;
	public PeriodOfDayType _PeriodOfDay;
	public float _RoundTime;
	public float _RoundTimeLeft;
	private bool _Paused;
	private bool becomeNight = false;
	public AudioSource dayBGM;
	public AudioSource nightBGM;
	private float lastSpawnTime;

	public float spawnEnemyInterval = 5;
	private float ambientIntensity;
	void Awake ()
	{
		_DayLightIntensity = _DayLight.intensity;
		_NightLightIntensity = 0.0f;
		_CurTime = 0.0f;
		_DayEndTime = _DayLength;
		_DuskEndTime = _DayEndTime + _DuskLength;
		_RoundTime = _DuskEndTime;
		// Timeline example with day 20, dusk 5 and dawn 5: day ends at 20, dusk at 25, and
		// _RoundTime is 25; night ends at 25 × 2 − 5 = 45 and dawn at 50.
		_NightEndTime = _RoundTime * 2.0f - _DawnLength;
		_DawnEndTime = _NightEndTime + _DawnLength;
		_RoundTimeLeft = _RoundTime;
		_PeriodOfDay = PeriodOfDayType.Day;
		directionalLight = _DayLight.transform.GetChild (0).gameObject;
		ambientIntensity = RenderSettings.ambientIntensity;
		// Relies on the main camera having at least two AudioSources: the first is used for day
		// music and the second for night music.
		AudioSource[] sounds = Camera.main.GetComponents<AudioSource> ();
		dayBGM = sounds [0];
		nightBGM = sounds [1];
		nightBGM.Pause ();
	}

	public void Pause ()
	{
		_Paused = true;
	}
	
	public void Resume ()
	{
		_Paused = false;
	}
	
	public bool GetPaused ()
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

	void NightRoutine ()
	{
		_PeriodOfDay = PeriodOfDayType.Night;
		if (_DayLight.intensity > 0.0f)
		{
			// Fades the day light by one intensity unit per second; once it reaches zero, the
			// directional light is disabled and ambient light turned off.
			_DayLight.intensity -= Time.deltaTime;
		}
		else
		{
			directionalLight.gameObject.SetActive (false);
			RenderSettings.ambientIntensity = 0;
		}
		_NightLight.intensity = _NightLightIntensity;		
	}

	public void DawnBegin()
	{
		HLSingleton<HLSkySphereController>.Instance.BeginDay ();

		directionalLight.gameObject.SetActive (true);
		_PeriodOfDay = PeriodOfDayType.Dawn;
		RenderSettings.ambientIntensity = ambientIntensity;
	}

	public void NightBegin()
	{
		HLSingleton<HLSkySphereController>.Instance.BeginNight ();

		_PeriodOfDay = PeriodOfDayType.Night;
		_RoundTimeLeft = _RoundTime;
		NightRoutine ();
	}

	void DawnRoutine ()
	{
		_PeriodOfDay = PeriodOfDayType.Dawn;
		_NightLight.intensity = _NightLightIntensity;
		// Ramps the day light up from zero at _NightEndTime to full at _DawnEndTime; with dawn 5,
		// at 2.5 seconds in, it is at half intensity.
		_DayLight.intensity = _DayLightIntensity * (_CurTime - _NightEndTime) / _DawnLength;	
	}

	void DayBegin()
	{
		directionalLight.gameObject.SetActive (true);
		_CurTime = 0;
		DayRoutine();
	}
	void DayRoutine ()
	{
		_PeriodOfDay = PeriodOfDayType.Day;
		_DayLight.intensity = _DayLightIntensity;	
		_NightLight.intensity = 0.0f;
	}
	
	void DuskRoutine ()
	{
		_PeriodOfDay = PeriodOfDayType.Dusk;
		// The extra division by 1.3 keeps the day light above zero at the end of dusk: it reaches
		// 1 − 1/1.3 ≈ 0.23 of full, for example, and 0.62 of full halfway through.
		_DayLight.intensity = _DayLightIntensity * (1.0f - (_CurTime - _DayEndTime) / _DuskLength / 1.3f);	
		_NightLight.intensity = _NightLightIntensity * (_CurTime - _DayEndTime) / _DuskLength;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!HLSingleton<GameController>.Instance.startTime) {
			return;
		}
		// The pause state is copied from GameController each frame, so a Pause call from this
		// class lasts only until the next Update.
		_Paused = HLSingleton<GameController>.Instance.isGamePause;
		if (_Paused)
		{
			return;
		}		
		_RoundTimeLeft -= Time.deltaTime;
		// Once the night countdown runs out, it is clamped at zero rather than going negative.
		if (_PeriodOfDay == PeriodOfDayType.Night && _RoundTimeLeft <= 0.0f)
		{
			Pause();
			if (_RoundTimeLeft < 0.0f)
			{
				_RoundTimeLeft = 0.0f;
			}
		}			
		_CurTime += Time.deltaTime;
		if (_CurTime < _DayEndTime)
		{
				DayRoutine ();
				// Spawns enemies once, in the last five seconds of the day; becomeNight blocks
				// repeats and is cleared during dusk.
				if (_CurTime > _DayEndTime - 5f && !becomeNight) {
				Debug.Log("become night");
					becomeNight = true;
					HLSingleton<GameController>.Instance.SpawnEnemy();
				}
		}
		else if (_CurTime > _DuskEndTime && _CurTime < _NightEndTime)
		{
			// Still being in Dusk marks the first night frame, so the character switch, the night
			// setup, the asset unload and the music change each run once per night.
			if (_PeriodOfDay == PeriodOfDayType.Dusk) {
				Pause();
				HLSingleton<GameController>.Instance.SwitchChar();
				NightBegin ();
				Resources.UnloadUnusedAssets();
				PlayNightBGM();
			}

			NightRoutine ();
			// During the night, enemies spawn every spawnEnemyInterval seconds of real time.
			if (Time.time - lastSpawnTime > spawnEnemyInterval) {
				lastSpawnTime = Time.time;
				HLSingleton<GameController>.Instance.SpawnEnemy();
			}

		}
		else if (_CurTime < _DawnEndTime && _CurTime > _NightEndTime)
		{
			DawnRoutine ();
		}
		else if (_CurTime > _DayEndTime && _CurTime < _DuskEndTime)
		{
			DuskRoutine ();
			becomeNight = false;
		}
		else if (_CurTime >= _DawnEndTime && _PeriodOfDay == PeriodOfDayType.Dawn)
		{
			Pause();
			HLSingleton<GameController>.Instance.SwitchChar();
			
			DayBegin ();
			PlayDayBGM();
		}
	}
}
