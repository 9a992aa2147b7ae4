/*
 * Places a tooltip a fixed 0.17 world units above a given point, sets its text, and sizes the
 * background sprite to the printed text height plus heightPadding.
 */
using UnityEngine;

public class Tips : MonoBehaviour
{
	private UILabel describeLabel;

	private UISprite spritebg;

	private Vector3 upOffset;

	private float heightPadding = 8f;

	private void Awake()
	{
		this.describeLabel = base.transform.FindChild("describeLabel").GetComponent<UILabel>();
		this.spritebg = this.describeLabel.transform.FindChild("Spritebg").GetComponent<UISprite>();
		this.upOffset = new Vector3(0f, 0.17f, 0f);
	}

	public void Show(Vector3 pos, string desc)
	{
		base.gameObject.SetActive(true);
		base.transform.position = pos + this.upOffset;
		this.describeLabel.text = desc;
		// Forces the label to refresh now so printedSize matches the new text; for example, text
		// 40 units tall gives a background of 48.
		this.describeLabel.MarkAsChanged();
		this.spritebg.height = (int)(this.describeLabel.printedSize.y + this.heightPadding);
	}

	public void Hide()
	{
		base.gameObject.SetActive(false);
	}
}
