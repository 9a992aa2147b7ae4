/*
 * Credits screen. Show turns it on over the login screen, hiding the login UI and earth, and half
 * a second later starts a girl character running, whose HLStaffGirl script is then moved every
 * frame. OnEnable fills the credit labels from the language table. After closeTime seconds,
 * releasing the left mouse button calls Hide, which brings back the login UI and earth and
 * destroys this object, so each instance is shown once.
 */
using UnityEngine;
using System.Collections.Generic;

public class HLStaff : MonoBehaviour {
    public GameObject girl;
    public GameObject staffCamera;
    public GameObject finalAnimation;
    public GameObject loginUI;
	public GameObject PCLoginUI;
    public GameObject earth;

    private Animator girlAnim;
    private HLStaffGirl girlScript;
    private bool moveBegan;
    private float curTime;

    public float girlSpeed = 4f;
    public float closeTime = 2;

    public List<UILabel> names = new List<UILabel>();
    public List<UILabel> programer = new List<UILabel>();
    public List<UILabel> Planners = new List<UILabel>();
    public List<UILabel> art3d = new List<UILabel>();
    public List<UILabel> conceptDesigner = new List<UILabel>();
    public List<UILabel> animator = new List<UILabel>();
    public List<UILabel> UISupport = new List<UILabel>();
    public List<UILabel> artSupport = new List<UILabel>();
    public List<UILabel> musicSupport = new List<UILabel>();
    public List<UILabel> progAndPlanner = new List<UILabel>();
    public List<UILabel> producer = new List<UILabel>();

    // Use this for initialization
    void Start () {
        // Cached here; Update uses girlScript only after GirlStartRun has set moveBegan.
        girlAnim = girl.GetComponent<Animator>();
        girlScript = girl.GetComponent<HLStaffGirl>();	
	}

    public void Show()
    {
        gameObject.SetActive(true);
        loginUI.SetActive(false);
        earth.SetActive(false);
        // Starts the closeTime wait that keeps the screen from closing at once.
        curTime = Time.time;
        // GirlStartRun is invoked by name, so renaming that method breaks the delayed start.
        Invoke("GirlStartRun", 0.5f);
    }

    void OnEnable()
    {
        // Each name label gets its own string ID counting up from 168, so names[2] uses 170; every
        // other list below shares one ID across all its labels.
        for (int i = 0; i < names.Count; i++)
        {
            var str = Singleton<LanguageManager>.Instance.GetLanguageString(i + 168);
            names[i].text = "[b]" + str + "[-]";
        }
        for (int i = 0; i < programer.Count; i++)
        {
            var str = Singleton<LanguageManager>.Instance.GetLanguageString(158);
            programer[i].text = "[b]" + str + "[-]";
        }
        for (int i = 0; i < Planners.Count; i++)
        {
            var str = Singleton<LanguageManager>.Instance.GetLanguageString(160);
            Planners[i].text = "[b]" + str + "[-]";
        }
        for (int i = 0; i < art3d.Count; i++)
        {
            var str = Singleton<LanguageManager>.Instance.GetLanguageString(159);
            art3d[i].text = "[b]" + str + "[-]";
        }
        for (int i = 0; i < conceptDesigner.Count; i++)
        {
            var str = Singleton<LanguageManager>.Instance.GetLanguageString(162);
            conceptDesigner[i].text = "[b]" + str + "[-]";
        }
        for (int i = 0; i < animator.Count; i++)
        {
            var str = Singleton<LanguageManager>.Instance.GetLanguageString(161);
            animator[i].text = "[b]" + str + "[-]";
        }
        for (int i = 0; i < UISupport.Count; i++)
        {
            var str = Singleton<LanguageManager>.Instance.GetLanguageString(163);
            UISupport[i].text = "[b]" + str + "[-]";
        }
        for (int i = 0; i < artSupport.Count; i++)
        {
            var str = Singleton<LanguageManager>.Instance.GetLanguageString(164);
            artSupport[i].text = "[b]" + str + "[-]";
        }
        for (int i = 0; i < musicSupport.Count; i++)
        {
            var str = Singleton<LanguageManager>.Instance.GetLanguageString(165);
            musicSupport[i].text = "[b]" + str + "[-]";
        }
        for (int i = 0; i < progAndPlanner.Count; i++)
        {
            var str = Singleton<LanguageManager>.Instance.GetLanguageString(166);
            progAndPlanner[i].text = "[b]" + str + "[-]";
        }
        for (int i = 0; i < producer.Count; i++)
        {
            var str = Singleton<LanguageManager>.Instance.GetLanguageString(167);
            producer[i].text = "[b]" + str + "[-]";
        }
    }

	// Update is called once per frame
	void Update () {
        if (moveBegan)
        {
           
            girlScript.Moving();
        }
        // Clicks are ignored until closeTime seconds after Show, 2 by default.
        if (Time.time - curTime > closeTime)
        {
            if (Input.GetMouseButtonUp(0))
            {
                Hide();
            }
        }
	}


    void GirlStartRun()
    {
        // Sets the Animator's Run bool, so the controller needs a parameter of that name.
        girlAnim.SetBool("Run", true);
        moveBegan = true;
    }

    public void Hide()
    {
        earth.SetActive(true);
        loginUI.SetActive(true);
        // Destroying rather than hiding means showing the credits again needs a new instance.
        Destroy(gameObject);
    }
}
