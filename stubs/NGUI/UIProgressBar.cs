// Stand-in for NGUI's UIProgressBar (not available here): a 0..1 value whose change runs the onChange list.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Setting value clamps it to 0..1 and, when the value changed, runs onChange (not while another
/// bar's onChange is running).
/// </summary>
public class UIProgressBar : MonoBehaviour
{
    /// <summary>The bar whose onChange list is running, null otherwise.</summary>
    static UIProgressBar current;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField]
    private float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float before = mValue;
            mValue = Mathf.Clamp01(value);
            if (before != mValue && current == null)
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
