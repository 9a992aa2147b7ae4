/*
 * Breakable jar that gives a weighted random drop from the current dungeon's drop list when any
 * main character touches it, using the weights for its size. As the little girl, it is hidden when
 * the jar-seeing skill is off. With another character active, it shows only inside the circle lit
 * by the little girl shadow's spotlight. A jar opens once, playing sound and animation and turning
 * off its idle effect.
 */
using UnityEngine;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using PathologicalGames;
using DG.Tweening;

public class HLItemJar : MonoBehaviour
{
    public enum JarType
    {
        small,
        middle,
        big
    }

    GameObject model;

    List<GameObject> dropList;
    List<int> dropWeigh;
    int allWeigh;

    BoxCollider boxCollider;

    bool IsDestroy;

    public JarType jarType;
    public AudioSource audioOpen;
    public GameObject normalFx;

    void Awake()
    {
        model = transform.Find("Model").gameObject;
        boxCollider = GetComponent<BoxCollider>();
        dropList = Singleton<CutSceneManager>.Instance.GetCurDungeonData.jarDropList;
        normalFx.SetActive(true);
    }

    void Start()
    {
        HLSingleton<HLSceneController>.Instance.AddObject(gameObject, HLSceneController.LayerType.Jars);
        // Weights must be chosen before they are summed. GetDropItem reads dropWeigh by dropList
        // index, so it needs at least as many weights as drops.
        SetJarDropWigh();
        GetAllWeigh();
    }

    void SetJarDropWigh()
    {
        if (jarType == JarType.small)
        {
            dropWeigh = Singleton<CutSceneManager>.Instance.GetCurDungeonData.smallJarDropWeigh;
        }
        else if (jarType == JarType.middle)
        {
            dropWeigh = Singleton<CutSceneManager>.Instance.GetCurDungeonData.middleJarDropWeigh;
        }
        else if (jarType == JarType.big)
        {
            dropWeigh = Singleton<CutSceneManager>.Instance.GetCurDungeonData.bigJarDropWeigh;
        }
    }

    void GetAllWeigh()
    {
        for (int i = 0; i < dropWeigh.Count; i++)
        {
            allWeigh += dropWeigh[i];
        }
    }

    void Update() 
    {
        GameObject mainChar = HLSingleton<HLGameController>.Instance.MainCharacter;
        if (mainChar.GetComponent<HLMainCharacter>().Type == HLMainCharacter.HLCharType.LittleGirl)
        {
            if (!Singleton<SkillDataManager>.Instance.canLookJar)
            {
                model.SetActive(false);
                boxCollider.enabled = false;
            }
        }
        else
        {
            GameObject go_littleGirlShadow = HLSingleton<HLReplay>.Instance.LittleGirlShadow;
            Transform light = go_littleGirlShadow.transform.Find("SpotLight");
            float lightHeight = light.position.y;
            float halfAngle = Mathf.Deg2Rad * light.GetComponent<Light>().spotAngle * 0.5f;
            // The lit circle's radius is height times tan of half the spot angle; a light 4 high
            // with a 90 degree spot gives 4 * tan 45 = 4.
            float lightRadius = lightHeight * Mathf.Tan(halfAngle);
            float distance = Vector3.Distance(transform.position, go_littleGirlShadow.transform.position);
            if (distance <= Mathf.Abs(lightRadius))
            {
                model.SetActive(true);
                boxCollider.enabled = true;
            }
            else
            {
                model.SetActive(false);
                boxCollider.enabled = false;
            }
        }
        


      
    }

    GameObject GetDropItem()
    {
        // Subtracting each weight in turn picks an entry with chance weight/total. With weights 2,
        // 3, 5 and a draw of 4: 4-2=2, then 2-3=-1, so the second entry. A draw that reaches the
        // total matches nothing and returns null.
        int randomInt = HLUtil.Random(0, allWeigh);
        for (int i = 0; i < dropList.Count; i++)
        {
            randomInt = randomInt - dropWeigh[i];
            if (randomInt < 0)
            {
                return dropList[i];
            }
        }
        return null;
    }

    void DrapItem()
    {
        GameObject drapItem = GetDropItem();
        if (drapItem != null)
        {
			if (drapItem.GetComponent<HLItemSphere>().ItemID == HLItemController.HLItemID.ItemExp)
			{
				// An experience roll instead scatters 3, 5 or 7 items by jar size. Each is a
				// random entry from index 1 up to the last and pops to its own nearby ground
				// block, so at least that many blocks must come back.
				int groundNum = 0;
				switch (jarType)
				{
					case JarType.small:
						groundNum = 3;
						break;
					case JarType.middle:
						groundNum = 5;
						break;
					case JarType.big:
						groundNum = 7;
						break;
				}
				List<HLBlock> groundBlockList = HLSingleton<HLMapController>.Instance.GetBlocksInRange(this.transform.position, HLMapGenerator.HLMapElementType.Ground, groundNum);
				for (int i = 0; i < groundNum; ++i)
				{
					int index = Random.Range(1, dropList.Count);
					GameObject drapItemChild = (GameObject)GameObject.Instantiate(dropList[index]);
					drapItemChild.transform.position = transform.position;
					drapItemChild.GetComponent<HLItemSphere>().Pop(transform.position, groundBlockList[i].transform.position);
				}
			}
			else
			{
				GameObject drapItemInstance = (GameObject)GameObject.Instantiate(drapItem);
				drapItemInstance.transform.position = transform.position;
				HLSingleton<HLSceneController>.Instance.AddObject(drapItemInstance, HLSceneController.LayerType.Items);
				// Any other drop spawns at the jar and pops in place with PopRadius 0.
				drapItemInstance.GetComponent<HLItemSphere>().PopRadius = 0;
				drapItemInstance.GetComponent<HLItemSphere>().Pop(false);
			}
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.GetComponent<HLMainCharacter>() != null && !IsDestroy)
        {
            DrapItem();
            audioOpen.Play();
            model.GetComponent<Animator>().SetTrigger("Open");

            normalFx.SetActive(false);
            // IsDestroy makes the jar open only once, while Update keeps managing its visibility.
            IsDestroy = true;
        }
    }
}
