/*
 * Fills in the end-of-round result panel and animates the star and gold counters away. ShowResult
 * is the entry point: it writes this round's star and gold totals from the CollectionStars and
 * CollectionGold statics, saves and highlights new best values in GameDataManager, then arms and
 * plays the two position tweens. Each tween's finish handler retargets it toward a character
 * marker and plays it again. The quit button restarts through a cut scene; the menu button resets
 * game data and loads the LogIn scene.
 */
using UnityEngine;

public class HLUIResultScene : MonoBehaviour {
	public UILabel winLabel;
	public UILabel gameOverLabel;
	public UILabel starLabel;
	public UILabel goldLabel;
	public UILabel allGold;
	public UILabel bestStar;
	public GameObject quitBtn;
	public GameObject menuBtn;
	public Transform collectionStars;
	public Transform collectionGold;
	public Transform moveTarget1;
	public Transform girlTarget;
	public Transform daddyTarget;

	private TweenPosition starTp;
	private TweenPosition goldTp;

	public static int curDungeonCollectionGoldNums;
	public static int curDungeonCollectionStarsNums = 0;

	public Color32 normalColor = new Color32 (255, 255, 255, 255);
	public Color32 bestColor = new Color32 (255, 255, 255, 255);

	void Awake () {
		UIEventListener.Get (quitBtn).onClick = OnClickQuitBtn;
		UIEventListener.Get (menuBtn).onClick = OnClickMenuBtn;
		// The tweens are fetched once here and Init later rewrites their endpoints, so ShowResult
		// depends on Awake having run first.
		starTp = collectionStars.GetComponent<TweenPosition> ();
		goldTp = collectionGold.GetComponent<TweenPosition> ();
	}

	private void Init () {
		starTp.from = starTp.transform.localPosition;
		starTp.to = moveTarget1.localPosition;
		goldTp.from = goldTp.transform.localPosition;
		goldTp.to = moveTarget1.localPosition;
		// EventDelegate.Set replaces any earlier finish callback instead of adding one, so calling
		// ShowResult again does not stack handlers.
		EventDelegate.Set (starTp.onFinished, StarTpFinish);
		EventDelegate.Set (goldTp.onFinished, GoldTpFinish);
	}

	public void ShowResult () {
		// Only a win toggles these labels; on a loss they keep whatever active state the scene
		// gave them.
		if (HLSingleton<HLGameController>.Instance.IsWin) {
			winLabel.gameObject.SetActive (true);
			gameOverLabel.gameObject.SetActive (false);
		}
		gameOverLabel.text = "[b]" + Singleton<LanguageManager>.Instance.GetLanguageString(156) + "[-]";
		starLabel.text = "[b]" + CollectionStars.collectionStarsNums + " [-]";
		goldLabel.text = "[b]+" + CollectionGold.collectionGoldNums + " [-]";
		allGold.color = normalColor;
		bestStar.color = normalColor;
		// A new record is saved at once and highlighted: the label starts its scale tween and
		// takes bestColor, which BestLabelTweenScaleFinished sets back to normalColor.
		if (Singleton<GameDataManager>.Instance.BestGold < CollectionGold.collectionGoldNums) {
			Singleton<GameDataManager>.Instance.BestGold = CollectionGold.collectionGoldNums;
			allGold.transform.GetComponent<TweenScale> ().enabled = true;
			allGold.color = bestColor;
		}
		allGold.text = "[b]" + Singleton<LanguageManager>.Instance.GetLanguageString(149) + " : " + Singleton<GameDataManager>.Instance.BestGold + " [-]";
		if (Singleton<GameDataManager>.Instance.BestStar < CollectionStars.collectionStarsNums) {
			Singleton<GameDataManager>.Instance.BestStar = CollectionStars.collectionStarsNums;
			bestStar.transform.GetComponent<TweenScale> ().enabled = true;
			bestStar.color = bestColor;
		}
		bestStar.text = "[b]" + Singleton<LanguageManager>.Instance.GetLanguageString(149) + " : " + Singleton<GameDataManager>.Instance.BestStar + " [-]";
		Init ();
		MoveStarAndGoldUI ();
	}

	private void MoveStarAndGoldUI () {
		starTp.PlayForward ();
		goldTp.PlayForward ();
	}

	private void StarTpFinish () {
		// The second leg starts from where the first leg stopped, and ResetToBeginning puts the
		// tween's progress back to zero so PlayForward runs the whole new leg.
		starTp.from = starTp.transform.localPosition;
		starTp.to = daddyTarget.localPosition + Vector3.up * 190f;
		starTp.delay = 0f;
		starTp.ResetToBeginning ();
		starTp.PlayForward ();
	}

	private void GoldTpFinish () {
		goldTp.from = goldTp.transform.localPosition;
		goldTp.to = girlTarget.localPosition + Vector3.up * 180f;
		goldTp.delay = 0f;
		goldTp.ResetToBeginning ();
		goldTp.PlayForward ();
	}

	private void OnClickQuitBtn (GameObject go) {
		Singleton<CutSceneManager>.Instance.CutScene ();
		UILoadingProgress.Restart ();
	}

	private void OnClickMenuBtn (GameObject go) {
		Singleton<GameDataManager>.Instance.InitData ();
		UnityEngine.SceneManagement.SceneManager.LoadScene ("LogIn");
	}

	public void BestLabelTweenScaleFinished (UILabel label) {
		label.color = normalColor;
	}
}
