// Stand-in for NGUI's UIAtlas (not available here): the list of named sprites with their pixel sizes; there is no texture.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An atlas as the sprites see it: sprite names and their sizes, which UISprite.MakePixelPerfect
/// uses. The host fills spriteList as the atlas asset would.
/// </summary>
public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    /// <summary>The sprite of that name, or null when the atlas has none.</summary>
    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        foreach (UISpriteData sprite in spriteList)
        {
            if (sprite != null && sprite.name == name)
            {
                return sprite;
            }
        }
        return null;
    }
}

/// <summary>One sprite of an atlas: its name and size in pixels.</summary>
[Serializable]
public class UISpriteData
{
    public string name = "Sprite";

    public int width = 0;

    public int height = 0;

    public UISpriteData()
    {
    }

    public UISpriteData(string name, int width, int height)
    {
        this.name = name;
        this.width = width;
        this.height = height;
    }
}
