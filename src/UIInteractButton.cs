/*
 * Action button: pressing drops the carried energy if there is any, otherwise starts flying once
 * control is on. Releasing stops flying.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIInteractButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public CharLittleGirl litteGirl;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (litteGirl == null)
        {
            // Finds the player by object name on the first press.
            litteGirl = GameObject.Find("LittleGirl").GetComponent<CharLittleGirl>();
        }
        if (litteGirl.isPickUp)
        {
            litteGirl.PutDownAction();
            litteGirl.PutDownEnergy();
        }
        else
        {
            if (litteGirl.canOperate)
                litteGirl.isFlying = true;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (litteGirl.canOperate)
            litteGirl.isFlying = false;
    }
}
