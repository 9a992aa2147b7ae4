/*
 * Timed ground item on the ground-effect layer that plays its explode animation and sound once
 * TimeLeft seconds have elapsed. OnExplode only sets a flag. PostExplode leaves an optional ground
 * effect and destroys the object.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using PathologicalGames;
using DG.Tweening;

public class HLItemHidingFruit : MonoBehaviour
{
    public int damage = 0;
	public Material MatNormal;
	public Material MatExplode;

	public GameObject Model;
	public GameObject ExplodeEffectPrefab;

	public float radius = 3f;
	public float power = 10f;

	public bool triggered;
	public bool exploded;

	/// <summary>
	/// Triggers once, after this many seconds.
	/// </summary>
	public float TimeLeft = 0.3f;

	private AudioSource AudioExplode;

    void Start()
    {
        AudioExplode = GetComponent<AudioSource>();
        HLSingleton<HLSceneController>.Instance.AddObject(gameObject, HLSceneController.LayerType.GroundEffect);
    }

	public virtual void Trigger()
	{
		triggered = true;
		Model.GetComponent<Animator>().SetTrigger("ExplodeTrigger");
        AudioExplode.Play();
	}

	public virtual void PostExplode()
	{
		if (ExplodeEffectPrefab != null)
		{
			GameObject ExpEffect = (GameObject)GameObject.Instantiate(ExplodeEffectPrefab);
			Vector3 pos = transform.position;
			// The effect sits at height 0.01 below the item's horizontal position and keeps only
			// the item's yaw, so it lies flat.
			pos.y = 0.01f;
			ExpEffect.transform.position = pos;
			Vector3 rotation = transform.rotation.eulerAngles;
			rotation.x = 0;
			rotation.z = 0;
			ExpEffect.transform.eulerAngles = rotation;
			HLSingleton<HLSceneController>.Instance.AddObject(ExpEffect, HLSceneController.LayerType.GroundEffect);
		}
		Destroy(gameObject);
	}

	public virtual void OnExplode()
	{
		exploded = true;

	}

	protected void Update()
	{
		// TimeLeft keeps falling below zero, and triggered stops Trigger from running again.
		TimeLeft -= Time.deltaTime;
		if (TimeLeft < 0 && !triggered)
		{
			Trigger();
		}
	}
}
