// Stand-in for EZ Camera Shake's CameraShaker (not available here): runs the shakes started on it, adding their offsets to its transform's local position and angles each frame.
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake
{
    /// <summary>
    /// Put on the camera (or its parent). Each Update takes back the offset applied the frame
    /// before (unless another script has moved the transform since), sums the active shakes times
    /// their position and rotation influences and adds that to localPosition and localEulerAngles;
    /// finished shakes are dropped, so the transform is left where it would be without them.
    /// </summary>
    public class CameraShaker : MonoBehaviour
    {
        /// <summary>The last CameraShaker that woke up.</summary>
        public static CameraShaker Instance;

        readonly List<CameraShakeInstance> cameraShakeInstances = new List<CameraShakeInstance>();

        bool applied;

        Vector3 basePosition;

        Quaternion baseRotation;

        Vector3 shakenPosition;

        Quaternion shakenRotation;

        void Awake()
        {
            Instance = this;
        }

        void OnDestroy()
        {
            if (ReferenceEquals(Instance, this))
            {
                Instance = null;
            }
        }

        /// <summary>Starts a shake that fades in over fadeInTime and then out over fadeOutTime seconds.</summary>
        public CameraShakeInstance ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime, Vector3 posInfluence, Vector3 rotInfluence)
        {
            CameraShakeInstance shake = new CameraShakeInstance(magnitude, roughness, fadeInTime, fadeOutTime);
            shake.PositionInfluence = posInfluence;
            shake.RotationInfluence = rotInfluence;
            cameraShakeInstances.Add(shake);
            return shake;
        }

        void Update()
        {
            Transform t = transform;
            if (applied)
            {
                if (t.localPosition == shakenPosition)
                {
                    t.localPosition = basePosition;
                }
                if (t.localRotation == shakenRotation)
                {
                    t.localRotation = baseRotation;
                }
                applied = false;
            }

            Vector3 positionOffset = Vector3.zero;
            Vector3 rotationOffset = Vector3.zero;
            for (int i = 0; i < cameraShakeInstances.Count; i++)
            {
                CameraShakeInstance shake = cameraShakeInstances[i];
                if (shake.CurrentState == CameraShakeState.Inactive)
                {
                    cameraShakeInstances.RemoveAt(i);
                    i--;
                    continue;
                }
                Vector3 amount = shake.UpdateShake(Time.deltaTime);
                positionOffset += Vector3.Scale(amount, shake.PositionInfluence);
                rotationOffset += Vector3.Scale(amount, shake.RotationInfluence);
            }

            if (cameraShakeInstances.Count > 0)
            {
                basePosition = t.localPosition;
                baseRotation = t.localRotation;
                t.localPosition = basePosition + positionOffset;
                t.localEulerAngles = baseRotation.eulerAngles + rotationOffset;
                shakenPosition = t.localPosition;
                shakenRotation = t.localRotation;
                applied = true;
            }
        }
    }
}
