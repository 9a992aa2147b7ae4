/*
 * Shows one heart's fill by choosing the sprite at _ImageList[HP], where HP is the amount held in
 * this heart.
 */
using UnityEngine;
using System.Collections.Generic;

public class HLUIHeart : MonoBehaviour {
    private UISprite _Image;
    public int _HPPerHeart;
    private int _HP;
    public float width;

	public List<string> _ImageList;
	
    void Awake()
    {
        _Image = transform.Find("Sprite").GetComponent<UISprite>();
    }
    public void SetHP(int HP)
    {
        if (_Image == null)
        {
            return;
        }
        // HP above _HPPerHeart is logged and rejected. The loop matches index to HP, so an HP of 2
        // shows entry 2, while an HP at or past the list count leaves the sprite as it was.
        if (HP > _HPPerHeart)
        {
            Debug.LogError("Illegal HP set in HLUIHeart:" + HP + "/" + _HPPerHeart);
            return;
        }
        _HP = HP;
        for (int i = 0; i <_ImageList.Count; i++)
        {
            if (i == _HP)
            {
                _Image.spriteName = _ImageList[i];
                break;
            }
        }
    }
}
