/*
 * Base item holding the shadow-mode flag and item ID; InitComplete records its use and pose to the
 * replay.
 */
using UnityEngine;

public class HLItem : MonoBehaviour
{
	public bool _ShadowMode = false;
    public HLItemController.HLItemID _ID = 0;

	public HLItem()
	{


	}

    protected virtual void InitComplete()
    {
        HLSingleton<HLReplay>.Instance.RecordEventPlayerUseItem(transform.position, transform.eulerAngles, _ID);
    }

}
