// Stand-in for NGUI's UISprite (not available here): a sprite widget holding its sprite name.
using UnityEngine;

/// <summary>
/// Shows the sprite spriteName. Nothing is drawn; the name, fill, colour and size are
/// kept so that scripts and a printout can read them.
/// </summary>
public class UISprite : UIBasicSprite
{
    [SerializeField]
    string mSpriteName;

    public string spriteName
    {
        get { return mSpriteName; }
        set
        {
            if (mSpriteName != value)
            {
                mSpriteName = value;
                MarkAsChanged();
            }
        }
    }
}
