/*
 * Shows an icon sprite over an enemy that turns toward the main camera; SetSmiliesIcon picks the
 * sprite name from the icons list by index.
 */
using UnityEngine;
using System.Collections.Generic;

public class HLEnemySmilies : MonoBehaviour
{
    public GameObject enemy;

    UISprite smilies;
    public List<string> icons = new List<string>();

    void Awake()
    {
        Transform sprite = transform.FindChild("Sprite");
        smilies = sprite.GetComponent<UISprite>();
        sprite.GetComponent<LookAtTarget>().target = Camera.main.transform;
    }

    public void SetSmiliesIcon(int index)
    {
        smilies.spriteName = icons[index];
    }
}
