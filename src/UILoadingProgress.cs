/*
 * Shows the player's progress as a row of nodes on the loading screen, then plays a short
 * animation and tears the screen down. Start clones progressNode into progressNodeTotal nodes and
 * subscribes to UILoading's finish event. When that event fires, the nodes are revealed and
 * RefreshProgressNode marks them by level progress or by tutorial progress. The current node's
 * head TweenScale ends in Finish, which waits one second, invokes LoadingProgressFinishCallBack
 * and destroys the screen. The static previous IDs make later showings animate the newest star
 * first; Restart clears them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UILoadingProgress : MonoBehaviour
{
	public GameObject progressNodes;

	public GameObject spriteBg;

	public GameObject spriteLine;

	public GameObject progressNode;

	public SpringPanel springPanel;

	public GameObject missedSprite;

	public UILabel missedLvLabel;

	public static Action LoadingProgressFinishCallBack;

	/// <summary>
	/// Nodes per section; the section and position arithmetic in RefreshProgressNode and
	/// CheckLastProgress divides by this same count.
	/// </summary>
	public int progressNodeTotal = 16;

	public List<GameObject> progressNodesList = new List<GameObject>();

	public float progressNodeInterval = 275f;

	private Color32 normal = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);

	private Color32 gray = new Color32(122, 122, 122, byte.MaxValue);

	/// <summary>
	/// sectionID and progressID are written by RefreshProgressNode, and sectionID may be
	/// overwritten again by CheckLastProgress; being static, they outlive this instance.
	/// </summary>
	public static int sectionID;

	public static int progressID;

	private TweenScale curTweenScale;

	private int lastProgressID;

	/// <summary>
	/// -1 means nothing has been shown since start or the last Restart. Any other value switches
	/// the current node from playing its head tween directly to the star-then-head sequence.
	/// </summary>
	private static int previousProgressID = -1;

	private static int previousRookieGuideID = -1;

	private void Awake()
	{
		// Everything stays hidden until LoadSceneFinish, so the nodes appear only after the scene
		// has loaded.
		this.progressNodes.SetActive(false);
		this.spriteBg.SetActive(false);
		this.spriteLine.SetActive(false);
		this.missedSprite.GetComponentInChildren<UILabel>().text = Singleton<LanguageManager>.Instance.GetLanguageString(150);
	}

	private void Start()
	{
		// += keeps other handlers of the static event; OnDestroy removes this one.
		UILoading.LoadSceneFinishCallBack += this.LoadSceneFinish;
		this.InitProgressNode();
	}

	public static void Restart()
	{
		UILoadingProgress.previousProgressID = -1;
		UILoadingProgress.previousRookieGuideID = -1;
	}

	private void LoadSceneFinish()
	{
		Debug.Log("LoadSceneFinish " + Time.time);
		this.progressNodes.SetActive(true);
		this.spriteBg.SetActive(true);
		this.spriteLine.SetActive(true);
		if (Singleton<GameDataManager>.Instance.HasPassAllRookieGuides)
		{
			this.RefreshProgressNode(false);
		}
		else
		{
			this.RefreshProgressNode(true);
		}
	}

	private void TweenScaleFinish()
	{
		Debug.Log("TweenScaleFinish " + Time.time);
		base.StartCoroutine(this.Finish());
	}

	private void StarTweenScaleFinish()
	{
		Debug.Log("StarTweenScaleFinish");
		this.curTweenScale.gameObject.SetActive(true);
		// The head is revealed only after the previous node's star tween ends, and its own end
		// then leads to Finish.
		EventDelegate.Set(this.curTweenScale.onFinished, new EventDelegate.Callback(this.TweenScaleFinish));
		this.curTweenScale.enabled = true;
	}

	private IEnumerator Finish()
	{
		yield return new WaitForSeconds(1f);
		if (UILoadingProgress.LoadingProgressFinishCallBack != null)
		{
			UILoadingProgress.LoadingProgressFinishCallBack();
		}
		// Destroying the grandparent also destroys this object, so this is the last step of the
		// sequence.
		UnityEngine.Object.Destroy(base.transform.parent.parent.gameObject);
		Resources.UnloadUnusedAssets();
	}

	private void InitProgressNode()
	{
		// The template itself is slot 0. Clones sit beside it progressNodeInterval apart in x,
		// every other clone (i = 0, 2, …) is raised to y 20, and each sprite is tilted randomly
		// within 5 degrees. With interval 275 and the template at x 0, clone 0 lands at (275, 20)
		// and clone 1 at (550, 0).
		this.progressNodesList.Add(this.progressNode);
		for (int i = 0; i < this.progressNodeTotal - 1; i++)
		{
			GameObject node = UnityEngine.Object.Instantiate<GameObject>(this.progressNode);
			this.progressNodesList.Add(node);
			node.transform.parent = this.progressNode.transform.parent;
			node.transform.localScale = Vector3.one;
			node.transform.localPosition = new Vector3(this.progressNode.transform.localPosition.x + this.progressNodeInterval * (float)(i + 1), 0f, 0f);
			if (i % 2 == 0)
			{
				node.transform.localPosition = new Vector3(node.transform.localPosition.x, 20f, node.transform.localPosition.z);
			}
			Transform progressSprite = node.transform.FindChild("ProgressSprite");
			progressSprite.localEulerAngles = new Vector3(0f, 0f, UnityEngine.Random.Range(-5f, 5f));
		}
	}

	private void RefreshProgressNode(bool isRookieGuide)
	{
		if (!isRookieGuide)
		{
			int curPlayerProgress = Singleton<GameDataManager>.Instance.CurPlayerProgress;
			// Example with 16 nodes: progress 20 gives section ceil(20/16) = 2 and progressID 4,
			// so nodes 0–2 get stars, node 3 is current and nodes 4–15 are pending. Progress 32
			// gives section 2 and progressID 0.
			UILoadingProgress.sectionID = Mathf.CeilToInt((float)curPlayerProgress / (float)this.progressNodeTotal);
			UILoadingProgress.progressID = curPlayerProgress % this.progressNodeTotal;
			for (int i = 0; i < this.progressNodesList.Count; i++)
			{
				GameObject node = this.progressNodesList[i];
				this.SetProgressNodeColor(node, this.normal);
				// progressID 0 means progress is an exact multiple of the node count, so the last
				// node is current and every earlier node is finished.
				if (UILoadingProgress.progressID == 0)
				{
					if (i >= this.progressNodesList.Count - 1)
					{
						node.transform.FindChild("ProgressStar").gameObject.SetActive(false);
						if (i >= 4)
						{
							// Scrolls the panel so the current node sits at its origin, but only
							// from index 4 on.
							this.springPanel.target = new Vector3(-node.transform.localPosition.x, this.springPanel.target.y, this.springPanel.target.z);
						}
						this.curTweenScale = node.transform.FindChild("ProgressHead").GetComponent<TweenScale>();
						// On the first showing since Restart, the head tween plays at once.
						// Otherwise the head is hidden, and the previous node's star tween reveals
						// it later through StarTweenScaleFinish.
						if (UILoadingProgress.previousProgressID == -1)
						{
							EventDelegate.Set(this.curTweenScale.onFinished, new EventDelegate.Callback(this.TweenScaleFinish));
							this.curTweenScale.enabled = true;
							Debug.Log("TweenScale start " + Time.time);
						}
						else
						{
							this.curTweenScale.gameObject.SetActive(false);
						}
						node.transform.FindChild("ProgressSprite").FindChild("ProgressLabel").GetComponent<UILabel>().text = UILoadingProgress.sectionID + " - " + this.progressNodesList.Count;
					}
					else
					{
						Transform star = node.transform.FindChild("ProgressStar");
						star.gameObject.SetActive(true);
						node.transform.FindChild("ProgressHead").gameObject.SetActive(false);
						star.GetComponent<UISprite>().spriteName = "loading_star1";
						// On a repeat showing, the star just before the current node is the newly
						// earned one: it restarts from its from-scale, and its end starts the head
						// tween.
						if (UILoadingProgress.previousProgressID != -1 && i == this.progressNodesList.Count - 2)
						{
							TweenScale starTween = star.GetComponent<TweenScale>();
							star.localScale = starTween.from;
							EventDelegate.Set(starTween.onFinished, new EventDelegate.Callback(this.StarTweenScaleFinish));
							starTween.PlayForward();
						}
						node.transform.FindChild("ProgressSprite").FindChild("ProgressLabel").GetComponent<UILabel>().text = UILoadingProgress.sectionID + " - " + (i + 1);
					}
				}
				else if (i < UILoadingProgress.progressID - 1)
				{
					Transform star = node.transform.FindChild("ProgressStar");
					star.gameObject.SetActive(true);
					node.transform.FindChild("ProgressHead").gameObject.SetActive(false);
					star.GetComponent<UISprite>().spriteName = "loading_star1";
					if (UILoadingProgress.previousProgressID != -1 && i == UILoadingProgress.progressID - 2)
					{
						TweenScale starTween = star.GetComponent<TweenScale>();
						star.localScale = starTween.from;
						EventDelegate.Set(starTween.onFinished, new EventDelegate.Callback(this.StarTweenScaleFinish));
						starTween.PlayForward();
					}
					node.transform.FindChild("ProgressSprite").FindChild("ProgressLabel").GetComponent<UILabel>().text = UILoadingProgress.sectionID + " - " + (i + 1);
				}
				else if (i == UILoadingProgress.progressID - 1)
				{
					node.transform.FindChild("ProgressStar").gameObject.SetActive(false);
					if (i >= 4)
					{
						this.springPanel.target = new Vector3(-node.transform.localPosition.x, this.springPanel.target.y, this.springPanel.target.z);
					}
					this.curTweenScale = node.transform.FindChild("ProgressHead").GetComponent<TweenScale>();
					if (UILoadingProgress.previousProgressID == -1)
					{
						EventDelegate.Set(this.curTweenScale.onFinished, new EventDelegate.Callback(this.TweenScaleFinish));
						this.curTweenScale.enabled = true;
					}
					else
					{
						this.curTweenScale.gameObject.SetActive(false);
					}
					node.transform.FindChild("ProgressSprite").FindChild("ProgressLabel").GetComponent<UILabel>().text = UILoadingProgress.sectionID + " - " + UILoadingProgress.progressID;
					Debug.Log("TweenScale start " + Time.time);
				}
				else
				{
					// Pending nodes keep their star object active but never get the loading_star1
					// sprite, and their head is hidden.
					node.transform.FindChild("ProgressStar").gameObject.SetActive(true);
					node.transform.FindChild("ProgressHead").gameObject.SetActive(false);
					node.transform.FindChild("ProgressSprite").FindChild("ProgressLabel").GetComponent<UILabel>().text = UILoadingProgress.sectionID + " - " + (i + 1);
				}
			}
			// Stored so that the next refresh treats itself as a repeat showing.
			UILoadingProgress.previousProgressID = curPlayerProgress;
			this.CheckLastProgress();
		}
		else
		{
			// Tutorial mode treats CurRookieGuideProgress as a 1-based current node, labels nodes
			// "tutorial" plus their 1-based index, and hides nodes beyond AllRookieGuideProgress.
			for (int j = 0; j < this.progressNodesList.Count; j++)
			{
				GameObject node = this.progressNodesList[j];
				if (j < Singleton<GameDataManager>.Instance.AllRookieGuideProgress)
				{
					if (j < Singleton<GameDataManager>.Instance.CurRookieGuideProgress - 1)
					{
						Transform star = node.transform.FindChild("ProgressStar");
						star.gameObject.SetActive(true);
						node.transform.FindChild("ProgressHead").gameObject.SetActive(false);
						node.transform.FindChild("ProgressStar").GetComponent<UISprite>().spriteName = "loading_star1";
						if (UILoadingProgress.previousRookieGuideID != -1 && j == Singleton<GameDataManager>.Instance.CurRookieGuideProgress - 2)
						{
							TweenScale starTween = star.GetComponent<TweenScale>();
							star.localScale = starTween.from;
							EventDelegate.Set(starTween.onFinished, new EventDelegate.Callback(this.StarTweenScaleFinish));
							starTween.PlayForward();
						}
					}
					else if (j == Singleton<GameDataManager>.Instance.CurRookieGuideProgress - 1)
					{
						node.transform.FindChild("ProgressStar").gameObject.SetActive(false);
						this.curTweenScale = node.transform.FindChild("ProgressHead").GetComponent<TweenScale>();
						if (UILoadingProgress.previousRookieGuideID == -1)
						{
							EventDelegate.Set(this.curTweenScale.onFinished, new EventDelegate.Callback(this.TweenScaleFinish));
							this.curTweenScale.enabled = true;
							Debug.Log("TweenScale start " + Time.time);
						}
						else
						{
							this.curTweenScale.gameObject.SetActive(false);
						}
					}
					else
					{
						node.transform.FindChild("ProgressStar").gameObject.SetActive(true);
						node.transform.FindChild("ProgressHead").gameObject.SetActive(false);
					}
					node.transform.FindChild("ProgressSprite").FindChild("ProgressLabel").GetComponent<UILabel>().text = "tutorial " + (j + 1).ToString();
				}
				else
				{
					node.SetActive(false);
				}
			}
			UILoadingProgress.previousRookieGuideID = Singleton<GameDataManager>.Instance.CurRookieGuideProgress;
		}
	}

	private void OnDestroy()
	{
		UILoading.LoadSceneFinishCallBack -= this.LoadSceneFinish;
		// Clears the whole static callback, not only handlers added by this object.
		UILoadingProgress.LoadingProgressFinishCallBack = null;
	}

	/// <summary>
	/// When LastStage is beyond the current dungeon's id, shows missedSprite with that stage as
	/// section and position. (n - 1) % total + 1 maps exact multiples to the last node: with 16
	/// nodes, stage 32 gives 2 - 16 and stage 17 gives 2 - 1. sectionID is overwritten in that
	/// case.
	/// </summary>
	private void CheckLastProgress()
	{
		int lastStage = Singleton<GameDataManager>.Instance.LastStage;
		int id = Singleton<CutSceneManager>.Instance.GetCurDungeonData.id;
		if (lastStage > id)
		{
			UILoadingProgress.sectionID = Mathf.CeilToInt((float)lastStage / (float)this.progressNodeTotal);
			this.lastProgressID = (lastStage - 1) % this.progressNodeTotal + 1;
			this.missedLvLabel.text = "[b]" + UILoadingProgress.sectionID + " - " + this.lastProgressID + "[-]";
			this.missedSprite.SetActive(true);
		}
	}

	private void SetProgressNodeColor(GameObject go, Color32 color)
	{
		// Tints the head and base sprite of one node.
		go.transform.FindChild("ProgressHead").GetComponent<UISprite>().color = color;
		go.transform.FindChild("ProgressSprite").GetComponent<UISprite>().color = color;
	}
}
