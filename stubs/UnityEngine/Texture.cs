// Stand-in for UnityEngine's Texture, Texture2D and Sprite (no engine here): no pixels; a sprite has its bounds in world units.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
        }
    }

    public sealed class Sprite : Object
    {
        private Bounds m_Bounds;

        private Sprite()
        {
        }

        // Unity's way to make a sprite from code (here for the host's prefabs): the rect of the texture in pixels,
        // the pivot as a fraction of the rect, pixelsPerUnit pixels to a world unit.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            Sprite sprite = new Sprite();
            float ppu = pixelsPerUnit > 0f ? pixelsPerUnit : 100f;
            Vector3 size = new Vector3(rect.width / ppu, rect.height / ppu, 0f);
            Vector3 center = new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0f);
            sprite.m_Bounds = new Bounds(center, size);
            if (texture != null)
            {
                sprite.name = texture.name;
            }
            return sprite;
        }

        // The sprite's box in its own space, in world units.
        public Bounds bounds
        {
            get { return m_Bounds; }
        }
    }
}
