/*
 * Drives a loading screen. Start fills infos with nine localized strings and begins loading the
 * scene named by CutSceneManager asynchronously. Each frame, Update advances curTime and shows the
 * info whose threshold in progressValue has not yet passed. Once loading is complete and Time.time
 * has reached loadingSceneNeedTime, it fires the static LoadSceneFinishCallBack once and clears
 * it. progressValue needs one threshold per info.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UILoading : MonoBehaviour
{
	private AsyncOperation asyncOperation;

	public static Action LoadSceneFinishCallBack;

	public UILabel processInfoLabel;

	public List<string> infos = new List<string>();

	public List<float> progressValue = new List<float>();

	private int index;

	public float loadingSceneNeedTime = 2f;

	private float curTime;

	private Coroutine coroutine;

	private void Start()
	{
		for (int i = 6; i < 15; i++)
		{
			this.infos.Add(Singleton<LanguageManager>.Instance.GetLanguageString(i));
		}
		if (this.infos.Count != this.progressValue.Count)
		{
			Debug.LogError("infos count not equal progressValue count!");
		}
		this.processInfoLabel.text = this.infos[0];
		if (Singleton<CutSceneManager>.Instance.GetCurCutSceneName != null)
		{
			this.coroutine = base.StartCoroutine(this.LoadScene(Singleton<CutSceneManager>.Instance.GetCurCutSceneName));
		}
	}

	private void UpdateProcessInfosLabel()
	{
		// Example: with progressValue {0.5, 1.0} and curTime 0.7, index 0 fails the test, so index
		// moves to 1 and the label changes on the next frame; index never passes the last entry.
		if (this.curTime < this.progressValue[this.index])
		{
			this.processInfoLabel.text = this.infos[this.index];
		}
		else if (this.index < this.progressValue.Count - 1)
		{
			this.index++;
		}
	}

	private void Update()
	{
		this.curTime += Time.deltaTime;
		this.UpdateProcessInfosLabel();
		if (this.asyncOperation != null)
		{
			if (this.asyncOperation.progress >= 1f && Time.time >= this.loadingSceneNeedTime)
			{
				// Nulling asyncOperation makes this branch run only once, so the callback cannot
				// fire twice.
				this.asyncOperation = null;
				base.StopCoroutine(this.coroutine);
				if (UILoading.LoadSceneFinishCallBack != null)
				{
					UILoading.LoadSceneFinishCallBack();
				}
				UILoading.LoadSceneFinishCallBack = null;
			}
			else if (this.asyncOperation.progress >= 0.9f)
			{
				// From 0.9 progress on, the last info is shown whatever curTime is.
				this.processInfoLabel.text = this.infos[this.progressValue.Count - 1];
			}
		}
	}

	private IEnumerator LoadScene(string sceneName)
	{
		// asyncOperation stays null until this point, so Update skips all load checks before then.
		yield return new WaitForEndOfFrame();
		this.asyncOperation = SceneManager.LoadSceneAsync(sceneName);
		yield return this.asyncOperation;
	}
}
