/*
 * Shows a damage number that travels along one of two Bezier curves and then returns itself to a
 * pool. SetDamage resets the anchor, progress and label, then sets show, so Update advances t by
 * deltaTime times speed each frame and moves the anchor to the chosen curve's point. Past 0.99 it
 * stops and despawns from "FloatingInfoPool".
 */
using UnityEngine;
using PathologicalGames;

public class FloatingInfo : MonoBehaviour {

    public enum Direction {
        left, right
    }

    [SerializeField]
	Transform uiAnchor;

    [SerializeField]
    UISprite spriteBg;

    [SerializeField]
    UILabel hurtLabel;

    [SerializeField]
    BezierCurve leftBezierCurve;

    [SerializeField]
    BezierCurve rightBezierCurve;

    Direction direction;

    [SerializeField]
    float t;

    [SerializeField]
    float speed = 1f;

    bool show;

    #region Unity lifecircle

    void Awake() {

		// Replaces any serialized references with children found by name, so "uiAnchor",
		// "leftCurve" and "rightCurve" must exist.
		uiAnchor = transform.FindChild ("uiAnchor");

        spriteBg = GetComponentInChildren<UISprite>();
        hurtLabel = GetComponentInChildren<UILabel>();

        leftBezierCurve = transform.FindChild("leftCurve").GetComponent<BezierCurve>();
        rightBezierCurve = transform.FindChild("rightCurve").GetComponent<BezierCurve>();
    }

    void Start() {

    }

    void Update () {
    
        if (!show)
            return;

        t += Time.deltaTime * speed;

        // With speed 1 the trip lasts about one second; speed 2 halves it.
        if (t > 0.99f) {
            show = false;
            OnComplete();
            return;
        }

        switch(direction) {
            case Direction.left:
			uiAnchor.position = leftBezierCurve.GetPointAt(t);
            break;

            case Direction.right:
			uiAnchor.position = rightBezierCurve.GetPointAt(t);
            break;
        }
    }

    #endregion

    public void SetDamage(int damage, Direction d) {


		// Puts the anchor back at the origin so an instance reused from the pool starts fresh.
		uiAnchor.localPosition = Vector3.zero;
        t = 0;

        direction = d;

        hurtLabel.text = damage.ToString();
        // Adds 40 pixels of padding, e.g. a label printed 60 wide gets a background 100 wide.
        spriteBg.width = (int) hurtLabel.printedSize.x + 40;

        show = true;
    }

    /// <summary>
    /// Despawns only while the pool still counts this transform as spawned.
    /// </summary>
    void OnComplete() {

        // 回收
        if (PoolManager.Pools["FloatingInfoPool"].IsSpawned(transform))
            PoolManager.Pools["FloatingInfoPool"].Despawn(transform);
    }
}
