/*
 * Energy pickup for the little girl, registered on the scene's energy layer. During her normal
 * stage, with the attract-star skill equipped, it drifts toward her each frame. Touching it grants
 * energy and destroys it, unless input is disabled, she is flying or starting to fly, or her
 * carried stars are at the maximum. PutDown restarts the pickup cooldown and plays a jump.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using PathologicalGames;

public class HLEnergySphere : MonoBehaviour
{
	[HideInInspector]
	private bool _Gained;

	public int _EnergyAmount = 1;

    public float attractSpeed = 0.01f;

	float cd;

    float dTime;

	GameObject model;

	Transform littleGirlTras;

    void Awake()
	{
		cd = 1.0f;
		dTime = Time.time;
        model = transform.Find("Model").gameObject;
	}

	void Start()
	{
		littleGirlTras = HLSingleton<HLGameController>.Instance.charLittleGirl.transform;
		HLSingleton<HLSceneController>.Instance.AddObject(gameObject, HLSceneController.LayerType.Energies);
	}

    void Update()
    {
        if (HLSingleton<HLGameController>.Instance.Stage == HLGameController.HLGameStage.LittleGirlNormal)
        {
            if (Singleton<SkillDataManager>.Instance.EquipAttractStar())
            {
                // Lerp by deltaTime*attractSpeed closes a fraction of the remaining gap, so the
                // approach slows near her; at 0.01 and 60 fps that is about 0.017% per frame.
                transform.position = Vector3.Lerp(transform.position, littleGirlTras.position, Time.deltaTime * attractSpeed);
            }
        }
    }

    public void PickUp()
    {
        
    }

    public void PutDown()
    {
		dTime = Time.time;
		Transform model = transform.Find("Model");
		model.GetComponent<Animator>().SetTrigger("Jump");
    }

    void OnTriggerEnter(Collider other)
	{
		HLCharLittleGirl target = other.GetComponent<HLCharLittleGirl>();
		if (target != null && target.Type == HLMainCharacter.HLCharType.LittleGirl)
		{
			if (_Gained || 
                !HLSingleton<HLInputController>.Instance.InputEnabled || 
                target.stat == HLMainCharacter.HLMainCharStatus.Flying || 
                target.stat == HLMainCharacter.HLMainCharStatus.StartFly || 
                target.curCarryStarNums == target.carryStarMaxNums)
			{
				return;
			}

            // Pickup waits until more than cd (1 second) has passed since Awake or the last
            // PutDown.
            if (Time.time - dTime > cd)
            {
                target.GainEnergy(_EnergyAmount);
                target.PickUpEnergy();
                // Destroy takes effect at the end of the frame, so _Gained blocks a second trigger
                // in that frame from granting energy again.
                _Gained = true;

                Destroy(gameObject);
                target.playGainEneryParticle();
            }
		}
    }

	public void SetMaterial(Material m)
	{
		model.GetComponent<MeshRenderer>().material = m;
	}
}
