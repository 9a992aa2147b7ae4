/*
 * A jar stays hidden until BigDaddy comes within range while the replay is playing. The first time
 * it shows, it pauses the game and the replay, invokes PlayCartoonDelegate with 3, and turns off
 * the game UI and main camera. While it is visible its trigger collider is on. When an object
 * named BigDaddy enters, the jar starts its particle effect, waits half a second, spawns dropItem
 * at its position with HLAutoAdsorb swapped for AutoAdsorb_3, and destroys itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HLItemJar_3 : MonoBehaviour 
{
	public SkinnedMeshRenderer meshRenderer;

	//可以触发的距离
	public float range = 4f;
	//hideen activeSelf时远距离触发距离
	public float shadowRange = 8f;
	public GameObject bigDaddy;
	public GameObject littleGirlShadow;

	private BoxCollider boxCollider;

	//触发动画
	public static Action<int> PlayCartoonDelegate;
	private bool hasPlay;
	public GameObject dropItem;

	public ParticleSystem particle;
	private bool waitDestroy;

	void Start()
	{
		meshRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
		meshRenderer.enabled = false;
		boxCollider = GetComponent<BoxCollider>();
		// The shadow is created in HLReplay_3's Awake, so it has to exist before this Start reads
		// it.
		littleGirlShadow = HLSingleton<HLReplay_3>.Instance.LittleGirlShadow ;
	}

	void FixedUpdate()
	{
		//计算小女孩和BigDaddy的距离 然后设置是否可见
		if (bigDaddy.activeSelf)
		{
			if (Vector3.Distance (transform.position, bigDaddy.transform.position) < range && HLSingleton<HLReplay_3>.Instance.stat ==  HLReplay_3.Status.Playing) {
				meshRenderer.enabled = true;
				boxCollider.enabled = true;
				
				// hasPlay limits the cutscene to once per jar, while visibility keeps following
				// the distance.
				if (!hasPlay) {
					hasPlay = true;
					HLSingleton<GameController1>.Instance.isGamePause = true;
					//播放动画时停止游戏录制
					HLSingleton<HLReplay_3>.Instance.Pause();

					//动画播放
					if(PlayCartoonDelegate != null){
						PlayCartoonDelegate.Invoke(3);
					}

					//动画播放关闭ui和主摄像头
				    HLSingleton<GameController1>.Instance.littleGirl.gameUI.SetActive(false);
					HLSingleton<GameController1>.Instance.mainCamera.enabled = false;
					
				}
			} else {
				meshRenderer.enabled = false;
				boxCollider.enabled = false;
			}
		}

		// When both objects are active, this block runs second, so its result overrides the one
		// above.
		if (littleGirlShadow.activeSelf)
		{
			// Uses the distance to BigDaddy, not to the shadow, with the wider shadowRange.
			if (Vector3.Distance (transform.position, bigDaddy.transform.position) < shadowRange && HLSingleton<HLReplay_3>.Instance.stat ==  HLReplay_3.Status.Playing) {
				meshRenderer.enabled = true;
				boxCollider.enabled = true;
			} else {
				meshRenderer.enabled = false;
				boxCollider.enabled = false;
			}
		}
	}

	void OnTriggerEnter (Collider other)
	{
		// waitDestroy stops a second drop from repeated entries during the half-second wait.
		if (meshRenderer.enabled && other.gameObject.name == "BigDaddy" && !waitDestroy)
		{
			Debug.Log("touch BigDaddy");
			particle.gameObject.SetActive(true);
			waitDestroy = true;
			StartCoroutine(DropItem());
		}
	}

	private IEnumerator DropItem()
	{
		yield return new WaitForSeconds(0.5f);
		GameObject obj = Instantiate(dropItem) as GameObject;

		obj.transform.position = transform.position;
		obj.transform.localScale = Vector3.one;
		UnityEngine.Object.Destroy(obj.GetComponent<HLItemSphere>());
		HLAutoAdsorb aa = obj.GetComponentInChildren<HLAutoAdsorb>();
		Transform t = aa.transform;
		UnityEngine.Object.Destroy(aa);
		// The new AutoAdsorb_3 goes on the same child object that held the removed HLAutoAdsorb.
		t.gameObject.AddComponent<AutoAdsorb_3>();
		//工具：粉色水晶球获得以后自动吸附
		
		UnityEngine.Object.Destroy(gameObject);
	}
}
