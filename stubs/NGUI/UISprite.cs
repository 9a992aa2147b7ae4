// Stand-in for NGUI's UISprite (not available here): a sprite widget holding its atlas and sprite name; MakePixelPerfect takes the size from the atlas.
using UnityEngine;

/// <summary>
/// Shows the sprite spriteName of atlas. Nothing is drawn; the name, fill, colour and size are
/// kept so that scripts and a printout can read them.
/// </summary>
public class UISprite : UIBasicSprite
{
    [SerializeField]
    UIAtlas mAtlas;

    [SerializeField]
    string mSpriteName;

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set
        {
            if (mAtlas != value)
            {
                mAtlas = value;
                MarkAsChanged();
            }
        }
    }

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

    /// <summary>The atlas entry of spriteName, or null when there is none.</summary>
    public UISpriteData GetAtlasSprite()
    {
        return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
    }

    /// <summary>
    /// Snaps to whole pixels and, when the atlas knows the sprite, takes the sprite's own size.
    /// </summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        UISpriteData sprite = GetAtlasSprite();
        if (sprite != null)
        {
            width = sprite.width;
            height = sprite.height;
        }
    }
}
