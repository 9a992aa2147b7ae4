/*
 * Fills a floating drop tip with an item's name, level and ammo bar, using child objects found by
 * fixed names in Awake. Once a name is given, it points the LookAtTarget above this object at the
 * main camera.
 */
using UnityEngine;

public class ItemDropTips : MonoBehaviour {

    public UISprite slider;
    public UILabel itemName;
    public UILabel lv;
    public LookAtTarget lookAtTarget;
    void Awake() {
        slider = transform.FindChild("Slider").GetComponent<UISprite>();
        Transform shading = transform.FindChild("TipsShading");

        itemName = shading.FindChild("ItemName").GetComponent<UILabel>();
        lv = shading.FindChild("Lv").GetComponent<UILabel>();
        
        // The search starts at this object and goes upward, so the LookAtTarget may sit on this
        // object or on an ancestor.
        lookAtTarget = transform.GetComponentInParent<LookAtTarget>();
    }

    /// <summary>
    /// 设置tips内容
    /// </summary>
    /// <param name="itemName">道具名字</param>
    /// <param name="level">等级</param>
    /// <param name="ammoNums">弹药数量</param>
    public void SetContents(string itemName, int level, float ammoNums) {
        if (!string.IsNullOrEmpty(itemName)) {
            this.itemName.text = itemName;
            lookAtTarget.target = Camera.main.transform;
        }
        // A level of 0 or below hides the level label rather than showing "lv.0".
        if (level > 0) {
            lv.text = "lv." + level;
        } else {
            lv.gameObject.SetActive(false);
        }
        
        if (ammoNums > 0) {
            //ammoNums这里传过来是1-100的数值，需要计算到0-1之间去
            float percent = ammoNums / 100f;
            // For example, 75 gives a fill of 0.75.
            slider.fillAmount = percent;
        } else {
            slider.gameObject.SetActive(false);
        }

    }
}
