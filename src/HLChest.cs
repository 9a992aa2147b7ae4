using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Treasure chest of the main levels. HLSpawnItemController places the "SamllChest",
/// "MiddleChest" and "BigChest" prefabs; BigDaddy opens a chest by touching it, and it drops one
/// item from the dungeon's chestDropList, picked with the weights of its size.
/// </summary>
public class HLChest : MonoBehaviour
{
    public enum ChestType
    {
        small,
        middle,
        big
    }

    public enum HLChestStatus
    {
        Closed,
        Opened
    }

    /// <summary>
    /// Chests alive in the level: each chest counts itself in Start and out when opened.
    /// HLSpawnItemController only adds a chest while fewer than its limit are alive, and resets
    /// the count when the level ends.
    /// </summary>
    public static int chestAllCount = 0;

    public ChestType chestType;
    public HLChestStatus Stat;

    private GameObject _Model;
    private Animator _Animator;
    private GameObject energyTip;
    private AudioSource AudioChest;

    /// <summary>
    /// dropList and dropWeigh are paired by index, as in HLItemJar.
    /// </summary>
    private List<GameObject> dropList;
    private List<int> dropWeigh;
    private int allWeigh = 0;

    void Awake()
    {
        _Model = transform.Find("Model").gameObject;
        _Animator = _Model.GetComponent<Animator>();
        // The tip is optional: without "UIRoot/Sprite" SetEnergyTipVisible does nothing.
        Transform uiRoot = transform.Find("UIRoot");
        if (uiRoot != null && uiRoot.Find("Sprite") != null)
        {
            energyTip = uiRoot.Find("Sprite").gameObject;
        }
        dropList = Singleton<CutSceneManager>.Instance.GetCurDungeonData.chestDropList;
    }

    void Start()
    {
        AudioChest = GetComponent<AudioSource>();
        HLSingleton<HLSceneController>.Instance.AddObject(gameObject, HLSceneController.LayerType.Chests);
        SetChestDropWeigh();
        GetAllWeigh();
        chestAllCount++;
        Close();
    }

    void SetChestDropWeigh()
    {
        if (chestType == ChestType.small)
        {
            dropWeigh = Singleton<CutSceneManager>.Instance.GetCurDungeonData.smallChestDropWeigh;
        }
        else if (chestType == ChestType.middle)
        {
            dropWeigh = Singleton<CutSceneManager>.Instance.GetCurDungeonData.middleChestDropWeigh;
        }
        else if (chestType == ChestType.big)
        {
            dropWeigh = Singleton<CutSceneManager>.Instance.GetCurDungeonData.bigChestDropWeigh;
        }
    }

    void GetAllWeigh()
    {
        allWeigh = 0;
        for (int i = 0; i < dropWeigh.Count; i++)
        {
            allWeigh += dropWeigh[i];
        }
    }

    GameObject GetDropItem()
    {
        // Weighted pick: weights 5,3,2 and a roll of 6 leave 1 after the first weight and -2 after
        // the second, so the second item drops.
        int weigh = HLUtil.Random(0, allWeigh);
        for (int i = 0; i < dropList.Count && i < dropWeigh.Count; i++)
        {
            if ((weigh -= dropWeigh[i]) < 0)
            {
                return dropList[i];
            }
        }
        // Only reached when the weights are empty or sum to 0.
        return null;
    }

    public void Open()
    {
        if (Stat == HLChestStatus.Opened)
        {
            return;
        }
        // Stat is set first, so a second touch in the same frame returns early.
        Stat = HLChestStatus.Opened;
        if (_Animator != null)
        {
            _Animator.SetBool("Opened", true);
        }
        if (AudioChest != null)
        {
            AudioChest.Play();
        }
        chestAllCount--;

        GameObject dropItem = GetDropItem();
        if (dropItem != null)
        {
            GameObject item = (GameObject)GameObject.Instantiate(dropItem);
            item.transform.position = transform.position;
            // A zero radius pops the item on the chest's spot; Pop puts it in the Items layer.
            item.GetComponent<HLItemSphere>().PopRadius = 0;
            item.GetComponent<HLItemSphere>().Pop(false);
        }

        StartCoroutine(HideChestRoutine());
    }

    IEnumerator HideChestRoutine()
    {
        // The one-second wait lets the open animation and sound play before the chest goes.
        yield return new WaitForSeconds(1.0f);
        SetEnergyTipVisible(false);
        Destroy(gameObject);
    }

    public void Close()
    {
        _Model.SetActive(true);
        Stat = HLChestStatus.Closed;
        if (_Animator != null)
        {
            _Animator.SetBool("Opened", false);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (Stat == HLChestStatus.Opened)
        {
            return;
        }
        if (other.GetComponent<HLCharBigDaddy>() != null)
        {
            Open();
        }
    }

    public void SetEnergyTipVisible(bool isVisible)
    {
        if (energyTip != null)
        {
            energyTip.SetActive(isVisible);
        }
    }
}
