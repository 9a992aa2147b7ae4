/*
 * Shows a bold one-line tip that fades out. Show sets both alphas to 1.5, and Update lowers them
 * by speed per second until the sprite reaches 0, then hides the object.
 */
using UnityEngine;

public class ScreenUITip : HLSingleton<ScreenUITip>
{
    public UISprite sprite;
    public UILabel contentLabel;

    private bool fadeOut;
    private float t;
    public float speed = 1;

    void Start()
    {
        ScreenUITip screenTip = ScreenUITip.Instance;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示
    /// </summary>
    /// <param name="content"></param>
    public void Show(string content)
    {
        gameObject.SetActive(true);
        // With speed 1, the fade takes 1.5 s; calling Show again restarts it.
        t = 1.5f;
        sprite.alpha = t;
        contentLabel.alpha = t;
        contentLabel.text = "[b]" + content + "[-]";
        fadeOut = true;
    }

    void Update()
    {
        if (fadeOut)
        {
            // The fade uses scaled time, so it stops while timeScale is 0.
            t -= Time.deltaTime * speed;
            sprite.alpha = t;
            contentLabel.alpha = t;
            if (sprite.alpha <= 0)
            {
                fadeOut = false;
                gameObject.SetActive(false);
            }
        }
    }
}
