/*
 * Shows damage numbers one at a time instead of all at once. ShowDamage takes a FloatingInfo from
 * the "FloatingInfoPool" pool right away, parks it far off to the side and queues where and how it
 * should appear. Update releases at most one queued entry per frame, and only once more than
 * interval seconds have passed since the last release. It then moves that entry into place and
 * calls SetDamage on it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

public class FloatingInfoController : HLSingleton<FloatingInfoController>
{
	float lastTime = 0.0f;
	[SerializeField]
	private float interval = 0.1f;

	public class FloatingInfoData
	{
		public Vector3 pos;
		public Quaternion rotation;
		public FloatingInfo floatingInfo;
		public int damage;
		public FloatingInfo.Direction direction;
	}
	
	/// <summary>
	/// First in, first out, so numbers appear in the order ShowDamage was called.
	/// </summary>
	private Queue<FloatingInfoData> floatingInfoDatas = new Queue<FloatingInfoData>();

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		// 延迟刷出伤害数字
		if(floatingInfoDatas.Count > 0 && Time.time - lastTime > interval)
		{
			// With interval 0.1, five hits queued in the same frame appear one after another over
			// roughly half a second.
			lastTime = Time.time;
			FloatingInfoData data = floatingInfoDatas.Dequeue();
			data.floatingInfo.transform.position = data.pos;
			data.floatingInfo.transform.rotation = data.rotation;
			data.floatingInfo.SetDamage(data.damage, data.direction);
		}
	}

	// 显示伤害数字
	public void ShowDamage(Vector3 pos,  Quaternion rotation, int damage, FloatingInfo.Direction direction)
	{
		Transform floatingInfoTransform = PoolManager.Pools["FloatingInfoPool"].Spawn("FloatingInfo");
		FloatingInfoData data = new FloatingInfoData();
		data.pos = pos;
		data.rotation = rotation;
		data.floatingInfo = floatingInfoTransform.GetComponent<FloatingInfo>();
		data.damage = damage;
		data.direction = direction;
		// Keeps the spawned object out of view until Update dequeues it and moves it to the real
		// position.
		data.floatingInfo.transform.position = Vector3.right * 10000;

		floatingInfoDatas.Enqueue(data);
	}
}
