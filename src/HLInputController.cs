/*
 * Turns player input into calls on the game controller's current main character. Movement axes are
 * read in every FixedUpdate, the Jump button triggers an interaction in Update, and SkillPressed
 * and NormalAction handle the other actions. Each entry point returns early while InputEnabled is
 * false or the game is paused.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

public class HLInputController : HLSingleton<HLInputController>
{
    private float LastHSpeed;
    private float LastVSpeed;
    private float LastVelocityUpdate;
    public UnityEngine.GameObject DebugAutoMoveDestination;

    public bool InputEnabled;

	// Use this for initialization
	void Awake () 
    {
        InputEnabled = true;
	}

    public void SetEnable(bool enable)
    {
        InputEnabled = enable;
    }

    // Skill inputs
    public void SkillPressed(int slot)
    {
        if(!InputEnabled || HLSingleton<HLGameController>.Instance.isGamePause)
        {
            return;
        }
		HLSingleton<HLGameController>.Instance.MainCharacter.GetComponent<HLMainCharacter>().DoUseItemBySlot(slot);
    }
    
    public void Interact()
    {
        if(!InputEnabled || HLSingleton<HLGameController>.Instance.isGamePause)
        {
            return;
        }
        HLSingleton<HLGameController>.Instance.MainCharacter.GetComponent<HLMainCharacter>().StartInteract();
    }

    public void NormalAction()
    {
        if(!InputEnabled || HLSingleton<HLGameController>.Instance.isGamePause)
        {
			return;
		}
		HLSingleton<HLGameController>.Instance.MainCharacter.GetComponent<HLMainCharacter>().NormalAction();
	}

	// Update is called once per frame
	void Update () 
    {

        if(!InputEnabled || HLSingleton<HLGameController>.Instance.isGamePause)
        {
            return;
        }


        // Input is ignored while the pointer is over a UI element, so a tap on a button does not
        // also trigger an interaction.
        if (EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }
        // Keyboard Input

        if(CrossPlatformInputManager.GetButton("Jump"))
        {
            Interact();
        }
	}

	void FixedUpdate()
	{
        Operate();
	}

	void Operate()
	{
        if(!InputEnabled || HLSingleton<HLGameController>.Instance.isGamePause)
        {
            return;
        }
		float x = CrossPlatformInputManager.GetAxis("Horizontal");
		float y = CrossPlatformInputManager.GetAxis("Vertical");

        // Called from FixedUpdate, so the fixed timestep is passed along with the raw axis values.
        HLSingleton<HLGameController>.Instance.MainCharacter.GetComponent<HLMainCharacter>().MoveTo(x, y, Time.fixedDeltaTime);
	}
}
