// Stand-in for NGUI's UIProgressBar (not available here): a 0..1 value (optionally in steps) whose change runs the onChange list.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Setting value clamps it to 0..1, snaps it to numberOfSteps when that is 2 or more, and, when
/// the value changed, runs onChange with UIProgressBar.current set to this bar.
/// </summary>
public class UIProgressBar : MonoBehaviour
{
    /// <summary>The bar whose onChange list is running, null otherwise.</summary>
    public static UIProgressBar current;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    /// <summary>0 or 1 for a continuous value, else the count of allowed positions.</summary>
    public int numberOfSteps = 0;

    [SerializeField]
    protected float mValue = 1f;

    public float value
    {
        get
        {
            if (numberOfSteps > 1)
            {
                return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
            }
            return mValue;
        }
        set
        {
            float before = this.value;
            mValue = Mathf.Clamp01(value);
            if (before != this.value && current == null)
            {
                current = this;
                try
                {
                    EventDelegate.Execute(onChange);
                }
                finally
                {
                    current = null;
                }
            }
        }
    }
}
