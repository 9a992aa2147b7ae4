using System;
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    /// <summary>
    /// The game's copy of the Standard Assets camera script, changed like HLCameraController for
    /// the rookie guide levels: the camera keeps distance and height from its Target, zooms in and
    /// out on request and reports the end of each zoom, and closes in on the hero once gameWin or
    /// gameOver is set.
    /// </summary>
    public class SmoothFollow : MonoBehaviour
    {
        [SerializeField]
        private GameObject target;
        [SerializeField]
        private float distance = 25.0f;
        [SerializeField]
        private float height = 25.0f;
        /// <summary>
        /// How fast the camera turns behind the target's facing; 0 keeps the camera's own yaw, as
        /// HLCameraController does, so the joystick's camera-relative moves stay put.
        /// </summary>
        [SerializeField]
        private float rotationDamping = 0.0f;
        /// <summary>
        /// How fast the camera's height follows; 0 places it at once, as HLCameraController does.
        /// </summary>
        [SerializeField]
        private float heightDamping = 0.0f;
        [SerializeField]
        private float minDistance = 10.0f;
        [SerializeField]
        private float maxDistance = 50.0f;

        public readonly float ZoomInDistance = 15.0f;
        public float OriginalDistance;

        public bool gameWin = false;
        public bool gameOver = false;

        private bool inZoomIn = false;
        private float zoomInTarget;
        private float zoomInSpeed;
        public Action ZoomInFinishDelegate;
        private bool inZoomOut = false;
        private float zoomOutTarget;
        private float zoomOutSpeed;
        public Action ZoomOutFinishDelegate;

        void Awake()
        {
            OriginalDistance = distance;
        }

        public GameObject Target
        {
            get { return target; }
            set
            {
                if (target != value)
                {
                    target = value;
                    Follow(false);
                }
            }
        }

        /// <summary>
        /// Distance and height move together and are each clamped to [minDistance, maxDistance].
        /// </summary>
        void Zoom(float delta)
        {
            distance += delta;
            height += delta;
            distance = Mathf.Clamp(distance, minDistance, maxDistance);
            height = Mathf.Clamp(height, minDistance, maxDistance);
        }

        /// <summary>
        /// Zooms by speed each frame until distance is within two steps of target; then
        /// ZoomInFinishDelegate runs and distance and height are set to target.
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

        void Update()
        {
            if (inZoomIn)
            {
                Zoom(-zoomInSpeed);
                if (Mathf.Abs(zoomInTarget - distance) <= zoomInSpeed * 2.0f)
                {
                    inZoomIn = false;
                    // As in HLCameraController, the delegate runs before the snap.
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
            if (!target)
                return;

            // As HLCameraController does on death and on victory: Lerp(0, -10, 0.1) closes in by
            // one unit per physics step, Lerp(0, -8, 0.1) by 0.8 while the camera turns to face
            // the hero, until the clamp stops it.
            if (gameOver)
            {
                Zoom(Mathf.Lerp(0f, -10f, 0.1f));
            }
            else if (gameWin)
            {
                Zoom(Mathf.Lerp(0f, -8f, 0.1f));
                CalculateRotationAngle();
            }
        }

        void LateUpdate()
        {
            Follow(true);
        }

        /// <summary>
        /// Orbits at 300 degrees per second until the camera's forward is within 0.5 per axis of
        /// the hero's reversed forward, so that it ends up facing the hero.
        /// </summary>
        void CalculateRotationAngle()
        {
            Vector3 targetForwardNormalized = -target.transform.forward.normalized;
            Vector3 myForwardNormalized = transform.forward.normalized;

            if (targetForwardNormalized.x - myForwardNormalized.x < 0.5f &&
                targetForwardNormalized.x - myForwardNormalized.x > -0.5f &&
                targetForwardNormalized.z - myForwardNormalized.z < 0.5f &&
                targetForwardNormalized.z - myForwardNormalized.z > -0.5f)
                return;

            transform.RotateAround(target.transform.position, Vector3.up, -Time.deltaTime * 300.0f);
        }

        /// <summary>
        /// Puts the camera distance behind the target along the camera's yaw and height above it,
        /// looking at it. With damping, yaw and height ease toward their wanted values instead.
        /// </summary>
        void Follow(bool damped)
        {
            if (!target)
                return;

            float wantedRotationAngle = target.transform.eulerAngles.y;
            float wantedHeight = target.transform.position.y + height;

            float currentRotationAngle = transform.eulerAngles.y;
            float currentHeight = wantedHeight;

            if (damped)
            {
                currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
                if (heightDamping > 0.0f)
                {
                    currentHeight = Mathf.Lerp(transform.position.y, wantedHeight, heightDamping * Time.deltaTime);
                }
            }

            Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
            transform.position = target.transform.position;
            transform.position -= currentRotation * Vector3.forward * distance;
            transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);

            transform.LookAt(target.transform);
        }
    }
}
