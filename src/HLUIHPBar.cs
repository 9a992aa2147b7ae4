/*
 * Scales a bar child horizontally to show the parent creature's HP fraction. The update is skipped
 * while the renderer is off screen.
 */
using UnityEngine;

public class HLUIHPBar : MonoBehaviour {

    protected Transform bar;
    public float percentage = 0.5f;
    void Update()
    {
        //屏幕之外不计算血量
        if (!GetComponent<Renderer>().isVisible)
        {
            return;
        }
        SetPercentage(transform.parent.GetComponent<HLCreature>().HPPercentage);
    }
    void Awake()
    {
        bar = transform.FindChild("bar");
        Vector3 pos = bar.localPosition;
        // Sets the bar's x position to minus half its sprite width. The scale set later is applied
        // about that position.
        pos.x = -bar.GetComponent<SpriteRenderer>().sprite.bounds.size.x / 2;
        bar.localPosition = pos;
        SetPercentage(percentage);
    }
    public void SetPercentage(float Percentage)
    {
        // Values outside 0 to 1 are logged and ignored, which keeps the previous scale and
        // percentage.
        if (Percentage > 1.0f || Percentage < 0)
        {
            print("Illegal percentage:" + Percentage);
            return;
        }
        percentage = Percentage;
        Vector3 pos = bar.localScale;
        pos.x = percentage;
        bar.localScale = pos;
    }

    public float GetPercentage()
    {
        return percentage;
    }
}
