/*
 * Each frame rebuilds a text readout from the main character's effect dictionary, listing only the
 * SpeedUp effect's remaining duration rounded to two decimals.
 */
using UnityEngine;

public class HLBuffArea : MonoBehaviour
{

    public GameObject TextArea;

    void Update()
    {
        var dict = HLSingleton<HLGameController>.Instance.MainCharacter.GetComponent<HLMainCharacter>().EffectDict;
        string str = string.Empty;
        foreach (var v in dict)
        {
            if (v.Key == HLCreature.HLEffect.SpeedUp)
            {
                str += "加速: " + System.Math.Round(v.Value.Duration, 2) + " ";
            }
        }
        TextArea.GetComponent<UnityEngine.UI.Text>().text = str;
    }
}
