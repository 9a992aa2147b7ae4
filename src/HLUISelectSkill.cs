/*
 * Shows the level-up skill choice before a round: three offers, one each from the girl, man and
 * common pools of SkillDataManager. Each pick applies the skill, spends one pending level-up from
 * GameDataManager.lvupCount and removes the skill from its pool. It then either offers a fresh set
 * or leaves the screen once no level-ups remain. When choices are unavailable, only the start
 * button is shown, and both routes leave through changeScene.
 */
using UnityEngine;

public class HLUISelectSkill : MonoBehaviour {
	private SkillData.Skill skill_1;
	private SkillData.Skill skill_2;
	private SkillData.Skill skill_3;

	private GameObject skill1;
	private GameObject skill2;
	private GameObject skill3;


	private GameObject skillBg;
	/// <summary>
	/// Static, so its value is shared by every instance and persists across scene loads; while it
	/// is true no skills are offered.
	/// </summary>
	public static bool isInRookieGuide=true;
	// Use this for initialization
	void Start () {
		skill1 = transform.Find ("skill1").gameObject;
		skill2 = transform.Find ("skill2").gameObject;
		skill3 = transform.Find ("skill3").gameObject;
		skillBg = transform.Find ("bg").gameObject;
		UIEventListener.Get(skill1).onClick = OnClickSkill1;
		UIEventListener.Get(skill2).onClick = OnClickSkill2;
		UIEventListener.Get(skill3).onClick = OnClickSkill3;
		GameObject startButton = transform.FindChild ("startButton").gameObject;
		UIEventListener.Get(startButton.gameObject).onClick = OnClickStartBtn;
		// Either the three offers and their background are visible or the start button is, never
		// both.
		if(!isInRookieGuide&&CanSelectSkill()){
			GetSkills();
			skill1.SetActive(true);
			skill2.SetActive(true);
			skill3.SetActive(true);
			skillBg.SetActive(true);
			startButton.SetActive(false);
		}else{
			skill1.SetActive(false);
			skill2.SetActive(false);
			skill3.SetActive(false);
			skillBg.SetActive(false);
			startButton.SetActive(true);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	private void GetSkills(){
		skill_1=Singleton<SkillDataManager>.Instance.GetGirlSkill();
		skill_2=Singleton<SkillDataManager>.Instance.GetManSkill();
		skill_3=Singleton<SkillDataManager>.Instance.GetCommSkill();
		SetSkillDes(skill1,Singleton<LanguageManager>.Instance.GetLanguageString( skill_1.desID));
		SetSkillDes(skill2,Singleton<LanguageManager>.Instance.GetLanguageString(skill_2.desID));
		SetSkillDes(skill3,Singleton<LanguageManager>.Instance.GetLanguageString(skill_3.desID));
	}

	private bool CanSelectSkill(){
		return Singleton<GameDataManager>.Instance.lvupCount>0;
	}

	private void SetSkillDes(GameObject skill, string des){
		skill.transform.Find("Label").GetComponent<UILabel>().text = "[b]"+des+"[-]";
	}

	private void OnClickSkill1 (GameObject go) {
		// The skill's delegate is invoked with true to apply it. With lvupCount 2, the first pick
		// leaves 1 and rerolls the offers; the second pick leaves 0 and changes scene.
		skill_1.delg(true);
		Singleton<GameDataManager>.Instance.lvupCount --;
		Singleton<SkillDataManager>.Instance.RemoveGirlSkill(skill_1);
		if(!CanSelectSkill()){
			changeScene();
		}else{
			GetSkills();
		}		
	}

	private void OnClickSkill2 (GameObject go) {
		skill_2.delg(true);
		Singleton<GameDataManager>.Instance.lvupCount --;
		Singleton<SkillDataManager>.Instance.RemoveManSkill(skill_2);
		if(!CanSelectSkill()){
			changeScene();
		}else{
			GetSkills();
		}	

	}

	private void OnClickSkill3 (GameObject go) {
		skill_3.delg(true);
		Singleton<GameDataManager>.Instance.lvupCount --;
		Singleton<SkillDataManager>.Instance.RemoveCommSkill(skill_3);
		if(!CanSelectSkill()){
			changeScene();
		}else{
			GetSkills();
		}	
	}

	private void OnClickStartBtn (GameObject go) {
		changeScene();
	}

	private void changeScene(){
		// Rookie guide progress 1 loads the Scenario scene directly; any other value goes through
		// the cut scene manager.
		if(Singleton<GameDataManager>.Instance.CurRookieGuideProgress==1){
			UnityEngine.SceneManagement.SceneManager.LoadScene("Scenario");
		}else{
			Singleton<CutSceneManager>.Instance.CutScene();
		}
	}
}
