/*
 * Maps item kinds to resource paths, icon names and shop table IDs, spawns item pickups and use
 * effects, and routes item use to its effect. Awake builds the prefab dictionary and loads the
 * weapon table into a static list. The static gun lookups (GetGunName, GetItemNameByID for guns)
 * and SpawnGun read that list, so they need Awake to have run first. Using an item goes through
 * UsedItem: five item kinds go to HLUsedItemController, and the rest go to SpawnItem, which places
 * a Use* prefab for the seven kinds it handles. After the effect, the use is logged against the
 * shop entry found through GetItemDataId.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class HLItemController : HLSingleton<HLItemController>
{
	/// <summary>
	/// The numeric values matter: None is 0 and ItemBeeBomb is 20. GetItemDataId uses each value as
	/// an index into the shop table's HLItems array, so inserting or reordering members shifts
	/// every lookup.
	/// </summary>
	public enum HLItemID
	{
		None,
		AmmoSphere,
		ItemGlue,
		ItemBomb,
		ItemHP,
		ItemGun,
		ItemSmallAmmo,
		ItemMiddleAmmo,
		ItemBigAmmo,
		ItemExp,
		ItemGold,
		ItemShrinkFlower,
		ItemHidingFriut,
		ItemThunderFriut,
		ItemPimiento,
		ItemFreeze,
		ItemMushroom,
		ItemMusicFlower,
		ItemLightStone,
		ItemStinkyFlower,
		ItemBeeBomb
	}

	/// <summary>
	/// Pickup prefabs for nine kinds. Awake copies them into ItemSpherePrefabDict, so they must be
	/// set before Awake runs, and a later change to one of these fields does not reach the
	/// dictionary.
	/// </summary>
	public GameObject		AmmoSphere;
	public GameObject		ItemGlue;
	public GameObject		ItemBomb;
	public GameObject		ItemHP;
	public GameObject		ItemExp;
	public GameObject		ItemSmallAmmo;
	public GameObject		ItemMiddleAmmo;
	public GameObject		ItemBigAmmo;
	public GameObject		ItemGold;
	
	/// <summary>
	/// Holds only the nine kinds set in Awake; indexing it with any other HLItemID, such as
	/// ItemGun, throws KeyNotFoundException.
	/// </summary>
	public Dictionary<HLItemID ,GameObject> ItemSpherePrefabDict;

	/// <summary>
	/// Effect prefabs placed when an item is used; each Set* method instantiates a new copy per
	/// use.
	/// </summary>
	public GameObject	UseBomb;
	public GameObject	UseGlue;
	public GameObject	UseMushroom;
	public GameObject	UseMusicFlower;
	public GameObject	UseBeeBomb;
	public GameObject	UseLightStone;
	public GameObject	UseStinkyFlower;

	/// <summary>
	/// Static so the static lookups can reach it. It starts empty and is replaced by the weapon
	/// table in Awake, so before then any gun lookup is out of range.
	/// </summary>
	static List<WeaponData.WeaponTypeData> gunDataList = new List<WeaponData.WeaponTypeData>();

	void Awake()
	{
		ItemSpherePrefabDict = new Dictionary<HLItemID, GameObject> ();
		ItemSpherePrefabDict[HLItemID.AmmoSphere] = AmmoSphere;
		ItemSpherePrefabDict[HLItemID.ItemGlue] = ItemGlue;
		ItemSpherePrefabDict[HLItemID.ItemBomb] = ItemBomb;
		ItemSpherePrefabDict[HLItemID.ItemHP] = ItemHP;
		ItemSpherePrefabDict[HLItemID.ItemExp] = ItemExp;
		ItemSpherePrefabDict[HLItemID.ItemSmallAmmo] = ItemSmallAmmo;
		ItemSpherePrefabDict[HLItemID.ItemMiddleAmmo] = ItemMiddleAmmo;
		ItemSpherePrefabDict[HLItemID.ItemBigAmmo] = ItemBigAmmo;
		ItemSpherePrefabDict[HLItemID.ItemGold] = ItemGold;

		gunDataList = Singleton<TableDataManager>.Instance.GetWeaponData.data;
	}

	// ========================================
	// Get*

	public static string GetItemNameByID( HLItemID id, int gunID )
	{
		// Returns a path under Prefabs/Item/ for GetItemSphereInstance. Most kinds map to their
		// own enum name, and gunID is only read when id is ItemGun.
		if( HLItemID.None == id )
    	{
			return "None";
		}
		else if( id == HLItemID.ItemGlue )
		{
			return "ItemGlue";
		}
		else if( id == HLItemID.ItemBomb )
		{
			return "ItemBomb";
		}
		else if( id == HLItemID.ItemHP )
		{
			return "ItemHP";
		}
		else if( id == HLItemID.ItemGun )
		{
			// Gun pickups lie where SpawnGun loads them: ItemWeapon/Item + the gun's prefabPath.
			return "ItemWeapon/Item" + GetGunName( gunID );
		}
		else if( id == HLItemID.ItemExp )
		{
			return "ItemExp";
		}
		else if( id == HLItemID.ItemSmallAmmo )
		{
			return "ItemSmallAmmo";
		}
		else if( id == HLItemID.ItemMiddleAmmo )
		{
			return "ItemMiddleAmmo";
		}
		else if( id == HLItemID.ItemBigAmmo )
		{
			return "ItemBigAmmo";
		}
		else if( id == HLItemID.ItemGold )
		{
			return "ItemGold";
		}
		else if( id == HLItemID.ItemGun )
		{
			return GetGunName( gunID );
		}
		else if( id == HLItemID.ItemShrinkFlower )
		{
			return "ItemShrinkFlower";
		}
		else if( id == HLItemID.ItemHidingFriut )
		{
			return "ItemHidingFriut";
		}
		else if( id == HLItemID.ItemPimiento )
		{
			return "ItemPimiento";
		}
		else if( id == HLItemID.ItemThunderFriut )
		{
			return "ItemThunderFriut";
		}
		else if( id == HLItemID.ItemFreeze )
		{
			return "ItemFreeze";
		}
		else if( id == HLItemID.ItemMushroom )
		{
			return "ItemMushroom";
		}
		else if( id == HLItemID.ItemMusicFlower )
		{
			return "ItemMusicFlower";
		}
		else if( id == HLItemID.ItemLightStone )
		{
			return "ItemLightStone";
		}
		else if( id == HLItemID.ItemStinkyFlower )
		{
			return "ItemStinkyFlower";
		}
		else if( id == HLItemID.ItemBeeBomb )
		{
			return "ItemBeeBomb";
		}
		return "None";
	}

	public static int GetItemDataId( HLItemID id )
	{
		int[] itemIds = Singleton<TableDataManager>.Instance.GetShopData.HLItems;
		// The enum value itself indexes the shop table's HLItems array. None (0), negative values
		// and values past the array yield 0, which UsedItem treats as "nothing to log".
		return (int)id > 0 && (int)id < itemIds.Length ? itemIds[(int)id] : 0;
	}
	/// <summary>
	/// Gun IDs start at 1: ID 1 reads element 0 of the weapon table, so ID 0 falls outside the
	/// list.
	/// </summary>
	public static string GetGunName( int ID )
	{
		return gunDataList[ID-1].prefabPath;
	}

	/// <summary>
	/// Returns an icon name, not a resource path; the three ammo kinds and ItemGold have no branch
	/// and fall through to "None".
	/// </summary>
	public static string GetItemIconByID( HLItemID id )
	{
		if( HLItemID.None == id )
    	{
			return "None";
		}
		else if( id == HLItemID.AmmoSphere )
		{
			return "AmmoSphere";
		}
		else if( id == HLItemID.ItemGlue )
		{
			return "Item03";
		}
		else if( id == HLItemID.ItemBomb )
		{
			return "icon3";
		}
		else if( id == HLItemID.ItemHP )
		{
			return "FirstAidSphere";
		}
		else if( id == HLItemID.ItemGun )
		{
			return "ItemCarbine";
		}
		else if( id == HLItemID.ItemExp )
		{
			return "ItemExp";
		}
		else if( id == HLItemID.ItemShrinkFlower )
		{
			return "Item07";
		}
		else if( id == HLItemID.ItemHidingFriut )
		{
			return "Item09";
		}
		else if( id == HLItemID.ItemPimiento )
		{
			return "Item10";
		}
		else if( id == HLItemID.ItemThunderFriut )
		{
			return "Item11";
		}
		else if( id == HLItemID.ItemFreeze )
		{
			return "Item04";
		}
		else if( id == HLItemID.ItemMushroom )
		{
			return "Item02";
		}
		else if( id == HLItemID.ItemMusicFlower )
		{
			return "Item06";
		}
		else if( id == HLItemID.ItemLightStone )
		{
			return "Item08";
		}
		else if( id == HLItemID.ItemStinkyFlower )
		{
			return "Item05";
		}
		else if( id == HLItemID.ItemBeeBomb )
		{
			return "Item01";
		}
		return "None";
	}

	/// <summary>
	/// Loads from Resources under Prefabs/Item/ and instantiates a new copy on each call. An
	/// unknown name gives null rather than an error, so callers must check the result.
	/// </summary>
	public static GameObject GetItemSphereInstance( string itemName )
	{
		GameObject prefab = Resources.Load( "Prefabs/Item/" + itemName, typeof(GameObject) ) as GameObject;
		if (prefab != null)
		{
			return Instantiate (prefab);
		}
		return null;
	}
	/// <summary>
	/// Builds the path with GetItemNameByID; for example, ItemGun with gunId 3 loads
	/// Prefabs/Item/ItemWeapon/Item plus the prefabPath of weapon table element 2.
	/// </summary>
	public static GameObject GetItemSphereInstance( HLItemID id, int gunId = 0 /* オプショナル */ )
	{
		string path = GetItemNameByID (id, gunId);
		GameObject gobj = GetItemSphereInstance (path);
		if (id == HLItemID.ItemGun) {
			// A freshly spawned gun pickup carries a full magazine. Its value is the fill percent
			// that GainWeapon reads, as SpawnGun's is.
			gobj.GetComponent<HLItemSphere> ().ItemValue = 100;
		}
		return gobj;
	}

	// ========================================
	// アイテムスポーン (Replay 以外の場合)
	public void SpawnItem( GameObject user, HLItemID itemID )
	{
		// Each of the seven handled kinds places its Use* prefab at the user's current position
		// and rotation; any other ID, including None, does nothing.
		if( itemID == HLItemID.ItemGlue )
		{
			SetGlue( user );
		}
		else if( itemID == HLItemID.ItemBomb )
		{
			SetBomb( user );
		}
		else if( itemID == HLItemID.ItemMushroom )
		{
			SetMushroom( user );
		}
		else if( itemID == HLItemID.ItemMusicFlower )
		{
			SetMusicFlower( user );
		}
		else if( itemID == HLItemID.ItemBeeBomb )
		{
			SetBeeBomb( user );
		}
		else if( itemID == HLItemID.ItemLightStone )
		{
			SetLightStone( user );
		}
		else if( itemID == HLItemID.ItemStinkyFlower )
		{
			SetStinkyFlower( user );
		}
	}

	// リプレイ用 ( パラメータが微差するので同期で生成する )
	public void SpawnItem( HLReplay.HLReplayData data )
	{
		// The replay record stores the item kind as a number in AdditionalData and the placement
		// in Pos and EulerAngles. The effect therefore appears where it was recorded rather than
		// at a live user, and only glue and bomb are replayed.
		if( (HLItemID)data.AdditionalData == HLItemID.ItemGlue )
		{
			SetGlue( data.Pos, data.EulerAngles );
		}
		else if( (HLItemID)data.AdditionalData == HLItemID.ItemBomb )
		{
			SetBomb( data.Pos, data.EulerAngles );
		}
	}

	void SpeedUp( GameObject user )
	{
		user.GetComponent<HLCreature>().AddEffect( HLCreature.HLEffect.SpeedUp, -1.0f, 0.0f );
	}

	void SetGlue( GameObject user )
	{
		SetGlue( user.transform.position, user.transform.eulerAngles );
	}
	/// <summary>
	/// Shared by live use and replay, so both paths place glue the same way from a position and
	/// angles.
	/// </summary>
	void SetGlue( Vector3 pos, Vector3 eulerAngles )
	{
		GameObject effect = (GameObject)Instantiate( UseGlue );
		effect.transform.position = pos;
		effect.transform.eulerAngles = eulerAngles;
	}

	void SetBomb( GameObject user )
	{
		SetBomb( user.transform.position, user.transform.eulerAngles );
	}
	/// <summary>
	/// Shared by live use and replay in the same way as SetGlue.
	/// </summary>
	void SetBomb( Vector3 pos, Vector3 eulerAngles )
	{
		GameObject effect = (GameObject)Instantiate( UseBomb );
		effect.transform.position = pos;
		effect.transform.eulerAngles = eulerAngles;
	}

	void SetMushroom( GameObject user )
	{
		// 位置修正
		GameObject effect = (GameObject)Instantiate( UseMushroom );

		// Position and rotation are copied once at spawn. The effect is not parented to the user,
		// so it stays put when the user moves.
		effect.transform.position = user.transform.position;
		effect.transform.eulerAngles = user.transform.eulerAngles;
	}

	void SetMusicFlower( GameObject user )
	{
		// 位置修正
		GameObject effect = (GameObject)Instantiate( UseMusicFlower );
		effect.transform.position = user.transform.position;
		effect.transform.eulerAngles = user.transform.eulerAngles;
	}

	void SetBeeBomb( GameObject user )
	{
		// 位置修正
		GameObject effect = (GameObject)Instantiate( UseBeeBomb );
		effect.transform.position = user.transform.position;
		effect.transform.eulerAngles = user.transform.eulerAngles;
	}

	void SetLightStone( GameObject user )
	{
		// 位置修正
		GameObject effect = (GameObject)Instantiate( UseLightStone );
		effect.transform.position = user.transform.position;
		effect.transform.eulerAngles = user.transform.eulerAngles;
	}

	void SetStinkyFlower( GameObject user )
	{
		// 位置修正
		GameObject effect = (GameObject)Instantiate( UseStinkyFlower );
		effect.transform.position = user.transform.position;
		effect.transform.eulerAngles = user.transform.eulerAngles;
	}

	// 武器の生成
	public void SpawnGun( int id, Vector3 pos, int ammoCount )
	{
		// Builds the same path that GetItemNameByID builds for ItemGun, but the magazine value
		// comes from ammoCount instead of a fixed 100.
		GameObject gobj = GetItemSphereInstance( "ItemWeapon/Item" + gunDataList[id-1].prefabPath );
		// A missing prefab leaves nothing spawned and raises no error.
		if( gobj != null )
		{
			gobj.transform.position = pos;
			gobj.GetComponent<HLItemSphere>().ItemValue = ammoCount;
		}
	}

	// ========================================
	// アイテム使用時の処理
	// アイテムの効果
	public void UsedItem( GameObject go, HLItemController.HLItemID id )
	{
		// These five kinds act through HLUsedItemController and place no prefab here.
		if( id == HLItemController.HLItemID.ItemShrinkFlower )
		{
			HLUsedItemController.Instance.UsedShrinkFlower( go );
		}
		else if( id == HLItemController.HLItemID.ItemHidingFriut )
		{
			HLUsedItemController.Instance.UsedHidingFriut( go );
		}
		else if( id == HLItemController.HLItemID.ItemPimiento )
		{
			HLUsedItemController.Instance.UsedPimiento( go );
		}
		else if( id == HLItemController.HLItemID.ItemThunderFriut )
		{
			HLUsedItemController.Instance.UsedThunderFriut( go );
		}
		else if( id == HLItemController.HLItemID.ItemFreeze )
		{
			HLUsedItemController.Instance.UsedFreezeItem( go );
		}
		else
		{
			// Kinds without a SpawnItem branch, such as the ammo kinds, reach here and produce no
			// effect.
			SpawnItem( go, id );
		}

		// GetItemDataId gives a 1-based shop ID, so one is subtracted for the list index. Say
		// HLItems[2] is 5 for ItemGlue: index 4 reads the fifth shop entry. A result of 0 gives
		// index -1, which the range check skips.
		int index = GetItemDataId (id) - 1;
		var itemData = Singleton<TableDataManager>.Instance.GetShopData.data;
		if (0 <= index && index < itemData.Count) {
			// Logged after the effect, once per use, with count 1 and the shop entry's nameID.
			TDGAItem.OnUse( "ItemNameID:" + itemData[index].nameID, 1 );
		}
	}
}
