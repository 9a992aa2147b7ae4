/*
 * A hold-to-fire button: pressing sets bigDaddy.IsAttacked, and releasing or disabling the button
 * clears it. Each physics step it shows bigDaddy's ammo count in its child Text and hides its
 * background, image and text while the game is paused. Awake deactivates the button, so it stays
 * hidden until something enables it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class HLUINormalActionButton_3 : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private Text _text;
    private HLAutoAim autoAim;

    public BigDaddy_3 bigDaddy;
    public Image image;
    public Text text; 
    public GameObject imageBg;

    void Awake()
    {
        _text = transform.FindChild("Text").GetComponent<Text>();
        // bigDaddy must already be assigned here, since Awake reads it.
        autoAim = bigDaddy.GetComponentInChildren<HLAutoAim>(); 
        gameObject.SetActive(false);          
    }



    void FixedUpdate()
    {
        if (bigDaddy != null)
        {
            _text.text = bigDaddy.ammoNums.ToString();
        }

        if (HLSingleton<GameController1>.Instance.isGamePause)
        {
            imageBg.SetActive(false);
            image.enabled = false;
            text.enabled= false;
        }
        else
        {
            imageBg.SetActive(true);
            image.enabled = true;
            text.enabled = true;
        }
    }

    public void OnPointerDown (PointerEventData eventData) {
        bigDaddy.IsAttacked = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        bigDaddy.IsAttacked = false;
    }

    void OnDisable()
    {
        imageBg.SetActive(false);
        // Clearing the flag here stops firing if the button is hidden while it is held down.
        bigDaddy.IsAttacked = false;
    }

    void OnEnable()
    {
        imageBg.SetActive(true);
    }
}
