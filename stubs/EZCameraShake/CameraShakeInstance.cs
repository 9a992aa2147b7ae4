// Stand-in for EZ Camera Shake's CameraShakeInstance (not available here): one shake that fades in, fades out and gives a smooth random offset each frame.
using UnityEngine;

namespace EZCameraShake
{
    /// <summary>
    /// A shake of Magnitude (units of position, degrees of rotation, before the influences) that
    /// wobbles Roughness times faster than one cycle a second. A one-shot shake fades in over its
    /// fade-in time, then straight out over its fade-out time, and is then Inactive.
    /// </summary>
    public class CameraShakeInstance
    {
        private float Magnitude;

        private float Roughness;

        internal Vector3 PositionInfluence;

        internal Vector3 RotationInfluence;

        float fadeInDuration;

        float fadeOutDuration;

        bool sustain;

        float currentFadeTime;

        float tick;

        readonly Vector3 seed;

        internal CameraShakeInstance(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            Magnitude = magnitude;
            Roughness = roughness;
            fadeInDuration = fadeInTime;
            fadeOutDuration = fadeOutTime;
            if (fadeInTime > 0f)
            {
                sustain = true;
                currentFadeTime = 0f;
            }
            else
            {
                sustain = false;
                currentFadeTime = 1f;
            }
            seed = new Vector3(Random.Range(0f, 100f), Random.Range(0f, 100f), Random.Range(0f, 100f));
        }

        internal CameraShakeState CurrentState
        {
            get
            {
                if (sustain && fadeInDuration > 0f && currentFadeTime < 1f)
                {
                    return CameraShakeState.FadingIn;
                }
                if (!sustain && currentFadeTime > 0f)
                {
                    return CameraShakeState.FadingOut;
                }
                if (sustain)
                {
                    return CameraShakeState.Sustained;
                }
                return CameraShakeState.Inactive;
            }
        }

        /// <summary>
        /// The shake's offset for this frame (a smooth random value per axis in -Magnitude..Magnitude,
        /// times the fade), then advances the fade by deltaTime.
        /// </summary>
        internal Vector3 UpdateShake(float deltaTime)
        {
            Vector3 amount = new Vector3(Noise(tick, seed.x), Noise(tick, seed.y), Noise(tick, seed.z)) * (Magnitude * currentFadeTime);

            if (sustain && fadeInDuration > 0f)
            {
                currentFadeTime += deltaTime / fadeInDuration;
                if (currentFadeTime >= 1f)
                {
                    // A one-shot shake turns straight round at full strength.
                    currentFadeTime = 1f;
                    sustain = false;
                }
            }
            else if (!sustain)
            {
                currentFadeTime = fadeOutDuration > 0f ? currentFadeTime - deltaTime / fadeOutDuration : 0f;
            }
            currentFadeTime = Mathf.Clamp01(currentFadeTime);

            tick += deltaTime * Roughness;
            return amount;
        }

        /// <summary>A smooth wave in -1..1 made of two sines at unrelated rates, shifted by offset.</summary>
        static float Noise(float t, float offset)
        {
            float a = Mathf.Sin((t + offset) * Mathf.PI * 2f);
            float b = Mathf.Sin((t * 2.37f + offset * 1.61f) * Mathf.PI * 2f);
            return a * 0.6f + b * 0.4f;
        }
    }
}
