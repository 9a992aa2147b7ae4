/*
 * Keeps the camera trailing a target object at a set yaw-relative distance and height, and runs
 * scripted zooms. Zoom clamps the distance and height and calls Follow to reposition and aim the
 * camera; Update steps a pending ZoomIn or ZoomOut each frame and fires its finish delegate when
 * the distance gets close to the target. FixedUpdate pans the camera so that the ground under the
 * screen centre slides toward the target's model. Once the target is dead, or the game is won, it
 * zooms in every step instead, and a win also orbits the camera.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;
using UnityStandardAssets.ImageEffects;

public class HLCameraController : HLSingleton<HLCameraController>
{
 
	//*******************************move with hero
	private GameObject FollowTarget;
		#region zoom
	[SerializeField]
	private float FollowSpeed = 8.0f;
	[SerializeField]
	private float height = 25.0f;
	[SerializeField]
	private float distance = 25.0f;
	private float wantedHeight;
	[SerializeField]
	private float minDistance = 10.0f;
	[SerializeField]
	private float maxDistance = 50.0f;
	public Animation anim;
	public GameObject gameOver;
	#endregion
 	public ColorCorrectionCurves colorCorrection;

	public List<GameObject> flakes = new List<GameObject>();
	float rotationAngle;
	public readonly float ZoomInDistance = 15.0f;

	private bool inZoomIn = false;
	private float zoomInTarget;
	private float zoomInSpeed;
	public Action ZoomInFinishDelegate;
	private bool inZoomOut = false;
	private float zoomOutTarget;
	private float zoomOutSpeed;
	public Action ZoomOutFinishDelegate;

	public float OriginalDistance;

     void Awake(){
          // Records the inspector distance before any zoom changes it.
          OriginalDistance = distance;
     }

	/// <summary>
	/// Distance and height move together and are clamped to the same range, so with the defaults a
	/// distance of 25 and a delta of -20 give 5, which is then clamped up to 10.
	/// </summary>
	public void Zoom(float delta)
	{
		distance +=delta;
		height +=delta;
		distance = Mathf.Clamp (distance,minDistance,maxDistance);
        height = Mathf.Clamp(height, minDistance, maxDistance);
		Follow ();
	}

	/// <summary>
	/// Only arms the zoom. Update then applies one step of the given size per frame until the
	/// distance is within two steps of the target.
	/// </summary>
	public void ZoomIn(float target, float speed)
	{
		zoomInTarget = target;
		zoomInSpeed = speed;
		inZoomIn = true;
	}

	public void ZoomOut(float target, float speed)
	{
		zoomOutTarget = target;
		zoomOutSpeed = speed;
		inZoomOut = true;
	}

    /// <summary>
    /// Reassigning the same object does nothing. A new target is snapped to at once through Follow.
    /// </summary>
    public GameObject Target
    {
        get { return FollowTarget; }
        set
        {
            if (FollowTarget != value)
            {
                FollowTarget = value;
                Follow();
            }
        }
	}

	public void CalculateRotationAngle()
	{
	   Vector3 targetForwardNormalized = -FollowTarget.transform.forward.normalized;
	   Vector3 myForwardNormalized = this.transform.forward.normalized;

	   // Stops orbiting once the camera's forward direction is within 0.5 on both x and z of the
	   // direction opposite the target's facing.
	   if (targetForwardNormalized.x - myForwardNormalized.x < 0.5f && 
	       targetForwardNormalized.x - myForwardNormalized.x > -0.5f && 
	       targetForwardNormalized.z - myForwardNormalized.z < 0.5f && 
	       targetForwardNormalized.z - myForwardNormalized.z > -0.5f)
	      return;
	      
	   // Orbits about the world vertical axis through the target at 300 degrees per second.
	   this.transform.RotateAround(FollowTarget.transform.position,Vector3.up,-Time.deltaTime * 300.0f);
	}
    // Update is called once per frame
    void Update()
	{
		if (inZoomIn)
		{
			Zoom(-zoomInSpeed);
			// The delegate runs before the snap below, so it still sees the last stepped distance.
			// The snap does not reposition the camera until the next Zoom call.
			if (Mathf.Abs(zoomInTarget - distance) <= zoomInSpeed * 2.0f) 
			{
				inZoomIn = false;
				if (ZoomInFinishDelegate != null)
					ZoomInFinishDelegate();

				distance = zoomInTarget;
                height = zoomInTarget;
            }
		}
		else if (inZoomOut)
		{
			Zoom(zoomOutSpeed);
			if (Mathf.Abs(zoomOutTarget - distance) <= zoomOutSpeed * 2.0f)
			{
				inZoomOut = false;
				if (ZoomOutFinishDelegate != null)
					ZoomOutFinishDelegate();

				distance = zoomOutTarget;
                height = zoomOutTarget;
            }
		}
	}

	void FixedUpdate()
	{
		if (!FollowTarget)
			return;

		HLMainCharacter mainChar = FollowTarget.GetComponent<HLMainCharacter>();
		if (mainChar.IsDead)
		{
			// Lerp from 0 toward -10 at 0.1 gives -1, so each physics step pulls the camera in by
			// 1 until it reaches minDistance. The win branch uses -0.8 per step.
			float _zoom = Mathf.Lerp (0f, -10f, 0.1f);
			Zoom (_zoom);
			return;
		}
		else if (HLSingleton<HLGameController>.Instance.IsWin)
		{
			float _zoom = Mathf.Lerp (0f, -8f, 0.1f);
			Zoom (_zoom);
			HLSingleton<HLInputController>.Instance.InputEnabled = false;

			CalculateRotationAngle();
			return;
		}

		   // A ray cast through the screen centre finds the ground point the camera is currently
		   // looking at.
		   Ray ray = Camera.main.ScreenPointToRay(new Vector3(Camera.main.pixelWidth / 2, Camera.main.pixelHeight / 2, 0));
		   RaycastHit[] hits = Physics.RaycastAll (ray);

		   if(hits.Length == 0) return;
		
		   // If no hit carries the GroundCollider tag, this stays at the world origin and the
		   // camera pans toward that point.
		   Vector3 groundPoint = Vector3.zero;
		
		   foreach(RaycastHit hit in hits){
			if (hit.transform.CompareTag("GroundCollider"))
			{
				 groundPoint = hit.point;
				break;
			}

		}
		Vector3 modelPos = FollowTarget.GetComponent<HLCreature>().Model.transform.position;
		Vector3 move = modelPos - groundPoint;
		move.y = 0;
		
		// Only the horizontal offset is applied, as a fraction of deltaTime times FollowSpeed per
		// step. A 0.02 step with speed 8 closes 16% of the gap.
		transform.position = Vector3.Lerp(transform.position, transform.position + move, Time.deltaTime * FollowSpeed);	
	}
	
	
	//*******************************move with hero
	private void Follow ()
	{
		if (!FollowTarget)
			return;
		
		wantedHeight = FollowTarget.transform.position.y + height;
		
		// Only the camera's yaw is used to place it behind the target. Its pitch comes from the
		// LookAt afterwards.
		float currentRotationAngle = transform.eulerAngles.y;
		
		Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
		transform.position = FollowTarget.transform.position;
		transform.position -= currentRotation * Vector3.forward * distance;
		transform.position = new Vector3(transform.position.x, wantedHeight, transform.position.z);
		
		
		transform.LookAt(FollowTarget.transform);
	}

	public void PlayerDied(){
		anim.enabled = true;
		anim.Play();
	}
	public void PlayerRecovery(){
		colorCorrection.enabled = false;
		// The step size is fixed from the frame time at the moment of the call and is not
		// recomputed later.
		this.ZoomOut (25f, Time.deltaTime*10);
	}
}
