/*
 * When Escape is released, asks for confirmation with a yes/no MessageBox showing language string
 * 185, and quits the application only if the callback receives true.
 */
using UnityEngine;

public class GameQuitController : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            HLSingleton<MessageBox>.Instance.Show(Singleton<LanguageManager>.Instance.GetLanguageString(185), MessageBox.MessageBoxType.YesNo, MessageBoxCallBack, null, null);
        }
    }

    void MessageBoxCallBack(bool b, Object u, object s)
    {
        if (b)
        {
            Application.Quit();
        }
    }
}
