// Stand-in for Standard Assets' image effect Grayscale (not available here): a camera component that is switched on and off; nothing is rendered here, so it has no settings.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Grayscale : MonoBehaviour
    {
    }
}
