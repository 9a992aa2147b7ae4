/*
 * Button that drives the little girl: a press either puts down what she carries or, if the game
 * controller allows operation, makes her fly until release. FixedUpdate finds "LittleGirl" when
 * unset and shows the button only while canFly.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class UIInteractButton_3 : MonoBehaviour, IPointerDownHandler , IPointerUpHandler {

	public CharLittleGirl_3 litteGirl;

    void Awake() {
        gameObject.SetActive(false);
    }

    public void OnPointerDown(PointerEventData eventData) {

		// Returns after putting down, so one press never also starts flying.
		if (litteGirl.isPickUp) { litteGirl.PutDownAction();
			litteGirl.PutDownEnergy();
			return;}

		if(HLSingleton<GameController1>.Instance.CanOperate)
			litteGirl.isFlying = true;
    }

	public void OnPointerUp(PointerEventData eventData) {
		litteGirl.isFlying = false;
	}


    void FixedUpdate() {

		if (litteGirl == null)
            litteGirl = GameObject.Find("LittleGirl").GetComponent<CharLittleGirl_3>();
        
		gameObject.SetActive (litteGirl.canFly);
    }
}
