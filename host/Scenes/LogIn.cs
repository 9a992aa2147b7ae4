/*
 * Builds the login scene in code. Bootstrap runs first, then the main camera, the Earth object and
 * three scene-wide manager objects. An NGUI root follows, carrying UILogIn with its buttons, gold
 * display and intro. StagePicker, Settings, EquipmentShop and RechargeShop each return their panel
 * root, which is stored on UILogIn. Settings also builds the credits and needs the Earth and the
 * camera made at the start. Dialogs comes last and builds the shared MessageBox and ScreenUITip
 * under the same root.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Utility;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The first scene: the login UI (UILogIn on its root, with the stage picker, the settings,
        /// the equipment shop and the recharge shop), the intro, the credits, the dialogs.
        /// </summary>
        private static void LogIn()
        {
            Bootstrap();
            // The camera and Earth are kept so that the credits built under Settings can refer to
            // them.
            GameObject camera = Kit.MainCamera();
            GameObject earth = Kit.Obj("Earth");
            // Three objects that each carry a single manager component and nothing else.
            Kit.Obj("GameQuit").AddComponent<GameQuitController>();
            Kit.Obj("TalkingData").AddComponent<TalkingDataManager>();
            Kit.Obj("Fyber").AddComponent<FyberManager>();

            GameObject root = Kit.Obj("UIRoot");
            root.AddComponent<UIRoot>();
            UILogIn login = root.AddComponent<UILogIn>();
            Kit.Obj("Camera", root).AddComponent<UICamera>();

            login.startButton = Kit.Button("StartButton", root);
            login.settingButton = Kit.Button("SettingButton", root);
            login.shopButton = Kit.Button("ShopButton", root);
            login.stageButton = Kit.Button("StageButton", root);
            login.ItemBG = Kit.Button("ItemBG", root);
            login.btnCup = Kit.Button("BtnCup", root);
            login.btnPic = Kit.Button("BtnPic", root);
            // FreeCoins is built with an extra empty-string argument, like the other Kit.Button
            // calls that pass one.
            login.freeCoins = Kit.Button("FreeCoins", root, "");

            GameObject gold = Kit.Obj("Gold", root);
            login.goldBG = Kit.Button("GoldBG", gold);
            // The PCWinGold sprite is built under Gold but hidden.
            Kit.Sprite("PCWinGold", gold).gameObject.SetActive(false);
            login.goldLabel = Kit.Label("GoldLabel", gold);

            // Intro: the first visit switches the title on after a delay, later ones play it (its
            // Animator off until PlayAnimation plays the state).
            GameObject title = Kit.Obj("Title", root);
            // DelayActive on Intro is given the Title object as its target.
            login.delayActive = Kit.Obj("Intro", root).AddComponent<DelayActive>();
            login.delayActive.target = title;
            GameObject introAnimation = Kit.Obj("IntroAnimation", root);
            Animator introAnimator = introAnimation.AddComponent<Animator>();
            introAnimator.AddState("Intro", 1f);
            // The Animator has a 1-second Intro state but starts disabled. PlayAnimation is told
            // the state's name, "Intro", so the two must stay the same.
            introAnimator.enabled = false;
            login.playAnimation = introAnimation.AddComponent<PlayAnimation>();
            login.playAnimation.animationName = "Intro";

            login.selectStageUI = StagePicker(root, login);
            // Found by the name Close under the picker, so StagePicker must keep a direct child
            // called Close with a UIButton.
            login.closeStageUI = login.selectStageUI.transform.Find("Close").GetComponent<UIButton>();
            login.settingUI = Settings(root, earth, camera);
            login.abilityShop = EquipmentShop(root);
            login.RMBShop = RechargeShop(root, login);

            Dialogs(root);
        }

        private static GameObject StagePicker(GameObject root, UILogIn login)
        {
            GameObject panel = Kit.Obj("SelectStage", root, active: false);
            UISelectLevel select = panel.AddComponent<UISelectLevel>();
            select.login = login;
            // Tutorial and Section1 are toggles in one radio group.
            select.tutorial = Toggle("Tutorial", panel);
            select.section1 = Toggle("Section1", panel);
            // The picker panel is inactive, so the search passes true to include inactive
            // children. Without it, no label would be found.
            select.tutorialLabel = select.tutorial.GetComponentInChildren<UILabel>(true);
            select.sectionLabel = select.section1.GetComponentInChildren<UILabel>(true);
            Kit.Button("Close", panel);
            return panel;
        }

        private static GameObject Toggle(string name, GameObject parent)
        {
            GameObject go = Kit.Button(name, parent, "");
            UIToggle toggle = go.AddComponent<UIToggle>();
            // The picker's radio pair: one group.
            toggle.group = 1;
            return go;
        }

        private static GameObject Settings(GameObject root, GameObject earth, GameObject camera)
        {
            GameObject panel = Kit.Obj("Setting", root);
            HLUILoginSetting setting = panel.AddComponent<HLUILoginSetting>();
            setting.closeButton = Kit.Button("Close", panel);
            setting.volumeSpriteSlider = Kit.Slider("VolumeSlider", panel);
            setting.bgmVolumeSpriteSlider = Kit.Slider("BgmSlider", panel);
            setting.volumeMute = Kit.Sprite("VolumeMute", panel).gameObject;
            setting.bgmMute = Kit.Sprite("BgmMute", panel).gameObject;
            setting.evaluateButton = Kit.Button("Evaluate", panel);
            setting.thanksButton = Kit.Button("Thanks", panel);
            setting.settingLabel = Kit.Label("SettingLabel", panel);
            setting.language = Kit.Label("LanguageLabel", panel);
            setting.thanks = Kit.Label("Label", setting.thanksButton);
            setting.evaluate = Kit.Label("Label", setting.evaluateButton);
            GameObject popup = Kit.Button("Language", panel);
            UIPopupList list = popup.AddComponent<UIPopupList>();
            // The language popup lists Simplified Chinese first and English second.
            list.items = new List<string> { "简体中文", "English" };
            popup.AddComponent<SelectLanguage>();
            // The credits are built from Settings and stored on HLUILoginSetting.staff.
            setting.staff = Credits(root, earth, camera);
            return panel;
        }

        /// <summary>
        /// The credits (HLStaff): inactive in the scene, copied when Thanks is tapped. The girl runs
        /// along +X through the tagged triggers.
        /// </summary>
        private static GameObject Credits(GameObject root, GameObject earth, GameObject camera)
        {
            // Staff is created with no parent and inactive, outside the login UI. HLStaff gets the
            // login root and the Earth as separate references.
            GameObject staffObj = Kit.Obj("Staff", null, active: false);
            HLStaff staff = staffObj.AddComponent<HLStaff>();
            staff.loginUI = root;
            staff.earth = earth;
            staff.staffCamera = Kit.Obj("StaffCamera", staffObj);
            staff.staffCamera.AddComponent<Camera>();
            // FollowTarget starts disabled; its target is set to the girl once she exists.
            staff.staffCamera.AddComponent<FollowTarget>().enabled = false;
            staff.finalAnimation = Kit.Obj("FinalAnimation", staffObj, active: false);

            staff.girl = Kit.Obj("Girl", staffObj);
            Animator girlAnim = staff.girl.AddComponent<Animator>();
            girlAnim.AddState("Idle", 1f, true);
            girlAnim.AddState("Run", 1f, true);
            girlAnim.AddTransition("Run", "Run");
            // Unity raises trigger events only if one of the two colliders has a Rigidbody. The
            // girl carries a kinematic one, so she can pass through the tagged triggers without
            // physics moving her.
            staff.girl.AddComponent<BoxCollider>().isTrigger = true;
            staff.girl.AddComponent<Rigidbody>().isKinematic = true;
            staff.girl.AddComponent<HLStaffGirl>().staff = staff;
            staff.staffCamera.GetComponent<FollowTarget>().target = staff.girl.transform;

            // The triggers lie along +X at x = 2, 5, 10 and 14, so the girl reaches them in that
            // order. Their tags (Respawn, Enemy, MainCamera, Finish) are Unity's built-in tags, so
            // no custom tags need to exist.
            Trigger("FollowStart", staffObj, 2f, "Respawn");
            GameObject enemy = Trigger("Snail", staffObj, 5f, "Enemy");
            // The snail's Animator has Idle, Near and Far, with self-transitions on Near and Far.
            Animator enemyAnim = enemy.AddComponent<Animator>();
            enemyAnim.AddState("Idle", 1f, true);
            enemyAnim.AddState("Near", 1f, true);
            enemyAnim.AddState("Far", 1f, true);
            enemyAnim.AddTransition("Near", "Near");
            enemyAnim.AddTransition("Far", "Far");
            Trigger("FollowEnd", staffObj, 10f, "MainCamera");
            Trigger("End", staffObj, 14f, "Finish");

            GameObject labels = Kit.Obj("Labels", staffObj);
            // Three name labels (Name0..Name2) go into staff.names. Each other list gets one
            // label.
            for (int i = 0; i < 3; i++)
            {
                staff.names.Add(Kit.Label("Name" + i, labels));
            }
            staff.programer.Add(Kit.Label("Programer", labels));
            staff.Planners.Add(Kit.Label("Planner", labels));
            staff.producer.Add(Kit.Label("Producer", labels));
            return staffObj;
        }

        /// <summary>
        /// Places a named, tagged trigger box at (x, 0, 0) under the parent.
        /// </summary>
        private static GameObject Trigger(string name, GameObject parent, float x, string tag)
        {
            GameObject go = Kit.Obj(name, parent, new Vector3(x, 0f, 0f), tag);
            go.AddComponent<BoxCollider>().isTrigger = true;
            return go;
        }

        private static GameObject EquipmentShop(GameObject root)
        {
            GameObject panel = Kit.Obj("AbilityShop", root, active: false);
            HLUIAbilityShop shop = panel.AddComponent<HLUIAbilityShop>();
            // The table object gets a UITable to lay out its rows.
            shop.tableObj = Kit.Obj("Table", panel);
            shop.tableObj.AddComponent<UITable>();
            shop.saleItem = SaleItemPrefab();
            // The equipment slots are 0-based (0..2), while their names run Slot1..Slot3.
            shop.slot1 = EquipSlot("Slot1", panel, 0);
            shop.slot2 = EquipSlot("Slot2", panel, 1);
            shop.slot3 = EquipSlot("Slot3", panel, 2);
            shop.closeBtn = Kit.Button("Close", panel);
            shop.playerCoinLabel = Kit.Label("Coin", panel);
            shop.shopName = Kit.Label("ShopName", panel);
            shop.myEquipName = Kit.Label("MyEquipName", panel);
            GameObject tip = Kit.Obj("Tips", panel);
            shop.tip = tip.AddComponent<Tips>();
            UILabel describe = Kit.Label("describeLabel", tip);
            Kit.Sprite("Spritebg", describe.gameObject);
            return panel;
        }

        /// <summary>The shop row prefab: Price/Label, Icon, Check, Lock/Label.</summary>
        private static GameObject SaleItemPrefab()
        {
            // The lambda builds the row that the key LogIn/SaleItem stands for. It returns a bare
            // SaleItem with a sprite, a collider, HLUISaleWeapon and the Price, Icon, Check and
            // Lock parts.
            return Kit.Prefab("LogIn/SaleItem", () =>
            {
                GameObject item = Kit.Obj("SaleItem");
                item.AddComponent<UISprite>();
                item.AddComponent<BoxCollider>();
                item.AddComponent<HLUISaleWeapon>();
                Kit.Label("Label", Kit.Obj("Price", item));
                Kit.Sprite("Icon", item);
                Kit.Sprite("Check", item);
                Kit.Label("Label", Kit.Obj("Lock", item));
                return item;
            });
        }

        private static GameObject EquipSlot(string name, GameObject parent, int slot)
        {
            GameObject go = Kit.Button(name, parent);
            Kit.Sprite("Icon", go);
            Kit.Label("Des", go);
            go.AddComponent<HLUIEquipSlot>().slot = slot;
            return go;
        }

        /// <summary>The recharge shop and its pay panel; nothing in the code opens it.</summary>
        private static GameObject RechargeShop(GameObject root, UILogIn login)
        {
            // The recharge panel starts inactive. UILogIn holds it as RMBShop, and the shop keeps
            // a reference back to login.
            GameObject panel = Kit.Obj("RMBShop", root, active: false);
            RMBShop shop = panel.AddComponent<RMBShop>();
            shop.login = login;
            shop.goldLabel = Kit.Label("Gold", panel);
            shop.goldShading01 = Kit.Button("GoldShading01", panel);
            shop.goldShading02 = Kit.Button("GoldShading02", panel);
            shop.goldShading03 = Kit.Button("GoldShading03", panel);
            shop.goldShading04 = Kit.Button("GoldShading04", panel);
            shop.closeButton = Kit.Button("Close", panel);
            shop.goldsNums1 = Kit.Label("GoldsNums1", panel);
            shop.goldsNums2 = Kit.Label("GoldsNums2", panel);
            shop.goldsNums3 = Kit.Label("GoldsNums3", panel);
            shop.goldsNums4 = Kit.Label("GoldsNums4", panel);
            shop.payPanel = Kit.Obj("PayPanel", panel, active: false);
            HLUIPayChannel pay = shop.payPanel.AddComponent<HLUIPayChannel>();
            pay.alipay = Kit.Button("Alipay", shop.payPanel);
            pay.weixin = Kit.Button("Weixin", shop.payPanel);
            pay.closeBtn = Kit.Button("Close", shop.payPanel);
            // One BlackBg sprite is built under the shop panel, not the pay panel, and the same
            // object is given to both the pay channel and the shop.
            pay.blackBg = shop.payBlackBg = Kit.Sprite("BlackBg", panel).gameObject;
            return panel;
        }

        /// <summary>The shared dialogs: MessageBox and ScreenUITip hide themselves in Start.</summary>
        private static void Dialogs(GameObject root)
        {
            GameObject box = Kit.Obj("MessageBox", root);
            MessageBox messageBox = box.AddComponent<MessageBox>();
            Kit.Set(messageBox, "contentLabel", Kit.Label("Content", box));
            GameObject yesNo = Kit.Obj("YesNo", box);
            Kit.Set(messageBox, "yesNoRoot", yesNo);
            Kit.Set(messageBox, "yesBtn", Kit.Button("Yes", yesNo));
            Kit.Set(messageBox, "NoBtn", Kit.Button("No", yesNo));
            // OK is a separate button beside YesNo. Its label is its own Label child.
            GameObject ok = Kit.Button("Ok", box);
            Kit.Set(messageBox, "okBtn", ok);
            Kit.Set(messageBox, "okLabel", Kit.Label("Label", ok));

            // ScreenUITip gets a Bg sprite and a Content label.
            GameObject tip = Kit.Obj("ScreenUITip", root);
            ScreenUITip screenTip = tip.AddComponent<ScreenUITip>();
            screenTip.sprite = Kit.Sprite("Bg", tip);
            screenTip.contentLabel = Kit.Label("Content", tip);
        }
    }
}
