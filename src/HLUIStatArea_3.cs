/*
 * Mirrors GameController1's HP and MaxHp as a row of heart icons every frame. Each heart holds
 * _HPPerHeart points. SetMaxHP grows or shrinks the list to the rounded-up count of MaxHP divided
 * by _HPPerHeart, and SetHP fills the hearts with the current HP starting from the first one. Each
 * new heart is placed to the right of the hearts already present, at an offset equal to the sum of
 * their widths.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class HLUIStatArea_3 : MonoBehaviour
{
    private int _HP;
    private int _MaxHP;
    private List<HLUIHeart> _HeartList;
    public int _HPPerHeart = 2; //每半条血为1个HP，为了方便血量上的计算，将 HP 放大 _HPPerHeart 倍进行计算

    void Awake()
    {
        _HeartList = new List<HLUIHeart>();
    }

    void Start()
    {
    }

    void Update()
    {
        int hp = HLSingleton<GameController1>.Instance.HP;
        int maxhp = HLSingleton<GameController1>.Instance.MaxHp;
        SetMaxHP(maxhp);
        SetHP(hp); 
    }

    public void SetHP(int HP)
    {
        _HP = HP;
        UpdateHeartList();
    }

    public void SetMaxHP(int MaxHP)
    {
        // HP is clamped to the new maximum before the hearts are rebuilt.
        if (MaxHP < _HP)
        {
            SetHP(MaxHP);
        }
        _MaxHP = MaxHP;

        //改变 heart List
        int heartCountDiff = _MaxHP / _HPPerHeart - _HeartList.Count;
        if (_MaxHP % _HPPerHeart > 0)
        {
            heartCountDiff++;
        }
        if (heartCountDiff > 0)
        {
            for (int i = 0; i < heartCountDiff; i++)
            {
                AddHeart();
            }
        }
        else
            if (heartCountDiff < 0)
            {
                for (int i = 0; i > heartCountDiff; i--)
                {
                    RemoveHeart();
                }
            }
        UpdateHeartList();
    }

    private void UpdateHeartList()
    {
        // Example: HP 5 across 4 hearts of 2 fills them as 2, 2, 1, 0.
        int h = _HP;
        foreach (var heart in _HeartList)
        {
            if (h >= _HPPerHeart)
            {
                heart.SetHP(_HPPerHeart);
            }
            else
                if (h > 0 && h < _HPPerHeart)
                {
                    heart.SetHP(h);
                }
                else
                {
                    heart.SetHP(0);
                }
            h -= _HPPerHeart;
        }
    }

    private void AddHeart()
    {
        GameObject heartObj = HLSingleton<HLPrefabController>.Instance.GetInstance(HLPrefabController.HLPrefabType.UIHeart);
        heartObj.transform.SetParent(transform);
        Vector3 pos = Vector3.zero;

        float width = 0;
        foreach (var item in _HeartList)
        {
            width += item.width;
        }
        pos.x = width;
        heartObj.transform.localPosition = pos;
        heartObj.transform.localScale = new Vector3(1, 1, 1);
        HLUIHeart heart = heartObj.GetComponent<HLUIHeart>();
        heart._HPPerHeart = _HPPerHeart;
        _HeartList.Add(heart);
    }

    private void RemoveHeart()
    {
        if (_HeartList.Count < 1)
        {
            return;
        }
        // Hearts are removed from the end, so the positions of the remaining hearts stay valid.
        HLUIHeart heart = _HeartList[_HeartList.Count - 1];
        _HeartList.Remove(heart);
        Destroy(heart.gameObject);
        
    }
}
