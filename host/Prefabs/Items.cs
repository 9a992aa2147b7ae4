using System.Collections.Generic;
using UnityEngine;
using ID = HLItemController.HLItemID;
using CharType = HLMainCharacter.HLCharType;

namespace Host
{
    /// <summary>
    /// The pickups (Prefabs/Item/*, named by the Dungeon drop lists and by HLItemController):
    /// HLItemSphere with its item id, value and owners, a "Model" whose Animator's first
    /// parameter (IsPopping) drives the pop, and a trigger the hero walks into. Gold is HLItemGold.
    /// </summary>
    public static partial class Prefabs
    {
        private static readonly List<CharType> Both = new List<CharType> { CharType.LittleGirl, CharType.BigDaddy };
        private static readonly List<CharType> DaddyOnly = new List<CharType> { CharType.BigDaddy };

        private static void RegisterItems()
        {
            // Kits, ammo and exp: a value (HP, percent of the gun's ammo, exp) and a name (lang 601..605).
            Item("ItemHP", ID.ItemHP, 2, 601, Both, false);
            Item("ItemSmallAmmo", ID.ItemSmallAmmo, 25, 602, DaddyOnly, false);
            Item("ItemMiddleAmmo", ID.ItemMiddleAmmo, 50, 603, DaddyOnly, false);
            Item("ItemBigAmmo", ID.ItemBigAmmo, 100, 604, DaddyOnly, false);
            Item("ItemExp", ID.ItemExp, 10, 605, Both, false);
            Item("AmmoSphere", ID.AmmoSphere, 25, 606, DaddyOnly, false);
            // Slot items: used from the item slots; the name is the shop row's (lang 301..312).
            Item("ItemGlue", ID.ItemGlue, 0, 301, Both, true);
            Item("ItemBomb", ID.ItemBomb, 0, 302, Both, true);
            Item("ItemShrinkFlower", ID.ItemShrinkFlower, 0, 303, Both, true);
            Item("ItemHidingFriut", ID.ItemHidingFriut, 0, 304, Both, true);
            Item("ItemThunderFriut", ID.ItemThunderFriut, 0, 305, Both, true);
            Item("ItemPimiento", ID.ItemPimiento, 0, 306, Both, true);
            Item("ItemFreeze", ID.ItemFreeze, 0, 307, Both, true);
            Item("ItemMushroom", ID.ItemMushroom, 0, 308, Both, true);
            Item("ItemMusicFlower", ID.ItemMusicFlower, 0, 309, Both, true);
            Item("ItemLightStone", ID.ItemLightStone, 0, 310, Both, true);
            Item("ItemStinkyFlower", ID.ItemStinkyFlower, 0, 311, Both, true);
            Item("ItemBeeBomb", ID.ItemBeeBomb, 0, 312, Both, true);
            Resource("Prefabs/Item/ItemGold", Gold);
            // Gun pickups (Prefabs/Item/ItemWeapon/Item<prefabPath>): the gun id, its level, the
            // percent of its ammo it comes with, its name (WeaponData.nameId).
            foreach (WeaponRow row in WeaponRows)
            {
                WeaponRow r = row;
                Resource("Prefabs/Item/ItemWeapon/Item" + r.Path, () => Gun(r));
            }
        }

        private static void Item(string name, ID id, int value, int nameId, List<CharType> owners, bool slotItem)
        {
            Resource("Prefabs/Item/" + name, () =>
            {
                HLItemSphere sphere = Sphere(name, id, value, nameId, owners);
                sphere.isUsedItem = slotItem;
                return sphere.gameObject;
            });
        }

        private static GameObject Gun(WeaponRow row)
        {
            HLItemSphere sphere = Sphere("Item" + row.Path, ID.ItemGun, 50, row.NameId, DaddyOnly);
            sphere.gunId = row.Id;
            sphere.level = row.Level;
            return sphere.gameObject;
        }

        private static HLItemSphere Sphere(string name, ID id, int value, int nameId, List<CharType> owners)
        {
            GameObject item = new GameObject(name);
            item.layer = ItemLayer;
            Sphere(item, 0.5f, true);
            GameObject model = Model(item);
            model.transform.localPosition = new Vector3(0f, 0.5f, 0f);
            Animator animator = model.AddComponent<Animator>();
            animator.AddParameter("IsPopping", AnimatorControllerParameterType.Bool);
            animator.AddState("Idle", 1f, true);
            animator.AddState("Pop", 0.5f, true);
            animator.AddTransition("IsPopping", "Pop");
            Hop(item);
            Adsorb(item, id);
            HLItemSphere sphere = item.AddComponent<HLItemSphere>();
            sphere.ItemID = id;
            sphere.ItemValue = value;
            sphere.itemNameID = nameId;
            sphere.OwnerTypeList = new List<CharType>(owners);
            sphere.WaitTimeBeforeCanGet = 1f;
            return sphere;
        }

        /// <summary>A coin: HLItemGold (Model with the PickUp trigger, a Rigidbody it pops with, and the flight curve).</summary>
        private static GameObject Gold()
        {
            GameObject gold = new GameObject("ItemGold");
            gold.layer = ItemLayer;
            Sphere(gold, 0.5f, true);
            Rigidbody body = gold.AddComponent<Rigidbody>();
            body.useGravity = false;
            body.isKinematic = true;
            GameObject model = Model(gold);
            SimpleAnimator(model, "PickUp");
            Hop(gold);
            Adsorb(gold, ID.ItemGold);
            HLItemGold item = gold.AddComponent<HLItemGold>();
            item.ItemID = ID.ItemGold;
            item.ItemValue = 1;
            item.OwnerTypeList = new List<CharType>(Both);
            item.WaitTimeBeforeCanGet = 1f;
            return gold;
        }

        /// <summary>
        /// The hop a dropped pickup flies along when it is thrown out (a jar's exp pieces, an
        /// enemy's coins): up 1.5 and down again, relative to the pickup.
        /// </summary>
        private static void Hop(GameObject item)
        {
            BezierCurve hop = Curve(item);
            hop.AddPointAt(Vector3.zero);
            hop.AddPointAt(new Vector3(0f, 1.5f, 0f));
            hop.AddPointAt(Vector3.zero);
        }

        /// <summary>
        /// "AutoAdsorb": HLAutoAdsorb's trigger, which pulls a landed pickup toward the hero who
        /// comes near it.
        /// </summary>
        private static void Adsorb(GameObject item, ID id)
        {
            GameObject go = Kit.Obj("AutoAdsorb", item);
            Sphere(go, 1.5f, true);
            HLAutoAdsorb adsorb = go.AddComponent<HLAutoAdsorb>();
            adsorb.itemID = id;
            adsorb.Speed = 1f;
            adsorb.acceleration = 0.5f;
            adsorb.Radius = 1.5f;
            adsorb.CanGetTime = 0.2f;
        }

        /// <summary>A Bezier curve child (a hop up and down) for the things that fly along one.</summary>
        private static BezierCurve Curve(GameObject parent, string name = "Curve")
        {
            GameObject go = Kit.Obj(name, parent);
            BezierCurve curve = go.AddComponent<BezierCurve>();
            return curve;
        }
    }
}
