/*
 * Maps effect names to prefabs, pairing the two lists by index. In Awake a duplicate name keeps
 * its first prefab and logs a warning. PlayFX instantiates a copy under this object at its
 * position and plays it; unknown names only warn.
 */
using UnityEngine;
using System.Collections.Generic;

public class HLFXController : MonoBehaviour
{
	private Dictionary<string, GameObject> _FXDict;

	public List<string> _FXNames;
	public List<GameObject> _FXObjects;

	void Awake () 
	{
		_FXDict = new Dictionary<string, GameObject>();

		for (int i = 0; i < _FXNames.Count; i++)
		{
			if (!_FXDict.ContainsKey(_FXNames[i]))
			{
				// _FXObjects must be at least as long as _FXNames.
				_FXDict.Add(_FXNames[i], _FXObjects[i]);
			}
			else
			{
				UnityEngine.Debug.LogWarning("FX Config issue, same key detected.");
			}
		}
	}

	public void PlayFX(string name)
	{
		if (_FXDict.ContainsKey(name))
		{
			var go = Instantiate(_FXDict[name]);
			go.transform.parent = this.gameObject.transform;
			go.transform.position = this.gameObject.transform.position;
			// The prefab's root must carry a ParticleSystem.
			go.GetComponent<ParticleSystem>().Play();
		}
		else
		{
			UnityEngine.Debug.LogWarning("FX Play issue, Name:" + name + " not exist.");
		}
	}
}
