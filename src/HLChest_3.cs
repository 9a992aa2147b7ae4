/*
 * This chest opens when a BigDaddy_3 enters its trigger after enough energy has been collected.
 * Each frame, Update sends the energy counts to the HLChestEnergyTip, and once curEnergyCnt
 * reaches needEnergyCnt it turns on the activation effects and hides the tip. Open marks the chest
 * opened, plays its sound and spawns the first drop as an HLItemSphere_3 popping at the chest's
 * position. After one second it hides the model and the tip.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class HLChest_3 : MonoBehaviour
{
    public enum HLChestStatus
    {
        Closed,
        Opened,
    }

    private GameObject _Model;
    public  ParticleSystem _OpenEffect;
    public Int32 ID;
    public List<GameObject> _DropList;
    private Int32 allWeigh;
    private AudioSource AudioChest;
    public Int32 needEnergyCnt=1;
    public Int32 curEnergyCnt;
    private GameObject FXActive;

    private GameObject energyTip;

    public HLChestStatus Stat;

    void Awake()
    {
        // Requires the children Model/pot_jihuo and UIRoot/Sprite; Find returns null otherwise and
        // the .gameObject access throws.
        _Model = transform.FindChild("Model").gameObject;
        FXActive = _Model.transform.Find("pot_jihuo").gameObject;
        Transform uiRoot = transform.Find("UIRoot");
        energyTip = uiRoot.Find("Sprite").gameObject;
    }

	void Start ()
    {
        AudioChest = this.GetComponent<AudioSource>();
        // Close resets Stat to Closed at start, whatever value was set in the inspector.
        Close();
	}
	
	// Update is called once per frame
	void Update ()
    {
        
        // This runs every frame, including after the chest has opened.
        if (curEnergyCnt >= needEnergyCnt)
        {
            FXActive.SetActive(true);
            _OpenEffect.gameObject.SetActive(true);
            SetEnergyTipVisible(false);
        }
        energyTip.GetComponent<HLChestEnergyTip>().SetEnergyCount(needEnergyCnt, curEnergyCnt);
	}

    /// <summary>  
    /// 打开宝箱  
    /// </summary>  
    public void Open()
    {
        if (Stat == HLChestStatus.Opened)
        {
            return;
        }
        Stat = HLChestStatus.Opened;
        _OpenEffect.gameObject.SetActive(true);
        AudioChest.Play();
        FXActive.SetActive(false);
        // Only the first entry of _DropList is ever dropped.
        GameObject temp = GameObject.Instantiate(_DropList[0]) as GameObject;
        // Destroy takes effect at the end of the frame, so for that frame the object carries both
        // sphere components.
        UnityEngine.Object.Destroy(temp.GetComponent<HLItemSphere>());
        HLItemSphere_3 sphere = temp.AddComponent<HLItemSphere_3>();

        if (temp != null)
        {
            temp.transform.position = this.transform.position;
            // A PopRadius of 0 makes the drop pop at the chest's own position.
            sphere.PopRadius = 0;
            sphere.Pop();
        }
        StartCoroutine(HideChestRoutine());
    }

    IEnumerator HideChestRoutine()
    {
        yield return new WaitForSeconds(1);
        _Model.SetActive(false);
        SetEnergyTipVisible(false);
    }

    /// <summary>  
    /// 关闭宝箱  
    /// </summary>  
    public void Close()
    {
        _Model.SetActive(true);
        Stat = HLChestStatus.Closed;
    }

    void OnTriggerEnter(Collider other)
    {
        if (Stat == HLChestStatus.Opened)
        {
            return;
        }
        if(other.GetComponent<BigDaddy_3>() != null)
        {
            // Touching the chest before enough energy is collected does nothing. The check repeats
            // only on a new trigger entry.
            if(curEnergyCnt >= needEnergyCnt)
            {
                Open();
            }
        }
    }

    public void SetEnergyTipVisible(bool isVisible)
    {
        energyTip.SetActive(isVisible);
    }
}
