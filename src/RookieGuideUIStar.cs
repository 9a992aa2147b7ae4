/*
 * Shows collected stars as a count label and a fill bar.
 */
using UnityEngine;

public class RookieGuideUIStar : MonoBehaviour
{

    UILabel starCount;
    UISprite slider;
    int curStarNums = 0;
    public int maxStarCount = 1;
    // Use this for initialization
    void Start()
    {
        starCount = transform.FindChild("Count").GetComponent<UILabel>();
        slider = transform.FindChild("Slider").GetComponent<UISprite>();
        slider.fillAmount = 0;
        starCount.text = curStarNums + "/" + maxStarCount;
    }

    public void AddStar()
    {
        curStarNums++;
        // Extra stars are capped: with maxStarCount 1 the first call shows 1/1 with fill 1, and
        // later calls leave it there.
        if (curStarNums > maxStarCount)
        {
            curStarNums = maxStarCount;
        }
        starCount.text = curStarNums + "/" + maxStarCount;
        slider.fillAmount = (float)(curStarNums) / maxStarCount;
    }
}
