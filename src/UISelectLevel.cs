/*
 * Drives a level selection panel: clicks store a guide progress of 1 for the tutorial or 4 for
 * section one, and enabling the panel ticks the matching toggle and fills both labels from
 * language strings.
 */
using UnityEngine;

public class UISelectLevel : MonoBehaviour
{
	public UILabel tutorialLabel;
	public UILabel sectionLabel;
	public GameObject tutorial;
	public GameObject section1;
	
	public UILogIn login;
	
    void Start()
    {
		// The tutorial handler is assigned, replacing earlier ones, while the section1 handler is
		// appended.
		UIEventListener.Get(tutorial).onClick = OnClickTutorial;
		UIEventListener.Get(section1).onClick += OnClickSection1;
    }

	void OnClickTutorial(GameObject go)
	{
		Singleton<GameDataManager>.Instance.CurRookieGuideProgress = 1;
		login.selectStageUI.SetActive(false);
		login.HideBtns(true, true);
	}

	void OnClickSection1(GameObject go)
	{
		Singleton<GameDataManager>.Instance.CurRookieGuideProgress = 4;
	}

	void OnEnable()
	{
		// Progress above 4 ticks neither toggle.
		if (Singleton<GameDataManager>.Instance.CurRookieGuideProgress < 4)
		{
			tutorial.GetComponent<UIToggle>().value = true;
		}
		else if (Singleton<GameDataManager>.Instance.CurRookieGuideProgress == 4)
		{
			section1.GetComponent<UIToggle>().value = true;
		}
		tutorialLabel.text = "[b]" + Singleton<LanguageManager>.Instance.GetLanguageString(147) + "[-]";
		sectionLabel.text = "[b]" + Singleton<LanguageManager>.Instance.GetLanguageString(148) + "[-]";
	}
}
