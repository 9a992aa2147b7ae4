/*
 * Screen-edge arrow that points toward a target while it is off camera. Every UpdateInterval
 * seconds it hides the arrow if the target's BoxCollider bounds touch the main camera's view.
 * Otherwise it casts a level ray from the main character to the target, meets it with the side
 * planes of the view, and pins the arrow at that point on screen, turned outward. SetTarget and
 * Show switch the arrow on and pick its icon from the target's character type.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class HLObjectIndicator : MonoBehaviour {
	/// <summary>
	/// 目标Object
	/// </summary>
	private GameObject _Target;
	
	private Ray ray = new Ray();
	
	public enum HLObjectIndicatorStatus {
		Show,
		Hide
	}
	public HLObjectIndicatorStatus stat = HLObjectIndicatorStatus.Hide;
	
	
	private Image image;
    private Image icon;
    private RectTransform cachedRectTransform;
	
	private float lastTime = 0.0f;
	
	public float UpdateInterval = 0.1f;

    public List<Sprite> sourceImage;

	void Awake() {
        icon = transform.Find("Icon").GetComponent<Image>();
        image = GetComponent<Image>();
		// sourceImage needs at least two sprites: index 0 by default and index 1 for a BigDaddy
		// target.
		icon.sprite = sourceImage[0];
		image.enabled = false;
        icon.enabled = false;
        cachedRectTransform = GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	void Update () {
		// Limits the placement work to one pass per UpdateInterval, 0.1 seconds by default.
		if(Time.time - lastTime >= UpdateInterval) {
			lastTime = Time.time;
			UpdatePosition();
		}
	}

	public void SetTarget(GameObject target) {
		_Target = target;
		
		Show();
	}
	
	private void UpdatePosition() {
		if(_Target == null || HLSingleton<HLGameController>.Instance.IsGameOver) {
			Hide();
			return;
		}
		
		// When the tracked replay shadow goes inactive, the arrow falls back to the live
		// LittleGirl.
		if(_Target == HLSingleton<HLReplay>.Instance.LittleGirlShadow && !(_Target.activeInHierarchy)) {
			SetTarget(HLSingleton<HLGameController>.Instance.LittleGirl);
		}
		
		Plane[] planes = GeometryUtility.CalculateFrustumPlanes(Camera.main);
		// return value = true if bound intersects planes
		if(GeometryUtility.TestPlanesAABB(planes, _Target.GetComponent<BoxCollider>().bounds)) {
            Hide();
		} else {
            Show();
		}
		
		// 指示状态
		if(stat == HLObjectIndicatorStatus.Show) {
			Vector3 start = HLSingleton<HLGameController>.Instance.MainCharacter.transform.position;
			// Both ends are flattened to y = 0 so the ray runs along the ground.
			start.y = 0;
			Vector3 end = _Target.transform.position;
			end.y = 0;
			Vector3 directional = end - start;
			
			ray.origin = start;
			ray.direction = directional;
			
			// The first four planes from CalculateFrustumPlanes are left, right, bottom and top;
			// near and far are skipped, and the first usable hit wins.
			for(int i = 0; i < 4; ++i) {
				float enter;
				if(planes[i].Raycast(ray, out enter)) {
					// Crossings beyond the target itself are ignored.
					if(enter > Vector3.Distance(start, end)) {
                        continue;
					}
					
					Vector3 intersection = ray.GetPoint(enter);
					Vector3 screenPos = Camera.main.WorldToScreenPoint(intersection);
					
					screenPos.z = 0;
                    float halfWidth = cachedRectTransform.sizeDelta.x * cachedRectTransform.pivot.x;
                    float halfHeight = cachedRectTransform.sizeDelta.y * cachedRectTransform.pivot.y;
                    float width = Camera.main.pixelWidth;
                    float height = Camera.main.pixelHeight;

                    // A point more than 0.001 pixels off screen means this plane was crossed
                    // outside the visible edge, so the next plane is tried.
                    if (screenPos.x < -0.001f || screenPos.x > width + 0.001f || screenPos.y < -0.001f || screenPos.y > height + 0.001f)
                    {
                        continue;
                    }

					// Keeps the whole arrow on screen: with pivot 0.5 and a 40-pixel width, x
					// stays between 20 and width - 20.
					screenPos.x = Mathf.Clamp(screenPos.x, halfWidth, width - halfWidth);
					screenPos.y = Mathf.Clamp(screenPos.y, halfHeight, height - halfHeight);
					
					transform.position = screenPos;


                    Vector3 center = new Vector3(width / 2, height / 2, 0);
                    screenPos = screenPos - center;

                    // Vector3.Angle only gives 0 to 180, so the sign comes from y; on an 800x600
                    // screen a point at (400, 0) is (0, -300) from the centre and yields -90.
                    float angle = Vector3.Angle(Vector3.right, screenPos);
                    if (screenPos.y < 0)
                    {
                        angle *= -1;
                    }
                    
					cachedRectTransform.eulerAngles = new Vector3(0, 0, angle);
                    // Keeps the icon upright in world space while its parent turns.
                    icon.rectTransform.eulerAngles = Vector3.zero;
                    break;
				}
			}
		}
	}
	
	public void Show() {
		stat = HLObjectIndicatorStatus.Show;
		image.enabled = true;
        icon.enabled = true;

		// Runs on every off-screen pass, so the icon follows a change of target.
		ChangeImage();
	}
	
	public void Hide() {
		stat = HLObjectIndicatorStatus.Hide;
		image.enabled = false;
        icon.enabled = false;
    }
	
	public void ChangeImage() {
		if(_Target == null) {
			return;
		}
		
		HLMainCharacter target = _Target.GetComponent<HLMainCharacter>();
		if(target.Type == HLMainCharacter.HLCharType.BigDaddy) {
            icon.sprite = sourceImage[1];
		}
		else {
            icon.sprite = sourceImage[0];
		}
	}
}
