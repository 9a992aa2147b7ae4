/*
 * Drill object that takes part in interactions through HLInteractableObjectInterface, offering
 * BeInteract with optional data and PopResource.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class HLDrill : MonoBehaviour, HLInteractableObjectInterface
{

	private int _DrillAmount;

	public HLDrill()
	{
	}

	void Awake()
	{
	}

	// Use this for initialization
	void Start()
	{
	}

	public void BeInteract(GameObject sender, object data = null)
	{
	}
	
	public void PopResource()
	{
	}
}
