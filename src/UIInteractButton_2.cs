/*
 * Keeps its own UI object hidden: it switches off at Awake and on any fixed step where it is
 * active.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIInteractButton_2 : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{

	public CharLittleGirl_2 litteGirl;

    void Awake()
    {
        gameObject.SetActive(false);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        
    }

    void FixedUpdate()
    {
       // Anything that turns this object on sees it switched off again at the next physics step.
       if(gameObject.activeSelf)
            gameObject.SetActive(false);
    }
}
