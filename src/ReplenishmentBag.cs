using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A bag that opens when a character touches it and spawns one item picked by weight from
/// _DropList. Awake caches the model and animator and creates a tip label with a localized name;
/// Start sums the weights and shows the label. Open guards against a second call, creates the
/// chosen prefab at the bag's position, pops it as a bag drop and destroys the bag.
/// </summary>
public class ReplenishmentBag : MonoBehaviour
{
    public string itemName;
    private Animator _Animator;
    private GameObject _Model;
    public List<GameObject> _DropList;
    public List<int> _DropWeigh;
    /// <summary>
    /// Sum of _DropWeigh, computed once in Start; _DropWeigh[i] belongs to _DropList[i].
    /// </summary>
    private int allWeigh;

    private bool isOpening = false;
    public AudioSource AudioOpen;

    public GameObject dropItemTips;
    private ItemDropTips tip;

    void Awake()
    {
        _Model = transform.FindChild("Model").gameObject;
        _Animator = _Model.GetComponent<Animator>();
        dropItemTips = Instantiate(Resources.Load<GameObject>("Prefabs/ItemDropTips"));
        tip = dropItemTips.GetComponentInChildren<ItemDropTips>();
        itemName = "[b]"+Singleton<LanguageManager>.Instance.GetLanguageString(131)+"[-]";
    }

    void Start()
    {
        GetAllWeigh();
        SetTips();
    }

    private void SetTips()
    {
        if (!string.IsNullOrEmpty(itemName))
        {
            dropItemTips.transform.parent = _Model.transform;
            dropItemTips.transform.position = transform.position + new Vector3(0, 1, 0);
            tip.SetContents(itemName, 0, 0);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void GetAllWeigh()
    {
        for(int i = 0; i < _DropWeigh.Count;++i)
        {
            allWeigh += _DropWeigh[i];
        }
    }

    private GameObject GetDropItem()
    {
        int rand = HLUtil.Random( 0, allWeigh);
        for(int i = 0;i < _DropList.Count;++i)
        {
            // Weights are subtracted in order until the roll falls below zero; with weights 2 and
            // 3, a roll of 1 picks the first and 2 the second.
            rand -= _DropWeigh[i];
            if (rand < 0)
            {
                return _DropList[i];
            }
        }
        // Reached when the roll never drops below zero, for example with an empty list; Open then
        // spawns nothing but still removes the bag.
        return null;
    }

    public void Open()
    {
        if (isOpening)
        {
            return;
        }
        isOpening = true;
        GameObject go = GetDropItem();
        if (go != null)
        {
            GameObject newGo = Instantiate(go);
            newGo.transform.position = transform.position;
            // The prefab must carry an HLItemSphere; passing true keeps it off the scene
            // controller's Items layer.
            newGo.GetComponent<HLItemSphere>().Pop(true);
        }
        Destroy(gameObject);
    }

    void OnTriggerEnter(Collider other)
    {
        // Any collider with an HLMainCharacter opens the bag; the tag is not checked.
        if(other.GetComponent<HLMainCharacter>() != null )
        {
            Open();
        }
    }
}
