/*
 * Treasure chest that opens once enough energy has been collected and the player character touches
 * it. Open plays the opening animation, effect and sound, then drops one item chosen by weighted
 * random from _DropList. A coroutine hides the model and the energy counter one second later.
 * Close shows the model again, and both methods are given to HLRecordableObject as callbacks.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class HLChest_2 : MonoBehaviour
{
	public enum HLChestStatus
	{
		Closed, Opened
	}
	private Animator _Animator;
	private GameObject _Model, FXActive, energyTip;
	public ParticleSystem _OpenEffect;
	public int ID;
	public List<HLItemController.HLItemID> _DropList;
	public List<int> _DropWeigh;
	private int allWeigh = 0;
	private AudioSource AudioChest;
	public int needEnergyCnt = 1;
	public int curEnergyCnt;
	public HLChestStatus Stat;

	void Awake()
	{
		_Model = transform.FindChild ("Model").gameObject;
		_Animator = _Model.GetComponent<Animator>();
		FXActive = _Model.transform.Find("FX_Active").gameObject;
		// The total is added into allWeigh once here, so later changes to _DropWeigh are not
		// reflected in it.
		GetAllWeigh ();
		Transform uiRoot = transform.Find ("UIRoot");
		energyTip = uiRoot.Find ("Sprite").gameObject;
	}

	void Start ()
	{
		AudioChest = GetComponent<AudioSource> ();
		HLRecordableObject ro = GetComponent<HLRecordableObject>();
		ro.Build(() => {
			Open();
		}, () => {
			Close();
		});
		Close();
	}

	void Update ()
	{
		// Once enough energy is collected, the active effect is shown and the counter hidden, until
		// the chest is opened.
		if (curEnergyCnt >= needEnergyCnt && Stat == HLChestStatus.Closed)
		{
			FXActive.SetActive (true);
			SetEnergyTipVisible(false);
		}
		// The energy counter is refreshed every frame, even while it is hidden.
		energyTip.GetComponent<HLChestEnergyTip>().SetEnergyCount (needEnergyCnt, curEnergyCnt);
	}

	void GetAllWeigh()
	{
		for (int i = 0; i < _DropWeigh.Count; i++)
		{
			allWeigh += _DropWeigh[i];
		}
	}

	HLItemController.HLItemID GetDropItem()
	{
		int weigh = HLUtil.Random (0, allWeigh);
		for (int i = 0; i < _DropList.Count; i++)
		{
			// Subtracts each weight from the roll in turn; with weights [2, 5] and a roll of 3, 3
			// - 2 = 1 and then 1 - 5 = -4, so the second item drops.
			if ((weigh -= _DropWeigh[i]) < 0)
			{
				return _DropList[i];
			}
		}
		// Reached only if the roll is not used up by the weights; None is then returned.
		return HLItemController.HLItemID.None;
	}
	
	public void Open()
	{
		// Guards against opening twice, for example through both the trigger and the recorded
		// callback.
		if (Stat == HLChestStatus.Opened)
		{
			return;
		}
		Stat = HLChestStatus.Opened;
		_Animator.SetBool("Opened", true);

		_OpenEffect.Play ();
		AudioChest.Play ();
		FXActive.SetActive (false);
		
		HLItemController.HLItemID newItem = GetDropItem ();

		GameObject obj = HLItemController.GetItemSphereInstance (newItem, 0);
		
		// The sphere's HLItemSphere component is replaced by HLItemSphere_2, which pops the item
		// out in place because PopRadius is zero.
		Destroy (obj.GetComponent<HLItemSphere> ());

		HLItemSphere_2 item = obj.AddComponent<HLItemSphere_2>();
		
		if (obj != null)
		{
			obj.transform.position = transform.position;
			item.PopRadius = 0.0f;
			item.Pop ();
		}
		
		HLRecordableObject ro = GetComponent<HLRecordableObject>();
		if (ro != null)
		{
			ro.Build(() => {
				Open();
			}, () => {
				Close();
			});
		}

		StartCoroutine (HideChestRoutine ());
	}

	IEnumerator HideChestRoutine()
	{
		yield return new WaitForSeconds(1.0f);
			
		_Model.SetActive(false);

		SetEnergyTipVisible (false);
	}
	
	public void Close()
	{
		// The model has to be reactivated because HideChestRoutine deactivated it after the
		// opening.
		_Model.SetActive(true);
		Stat = HLChestStatus.Closed;
		_Animator.SetBool("Opened", false);
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (Stat == HLChestStatus.Opened)
		{
			return;
		}
		if (other.GetComponent<BigDaddy_2>() != null)
		{
			// Touching the chest does nothing until curEnergyCnt reaches needEnergyCnt.
			if ( curEnergyCnt >= needEnergyCnt) {
				Open ();
			}
		}
	}

	public void SetEnergyTipVisible(bool isVisible)
	{
		energyTip.SetActive (isVisible);
	}
}
