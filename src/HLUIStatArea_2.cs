/*
 * Draws the player's HP as a row of hearts, each worth _HPPerHeart points. Every frame Update
 * reads HP from GameController and uses a fixed maximum of 8. SetMaxHP adds or removes hearts at
 * the end of the row, and UpdateHeartList fills them left to right.
 */
using UnityEngine;
using System.Collections.Generic;

public class HLUIStatArea_2 : MonoBehaviour
{
    int _HP;
    int _MaxHP;
    List<HLUIHeart> _HeartList;
    public int _HPPerHeart = 2;

    void Awake()
    {
        _HeartList = new List<HLUIHeart>();
    }
    
	void Start ()
    {
	}

	void Update () {
        int HP =HLSingleton<GameController>.Instance.HP;
        int MaxHP = 8;
		    SetMaxHP(MaxHP);

		        SetHP(HP);
         
    }
    
    public void SetHP(int HP)
    {
        _HP = HP;
        UpdateHeartList();
    }
    
    public void SetMaxHP(int MaxHP)
    {
        if (MaxHP < _HP)
        {
            SetHP(MaxHP);
        }

        _MaxHP = MaxHP;
        // Hearts needed is MaxHP divided by _HPPerHeart, rounded up: MaxHP 8 at 2 per heart needs
        // 4, and MaxHP 7 needs 3 plus 1, also 4.
        int deltaHeartNum = _MaxHP/_HPPerHeart - _HeartList.Count;
        
        if (_MaxHP % _HPPerHeart > 0)
        {
            deltaHeartNum ++;
        }
        
        if (deltaHeartNum > 0)
        {
            for(int i = 0; i < deltaHeartNum; ++i)
            {
                AddHeart();
            }
        } 
        else if (deltaHeartNum < 0)
        {
            // Counts down to the negative delta, so it removes exactly that many hearts.
            for(int i = 0; i > deltaHeartNum; --i)
            {
                RemoveHeart();
            }
        }
        
        UpdateHeartList();
    }
    
    void UpdateHeartList()
    {
        // Fills hearts in order: HP 5 at 2 per heart gives 2, 2, 1, 0.
        int remainHP = _HP;
        foreach(HLUIHeart heart in _HeartList)
        {
            if (remainHP >= _HPPerHeart)
            {
                heart.SetHP(_HPPerHeart);
            } else if (remainHP > 0 && remainHP < _HPPerHeart)
            {
                heart.SetHP(remainHP);
            } else
            {
                heart.SetHP(0);
            }
            
            remainHP -= _HPPerHeart;
        }
    }
    
    void AddHeart()
    {
        GameObject heartObj = HLSingleton<HLPrefabController>.Instance.GetInstance(HLPrefabController.HLPrefabType.UIHeart);
        heartObj.transform.SetParent(transform);
        Vector3 pos = Vector3.zero;
        float width = 0;

        foreach(HLUIHeart heart in _HeartList)
        {
            width += heart.width;
        }
        
        // Each new heart is placed after the summed widths of the existing hearts.
        pos.x = width;
        heartObj.transform.localPosition = pos;

        Vector3 scale = new Vector3(1, 1, 1);
        heartObj.transform.localScale = scale;
        
        HLUIHeart heartUIst = heartObj.GetComponent<HLUIHeart>();
        heartUIst._HPPerHeart = _HPPerHeart;
        
        _HeartList.Add(heartUIst);
    }
    
    void RemoveHeart()
    {
        if (_HeartList.Count < 1)
        {
            return;
        }

        // Hearts are always taken from the end, the reverse of the order in which AddHeart appends
        // them.
        HLUIHeart heart = _HeartList[_HeartList.Count - 1];
        _HeartList.Remove(heart);
        GameObject.Destroy(heart.gameObject);
    }
}
