/*
 * Pins a detector item to the follow target's horizontal position at the item's own height.
 * Outside shadow mode it also turns the item to face the map's finish block. UpdateAnimation turns
 * a distance into fan speed, idle state and effect visibility.
 */
using UnityEngine;

public class HLDetector : HLItem
{

	private float LifeTime = 0;
	public float StartRotateDistance;
	public float MaxRotateSpeedDistance;

	public Animator FanAnimator;
	public Animator FanBaseAnimator;

	public GameObject EffectModel;

    public GameObject FollowTarget;

	private void Awake()
    {
        FollowTarget = HLSingleton<HLGameController>.Instance.LittleGirl;
	}

	/// <summary>
	/// With StartRotateDistance 10 and MaxRotateSpeedDistance 2, distance 6 gives speed 1 - (6-2)/8
	/// = 0.5, not idle, effect hidden. Distance 1 gives speed 1 with the effect shown. Distance 10
	/// or more gives speed 1, idle, effect hidden.
	/// </summary>
	private void UpdateAnimation(float unitDistance)
	{
        float newSpeed = 0f;
        bool newIsIdle = true;
		if(unitDistance < StartRotateDistance)
		{
            newIsIdle = false;
            EffectModel.SetActive(true);
			if(unitDistance >= MaxRotateSpeedDistance)
			{
                EffectModel.SetActive(false);
                newSpeed = 1.0f - (unitDistance - this.MaxRotateSpeedDistance) / (StartRotateDistance - MaxRotateSpeedDistance);
			}
			else
			{
                EffectModel.SetActive(true);
				newSpeed = 1f;
			}
		}
        else
        {
            newSpeed = 1f;
            EffectModel.SetActive(false);
        }

		if (FanAnimator != null && FanBaseAnimator != null)
		{
			FanAnimator.speed = newSpeed;
			FanBaseAnimator.speed = newSpeed;
			FanAnimator.SetBool("IsIdle", newIsIdle);
			FanBaseAnimator.SetBool("IsIdle", newIsIdle);
		}
	}

	private void Update()
	{
		Vector3 pos = FollowTarget.transform.position;
		pos.y = base.transform.position.y;
		base.transform.position = pos;

		if (!_ShadowMode)
		{
			base.transform.LookAt(HLSingleton<HLMapController>.Instance.FinishBlock.transform.position);
		}
	}


}
