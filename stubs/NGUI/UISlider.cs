// Stand-in for NGUI's UISlider (not available here): a progress bar that the player drags; here the value is set by scripts or the host.
using UnityEngine;

public class UISlider : UIProgressBar
{
}
