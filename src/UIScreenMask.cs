/*
 * Keeps a mask sprite over the little girl's model by projecting the model's position plus offset
 * through the main camera into this UI's camera every frame. After HLGameController signals that
 * her entrance has finished, the sprite grows from its starting scale toward scaleMagnitude over
 * 1/scaleSpeed seconds. The object destroys itself once its x scale comes within 0.1 of the
 * target.
 */
using System;
using UnityEngine;

public class UIScreenMask : MonoBehaviour
{
	public Vector3 scaleMagnitude = Vector3.one * 5f;

	public float scaleSpeed = 1f;

	public Vector3 offset = new Vector3(0f, 0.5f, 0f);

	private Vector3 originalScale;

	private HLCharLittleGirl littleGirl;

	private UISprite image;

	private Camera mainCamera;

	private Camera camera;

	private Vector3 screenPos;

	private Transform modelTransform;

	private bool expansion;

	private float t;

	private void Start()
	{
		this.littleGirl = HLSingleton<HLGameController>.Instance.LittleGirl.GetComponent<HLCharLittleGirl>();
		this.image = base.GetComponent<UISprite>();
		this.originalScale = this.image.transform.localScale;
		// The first camera found under this object's root is treated as the UI camera for the
		// back-projection.
		this.camera = base.transform.root.GetComponentInChildren<Camera>();
		this.mainCamera = Camera.main;
		this.modelTransform = this.littleGirl.Model.transform;
		HLSingleton<HLGameController>.Instance.littleGirlEnterFinishDelegate += new Action(this.EnterGameFinish);
	}

	private void EnterGameFinish()
	{
		this.expansion = true;
	}

	private void Update()
	{
		this.screenPos = this.mainCamera.WorldToScreenPoint(this.modelTransform.position + this.offset);
		Vector3 position = this.camera.ScreenToWorldPoint(this.screenPos);
		// z is zeroed so the sprite stays on the UI plane.
		position.z = 0f;
		this.image.transform.position = position;
		if (this.expansion)
		{
			this.t += Time.deltaTime * this.scaleSpeed;
			// Clamping t keeps the lerp from overshooting scaleMagnitude.
			if (this.t > 1f)
			{
				this.t = 1f;
			}
			this.image.transform.localScale = Vector3.Lerp(this.originalScale, this.scaleMagnitude, this.t);
		}
		// With a target of 5 and speed 1, destruction happens about one second after expansion
		// starts, when x reaches 4.9.
		if (this.scaleMagnitude.x - this.image.transform.localScale.x <= 0.1f)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
