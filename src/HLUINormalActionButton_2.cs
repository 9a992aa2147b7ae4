/*
 * Hold-to-fire button for BigDaddy: pressing sets its IsAttacked flag and releasing clears it. The
 * label shows the current ammo count each frame. The button deactivates itself in Awake, and its
 * enable and disable handlers toggle a background image.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HLUINormalActionButton_2 : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{

    Text _text;
    
    
    HLAutoAim autoAim;
      public Image Imagebg;
      BigDaddy_2 bigDaddy;
    void Awake()
    {
       _text = transform.FindChild("Text").GetComponent<Text>();
       // Requires objects named BigDaddy and a child named Text to exist when Awake runs.
       bigDaddy = GameObject.Find("BigDaddy").GetComponent<BigDaddy_2>();
       autoAim = bigDaddy.GetComponentInChildren<HLAutoAim>(); gameObject.SetActive(false);

        Imagebg.gameObject.SetActive(false);

    }
    
    //按住不放时射击
    public void OnPointerDown(PointerEventData eventData)
    {
        bigDaddy.IsAttacked = true;
    }
    
    public void OnPointerUp(PointerEventData eventData)
    {
        bigDaddy.IsAttacked = false;
    }
    
    //按钮没有激活时，不射击
    void OnDisable()
    {
          // Clearing the flag here stops firing even when the pointer-up event never arrives
          // because the button was hidden.
          bigDaddy.IsAttacked = false;
         Imagebg.gameObject.SetActive(false);

    }
    
    //按钮激活时，背景图显示出来
    void OnEnable()
    {
        Imagebg.gameObject.SetActive(true);
    }
    
    void Update()
    {
        if (bigDaddy != null)
        {
            _text.text = bigDaddy.ammoNums.ToString();
        }
    }
}
