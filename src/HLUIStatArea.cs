/*
 * Mirrors the player's HP as a row of heart widgets, each holding _HPPerHeart points. It
 * subscribes to GameDataManager's HP change delegate in Start and unsubscribes in OnDestroy. Each
 * change resizes the heart row to the maximum HP, refills the hearts and plays a scale tween.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Provides the functionality to maintain the stat, ex. HP.
/// </summary>
public class HLUIStatArea : MonoBehaviour {
	/// <summary>
	/// Must be above zero, since SetMaxHP divides by it.
	/// </summary>
	public int _HPPerHeart = 2;

	private int _HP;
	private int _MaxHP;

	private List<HLUIHeart> _HeartList;
	private TweenScale tweenScale;

	void Awake() {
		_HeartList = new List<HLUIHeart>();
		tweenScale = GetComponent<TweenScale> ();
		tweenScale.enabled = false;
	}

	void Start () {
		Singleton<GameDataManager>.Instance.HPChangeDelegate += HPChange;
		HPChange ();
	}

	void HPChange(){
		int hp=Singleton<GameDataManager>.Instance.Hp;
		int maxHp=Singleton<GameDataManager>.Instance.MaxHp;
		SetMaxHP(maxHp);
		SetHP (hp);
		TweenScalePlay ();

	}


	public void SetHP (int HP) {
		_HP = HP;
		UpdateHeartList();
	}

	public void SetMaxHP (int MaxHP) {
		if (MaxHP < _HP) {
			SetHP (MaxHP);
		}
		_MaxHP = MaxHP;
		// The hearts needed are MaxHP divided by _HPPerHeart, rounded up, minus the hearts already
		// present. MaxHP 7 with 2 hearts gives 3 - 2 = 1, plus 1 for the remainder, so 2 hearts
		// are added.
		int count = _MaxHP / _HPPerHeart - _HeartList.Count;
		if (_MaxHP % _HPPerHeart > 0) {
			++count;
		}
		if (count > 0) { // Need to add heart
			for (int i = 0; i < count; ++i) {
				AddHeart();
			}
		} else if (count < 0) { // Need to remove heart
			for (int i = 0; i > count; --i) {
				RemoveHeart();
			}
		}
		UpdateHeartList();
	}

	private void UpdateHeartList() {
		int HP = _HP;
		// Fills hearts front to back: HP 5 over four hearts of 2 gives 2, 2, 1 and 0.
		foreach (HLUIHeart obj in _HeartList) {
			if (HP >= _HPPerHeart) {
				obj.SetHP(_HPPerHeart);
			} else if (HP > 0 && HP < _HPPerHeart) {
				obj.SetHP(HP);
			} else {
				obj.SetHP(0);
			}
			HP -= _HPPerHeart;
		}
	}

	private void AddHeart() {
		GameObject obj = HLSingleton<HLPrefabController>.Instance.GetInstance (HLPrefabController.HLPrefabType.UIHeart);
		obj.transform.SetParent(gameObject.transform);
		Vector3 position = Vector3.zero;
		float width = 0;
		// Each new heart is placed right after the existing ones, at the sum of their widths.
		foreach (HLUIHeart h in _HeartList) {
			width += h.width;
		} 
		position.x = width;
		obj.transform.localPosition = position;
		obj.transform.localScale = new Vector3(1, 1, 1);
		HLUIHeart heart = obj.GetComponent<HLUIHeart>();
		heart._HPPerHeart = _HPPerHeart;
		_HeartList.Add(heart);
	}
	
	private void RemoveHeart() {
		if (_HeartList.Count < 1) {
			return;
		}
		HLUIHeart obj = _HeartList[_HeartList.Count - 1];
		_HeartList.Remove(obj);
		Destroy(obj.gameObject);
	}

	private void OnDestroy(){
		Singleton<GameDataManager>.Instance.HPChangeDelegate -= HPChange;
	}

	public void TweenScalePlay(){
		tweenScale.PlayForward ();
	}

	public void TweenScalePlayReverse(){
		tweenScale.PlayReverse ();
	}
}
