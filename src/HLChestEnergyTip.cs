using UnityEngine;

/// <summary>
/// Floating label facing the main camera that shows chest energy as cur/max.
/// </summary>
public class HLChestEnergyTip : MonoBehaviour {
    UILabel label;
	// Use this for initialization
	void Awake () {
        label = transform.Find("Label").GetComponent<UILabel>();
        GetComponent<LookAtTarget>().target = Camera.main.transform;
	}

    void Start(){

    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetEnergyCount(int max, int cur)
    {
        // The label may be missing, so the text is only set when one was found.
        if (label)
        {
            label.text = "[b]" + cur + "/" + max + "[-]";
        }
    }
}
