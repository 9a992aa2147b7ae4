using UnityEngine;

/// <summary>
/// Singleton with empty Start and Update; it holds no state or behaviour.
/// </summary>
public class HLMechanismController : HLSingleton<HLMechanismController>
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

}
