/*
 * Caches the UIHand child sprite on wake, then hides its own object.
 */
using UnityEngine;

public class AnyKeyNext : MonoBehaviour {

    public UISprite uihand;

    void Awake()
    {
        uihand = transform.FindChild("UIHand").GetComponent<UISprite>();
        gameObject.SetActive(false);
    }

}
