/*
 * Switches this object's MeshRenderer material between the day and night sky materials.
 */
using UnityEngine;

public class HLSkySphereController : HLSingleton<HLSkySphereController>
{
    public Material _DayMaterial;
    public Material _NightMaterial;

    public void BeginDay()
    {
        GetComponent<MeshRenderer>().material = _DayMaterial;
    }
    public void BeginNight()
    {
        GetComponent<MeshRenderer>().material = _NightMaterial;
    }
}
