/*
 * Describes one of charBigDaddy's two weapon slots on the HUD: an icon, a localized name and, for
 * slot 2, a level plus an ammo bar. UpdateUI runs on every enable and reads the current and second
 * weapon from HLGameController; weapon ids index the weapon table at id - 1. Slot 1 shows the
 * default gun or a second weapon with id 17. Other slots show a non-default current weapon, or
 * else the second weapon, and hide everything when neither applies.
 */
using UnityEngine;
using System.Collections.Generic;

public class HLUIWeaponDescribe : MonoBehaviour {
	
	public int slot;
	
	private GameObject tip;
	private UISprite iconSprite;
	private UILabel describeLabel;

	private GameObject weaponBullet; 
	private UISprite slider;
	private UILabel text;
	private UILabel level;
	
	List<WeaponData. WeaponTypeData> data;
	
	void Awake () {
		tip = transform.Find ("Tips").gameObject;
		describeLabel = tip.transform.Find("describeLabel").GetComponent<UILabel>(); 
		iconSprite = transform.Find ("Sprite").GetComponent<UISprite>();

		
		weaponBullet = transform.FindChild ("WeaponBullet").gameObject;
		slider = weaponBullet.transform.FindChild ("Slider").GetComponent<UISprite>();
		text = weaponBullet.transform.FindChild ("Text").GetComponent<UILabel>();
		level = transform.FindChild ("Lbl_Level").GetComponent<UILabel>();
		
		// The weapon table is cached once; Awake runs before OnEnable, so UpdateUI can use it on
		// the first enable.
		data = Singleton<TableDataManager>.Instance.GetWeaponData.data;		
	}

	void OnEnable()
	{
		UpdateUI ();
	}
	
	public void UpdateUI() { 
		WeaponBase curWeapon = HLSingleton<HLGameController>.Instance.charBigDaddy.curWeapon;
		HLCharBigDaddy.SecondWeaponData secWeapon = HLSingleton<HLGameController>.Instance.charBigDaddy.secondWeapon;
		
		if (slot == 1) {
			describeLabel.gameObject.SetActive (true);
			iconSprite.gameObject.SetActive (true);		
			if (curWeapon is DefaultGun)
			{
				// Table rows are indexed from zero by id - 1, so id 1 reads row 0.
				iconSprite.spriteName = data[curWeapon.id-1].icon;
				describeLabel.text = "[b]" + Singleton<LanguageManager>.Instance.GetLanguageString(data [curWeapon.id - 1].nameId) + "[-]";
				
				weaponBullet.SetActive (false);
				level.gameObject.SetActive(false);
			}else if(secWeapon.id==17)
            {
                iconSprite.spriteName = data[secWeapon.id-1].icon;
                describeLabel.text = "[b]" + Singleton<LanguageManager>.Instance.GetLanguageString(data[secWeapon.id - 1].nameId) + "[-]";

                weaponBullet.SetActive(false);
                level.gameObject.SetActive(false);
            }

			else{
				describeLabel.gameObject.SetActive(false);
				weaponBullet.SetActive (false);
				iconSprite.gameObject.SetActive (false);	
				level.gameObject.SetActive(false);
			}

                iconSprite.MakePixelPerfect ();
		}else{
			describeLabel.gameObject.SetActive (true);
			weaponBullet.SetActive (true);	
			level.gameObject.SetActive(true);
			iconSprite.gameObject.SetActive (true);	
			if (!(curWeapon is DefaultGun))
			{
				iconSprite.spriteName = data[curWeapon.id-1].icon;
				describeLabel.text = "[b]" + Singleton<LanguageManager>.Instance.GetLanguageString(data [curWeapon.id - 1].nameId) + "[-]";
				// The current weapon's level and ammo capacity come from its own table data, while
				// its ammo count is the AmmoSphere entry in the character's item dictionary.
				level.text = "Lv." + curWeapon.tableData.level;	

				int bulletCnt=HLSingleton<HLGameController>.Instance.charBigDaddy.ItemDict[HLItemController.HLItemID.AmmoSphere];
				text.text = bulletCnt.ToString();	
				// The fill is the ammo fraction: 15 of 30 gives 0.5.
				float percent=(float)bulletCnt/(float)curWeapon.tableData.maxBulletCount;
				slider.fillAmount=percent;
				
				iconSprite.MakePixelPerfect ();
			}else if (secWeapon.id != 17 && secWeapon.id != 0) {
                    iconSprite.spriteName = data[secWeapon.id - 1].icon;
                    describeLabel.text = "[b]" + Singleton<LanguageManager>.Instance.GetLanguageString(data[ secWeapon.id - 1].nameId) + "[-]";
                    level.text = "Lv." + data[secWeapon.id-1].level;

                    // The second weapon carries its own bullet count, while its level and capacity
                    // come from its table row.
                    int bulletCnt = secWeapon.bulletCnt;
                    text.text = bulletCnt.ToString();
                    float percent = (float)bulletCnt / (float)data[secWeapon.id - 1].maxBulletCount;
                    slider.fillAmount = percent;

                    iconSprite.MakePixelPerfect();
                } else{
				describeLabel.gameObject.SetActive(false);
				weaponBullet.SetActive (false);
				iconSprite.gameObject.SetActive (false);	
				level.gameObject.SetActive(false);
			}
		}
	}
}
