/*
 * A bar whose child named Bar is stretched along x to a fraction from 0 to 1, optionally tracking
 * an HLCreature's health every frame.
 */
using UnityEngine;

public class HLUIBar : MonoBehaviour
{
    private GameObject Bar;
    private float Percentage;

    /// <summary>
    /// 跟踪谁
    /// </summary>
    public GameObject _TrackTarget;

    void Awake()
    {
        Bar = transform.FindChild("Bar").gameObject;
    }

    public virtual void SetPercentage(float percentage)
    {
        // An out-of-range value is printed and ignored, leaving the bar and the stored value
        // unchanged.
        if (percentage > 1.0f || percentage < 0.0f)
        {
            print("Illegal percentage:" + percentage);
            return;
        }
        Percentage = percentage;
        Vector3 scale = Bar.transform.localScale;
        scale.x = percentage;
        Bar.transform.localScale = scale;

    }
    public virtual float GetPercentage()
    {
        return Percentage;
    }

    void Update()
    {
        //跟踪信息
        if (_TrackTarget != null)
        {
            if (_TrackTarget.GetComponent<HLCreature>().HP <= 0)
            {
                SetPercentage(0);
            }
            else
            {
                // For example, HP 30 of MaxHP 120 gives 0.25; HP of zero or less is forced to 0
                // above.
                SetPercentage((float)_TrackTarget.GetComponent<HLCreature>().HP / (float)_TrackTarget.GetComponent<HLCreature>().MaxHP);
            }
        }
    }

    public void RegistTrackTarget(GameObject target)
    {
        _TrackTarget = target;
    }
}
