/*
 * Builds the main level's interface in code as two trees: a uGUI canvas holding the GameUI object
 * and the target arrow (CanvasGameUI), and an NGUI root that LevelUI fills with every panel and
 * wires into one HLGameUI. CanvasGameUI must run first, because LevelUI takes its GameUI object
 * and indicator, passes GameUI on to PauseUI and stores the indicator on HLGameUI. Small helpers
 * (Pop, Graphic, UISpriteAsset, Counter, ItemSlots) build the repeated pieces. Each panel builder
 * returns its own root so LevelUI can store it on HLGameUI. Result looks up the star and gold
 * counters by name under the root, so they have to be built before it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The main level's UI. The NGUI "UI Root" carries HLGameUI: the pause menu, the girl's and
    /// BigDaddy's controls, the stamina bar, hearts, exp, gold, the star and coin counters, the
    /// energy count, the day/night panel, the item slots, the screen mask, the red framing, the
    /// item tip, and the skill, result, shop and revival screens (off). The uGUI Canvas holds the
    /// target arrow and "GameUI" (HLGameController.gameUI, hidden until the girl has walked in)
    /// with the time counter, the switch button, the buffs and the energy number.
    /// </summary>
    public static partial class Prefabs
    {
        /// <summary>Prefabs/UIHeart, HLUIStatArea's heart, is registered with rookie guide 2 (host/Scenes/Guide2.cs).</summary>
        private static void RegisterUI()
        {
        }

        /// <summary>
        /// Adds a TweenScale that grows the object from unit scale to the given factor over 0.2 s.
        /// The default 1.2 goes from (1,1,1) to (1.2,1.2,1.2). Callers that want the pop only when
        /// played disable it right away, and BestPop overwrites from and to so that it shrinks
        /// instead.
        /// </summary>
        private static TweenScale Pop(GameObject go, float scale = 1.2f)
        {
            TweenScale tween = go.AddComponent<TweenScale>();
            tween.from = Vector3.one;
            tween.to = Vector3.one * scale;
            tween.duration = 0.2f;
            return tween;
        }

        /// <summary>
        /// Each call makes a new 1×1 texture and a sprite covering its whole one-pixel rect, with
        /// the pivot at its centre. The name is the only thing that tells two of these sprites
        /// apart.
        /// </summary>
        private static Sprite UISpriteAsset(string name)
        {
            Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
            sprite.name = name;
            return sprite;
        }

        /// <summary>
        /// The RectTransform is added before T so that uGUI components such as Image and Text sit
        /// on a rect-based transform. The added component is returned so callers can chain on to
        /// its gameObject.
        /// </summary>
        private static T Graphic<T>(string name, GameObject parent) where T : Component
        {
            GameObject go = Kit.Obj(name, parent);
            go.AddComponent<RectTransform>();
            return go.AddComponent<T>();
        }

        /// <summary>The uGUI canvas "GameUI" (HLGameController.gameUI).</summary>
        internal static GameObject CanvasGameUI(out HLObjectIndicator indicator)
        {
            GameObject canvas = Kit.Obj("Canvas");
            canvas.AddComponent<RectTransform>();
            canvas.AddComponent<Canvas>();
            // GameUI is a child of the canvas, so hiding GameUI leaves the canvas, and the arrow
            // beside it, active.
            GameObject gameUI = Kit.Obj("GameUI", canvas);
            gameUI.AddComponent<RectTransform>();

            // The arrow is beside GameUI, not in it: it is pointed at its target before the girl
            // has walked in.
            Image arrow = Graphic<Image>("TargetIndicator", canvas);
            // The arrow is 60×60 canvas units, with an Icon child under it.
            arrow.GetComponent<RectTransform>().sizeDelta = new Vector2(60f, 60f);
            Graphic<Image>("Icon", arrow.gameObject);
            indicator = arrow.gameObject.AddComponent<HLObjectIndicator>();
            // The list order is fixed: the girl's sprite first, then the daddy's.
            indicator.sourceImage = new List<Sprite> { UISpriteAsset("Indicator_Girl"), UISpriteAsset("Indicator_Daddy") };

            Graphic<Text>("TimeCounter", gameUI).gameObject.AddComponent<HLUITimeCounter>();
            GameObject switchButton = Graphic<Image>("SwitchCharButton", gameUI).gameObject;
            Graphic<Text>("Text", switchButton);
            switchButton.AddComponent<HLUISwitchCharButton>();
            GameObject buffs = Kit.Obj("BuffArea", gameUI);
            // The buff text object is built under BuffArea and handed to HLBuffArea.TextArea in
            // the same step, so the component has it from the start.
            buffs.AddComponent<HLBuffArea>().TextArea = Graphic<Text>("Text", buffs).gameObject;
            Graphic<Text>("Energy", gameUI).gameObject.AddComponent<HLUIEnergy>();
            // Returns GameUI, not the canvas. The canvas is still reachable as GameUI's parent.
            return gameUI;
        }

        /// <summary>The NGUI root of the level with HLGameUI and all its parts.</summary>
        internal static HLGameUI LevelUI(GameObject gameUI, HLObjectIndicator indicator)
        {
            // The NGUI root sits below the map: its buttons have solid colliders.
            GameObject root = Kit.Obj("UI Root", null, new Vector3(0f, -50f, 0f));
            root.AddComponent<UIRoot>();
            GameObject cameraObj = Kit.Obj("Camera", root);
            // The NGUI camera is orthographic, so UI sizes do not change with depth.
            cameraObj.AddComponent<Camera>().orthographic = true;
            cameraObj.AddComponent<UICamera>();

            // The pause menu comes first under the root and is given the uGUI GameUI object, which
            // is the link between the two trees.
            PauseMenu(root, gameUI);

            // The girl's controls: the fly / put-down button and her item slots.
            GameObject girlUI = Kit.Obj("UILittleGirl", root);
            GameObject interact = Kit.Button("InteractButton", girlUI);
            HLUIInteractButton interactButton = interact.AddComponent<HLUIInteractButton>();
            interactButton.flySpriteName = "Action_Fly";
            interactButton.putDownSpriteName = "Action_PutDown";
            ItemSlots(girlUI);

            // BigDaddy's controls: the fire button with its ammo, the gun switch, his item slots.
            GameObject daddyUI = Kit.Obj("UIBigDaddy", root);
            GameObject fire = Kit.Button("NormalActionButton", daddyUI);
            // The ammo label's pop is larger (1.5) and starts disabled, so it plays only when
            // something enables it.
            Pop(Kit.Label("Text", fire).gameObject, 1.5f).enabled = false;
            GameObject dropTips = Kit.Obj("ItemDropTips", fire);
            Pop(Kit.Sprite("Slider", dropTips).gameObject).enabled = false;
            fire.AddComponent<HLUINormalActionButton>();
            GameObject change = Kit.Button("ChangeWeaponBtn", daddyUI);
            Kit.Sprite("GunIcon", change);
            Kit.Sprite("GunIcon2", change);
            change.AddComponent<ChangeWeaponBtn>();
            // The weapon panel: both guns' icons, the ammo count and bar of the gun in hand.
            GameObject weaponPanel = Kit.Obj("PCChangeWeaponUI", daddyUI);
            Kit.Sprite("GunIcon", weaponPanel);
            Kit.Sprite("GunIcon2", weaponPanel);
            PCChangeWeaponUI weaponUI = weaponPanel.AddComponent<PCChangeWeaponUI>();
            weaponUI.progress = Kit.Sprite("Progress", weaponPanel, "ammo_bar");
            // The ammo bar and the percent label both get disabled pops. Only the percent label
            // scales up to 1.5; the bar uses the default 1.2.
            Pop(weaponUI.progress.gameObject).enabled = false;
            weaponUI.percent = Kit.Label("Percent", weaponPanel);
            Pop(weaponUI.percent.gameObject, 1.5f).enabled = false;
            // The girl and BigDaddy each get their own set of three item slots, built under their
            // own control object.
            ItemSlots(daddyUI);

            GameObject staminaObj = Kit.Obj("UIStamina", root);
            HLUIStamina stamina = staminaObj.AddComponent<HLUIStamina>();
            // The stamina bar's auto-hide time is set to 1.
            stamina._AutoHideTime = 1f;
            Kit.Sprite("Slider", staminaObj, "stamina_bar");
            Kit.Sprite("StaminaIcon", staminaObj, "windmill");

            GameObject heartObj = Kit.Obj("UIHeart", root);
            // Unlike most pops here, those on the heart, exp, gold label and day/night panel are
            // left enabled.
            Pop(heartObj);
            heartObj.AddComponent<HLUIStatArea>();

            GameObject expObj = Kit.Obj("UIExp", root);
            Pop(expObj);
            Kit.Sprite("ExpProgress", expObj, "exp_bar");
            Kit.Label("Label", expObj);
            expObj.AddComponent<HLUIPlayerExp>();

            GameObject goldInfo = Kit.Obj("goldInfo", root);
            Kit.Sprite("Icon", goldInfo, "gold");
            UILabel goldLabel = Kit.Label("Label", goldInfo);
            Pop(goldLabel.gameObject);
            goldLabel.gameObject.AddComponent<HLUIGoldScale>();

            // The star and gold counters sit at the same x with y 300 and 240, one 60 units above
            // the other.
            Counter<CollectionStars>("CollectionStars", root, "star", new Vector3(480f, 300f, 0f));
            Counter<CollectionGold>("CollectionGold", root, "gold", new Vector3(480f, 240f, 0f));

            GameObject energyObj = Kit.Obj("UIEnergyCount", root);
            // The energy counter's rotation tween lasts 0.5 s, with its from and to left at their
            // defaults.
            energyObj.AddComponent<TweenRotation>().duration = 0.5f;
            HLUIEnergyCount energy = energyObj.AddComponent<HLUIEnergyCount>();
            energy._text = Kit.Label("Label", energyObj);
            energy._ProgressBar = Kit.Sprite("ProgressBar", energyObj, "energy_bar");

            GameObject dayNight = Kit.Obj("UIDayNightPanel", root);
            Pop(dayNight);
            HLUIDayNightPanel panel = dayNight.AddComponent<HLUIDayNightPanel>();
            panel.dayNightBall = Kit.Sprite("DayNightBall", dayNight, "daynight_ball");
            TweenRotation ballTurn = panel.dayNightBall.gameObject.AddComponent<TweenRotation>();
            // The day/night ball turns to -360° on Z, one full turn.
            ballTurn.to = new Vector3(0f, 0f, -360f);
            panel.star = Kit.Sprite("Star", dayNight, "night_star").gameObject;

            GameObject framing = Kit.Sprite("HurtRedFraming", root, "red_framing").gameObject;
            TweenColor red = framing.AddComponent<TweenColor>();
            // Only alpha changes: the red frame fades from invisible to 0.6 opacity over 0.3 s.
            red.from = new Color(1f, 0f, 0f, 0f);
            red.to = new Color(1f, 0f, 0f, 0.6f);
            red.duration = 0.3f;
            framing.AddComponent<HLUIHurtRedFraming>();

            GameObject mask = Kit.Sprite("ScreenMask", root, "screen_mask").gameObject;
            mask.AddComponent<UIScreenMask>();

            GameObject tips = Kit.Obj("GainItemTips", root);
            Kit.Label("describeLabel", tips);
            Kit.Sprite("Spritebg", tips, "tips_bg");
            GameObject anyKey = Kit.Obj("AnyKeyNext", root);
            Kit.Sprite("UIHand", anyKey, "hand");
            // AnyKeyNext is built as a sibling of GainItemTips under the root, not inside it. Its
            // component is then handed to HLUIGainItemTips.
            tips.AddComponent<HLUIGainItemTips>().anyKeyNext = anyKey.AddComponent<AnyKeyNext>();

            HLGameUI ui = root.AddComponent<HLGameUI>();
            ui.TargetIndicator = indicator;
            ui.UIStamina = staminaObj;
            ui.UIHeart = heartObj;
            ui.UIExp = expObj;
            ui.goldInfo = goldInfo;
            ui.screenMaskPanel = mask;
            // Both item config lists start empty.
            ui._ItemConfigList = new List<HLItemController.HLItemID>();
            ui._ItemSpriteConfigList = new List<Sprite>();
            // The skill, result and shop panels are built only after HLGameUI exists. Result also
            // needs the counters built above.
            ui.UISelectSkill = SelectSkill(root);
            ui.UIResult = Result(root);
            ui.itemShop = ItemShop(root);
            // The shop button: its onClick list is bound in the inspector to HLGameUI.ShowItemShop.
            Kit.Button("ShopButton", root).GetComponent<UIButton>().onClick.Add(new EventDelegate(ui, "ShowItemShop"));
            ui.playerRecoveryUI = RecoveryBox(root);
            // FlyLine starts inactive and has no components of its own here.
            ui.flyLine = Kit.Obj("FlyLine", root, active: false);
            ui.restartBtn = Kit.Button("RestartButton", root);
            // The restart button is built active and then hidden.
            ui.restartBtn.SetActive(false);
            return ui;
        }

        /// <summary>
        /// Builds a counter of type T at a fixed position: a 120-wide sprite with a 0.3 s position
        /// tween, an enabled pop and a Label child. T is added last, once its children exist.
        /// </summary>
        private static void Counter<T>(string name, GameObject root, string sprite, Vector3 position) where T : Component
        {
            GameObject counter = Kit.Obj(name, root, position);
            counter.AddComponent<UISprite>().spriteName = sprite;
            counter.GetComponent<UISprite>().width = 120;
            counter.AddComponent<TweenPosition>().duration = 0.3f;
            Pop(counter);
            Kit.Label("Label", counter);
            counter.AddComponent<T>();
        }

        /// <summary>The three item slots (HLUISkillButton 0..2: Label count, Sprite icon, shading when empty).</summary>
        private static void ItemSlots(GameObject parent)
        {
            // The buttons are named Slot1..Slot3, but HLUISkillButton.Slot gets the 0-based index
            // 0..2.
            for (int i = 0; i < 3; i++)
            {
                GameObject slot = Kit.Button("Slot" + (i + 1), parent);
                Kit.Label("Label", slot);
                Kit.Sprite("Sprite", slot);
                Kit.Sprite("shading", slot);
                slot.AddComponent<HLUISkillButton>().Slot = i;
            }
        }

        /// <summary>
        /// PauseUI: pauseButton, the pop-up window (talk, the UIGrid with resume / set / quit,
        /// the girl's and BigDaddy's pictures, the progress label), the shade that slides in, the
        /// item and weapon overview, and the settings (volume sliders, mutes, close, language,
        /// evaluate and thanks).
        /// </summary>
        private static void PauseMenu(GameObject root, GameObject gameUI)
        {
            // Every PauseUI field is filled here from the objects built under it. GameUI comes
            // from the uGUI tree.
            GameObject panel = Kit.Obj("PauseUI", root);
            PauseUI pause = panel.AddComponent<PauseUI>();
            pause.gameUI = gameUI;
            Kit.Button("pauseButton", panel);
            GameObject window = Kit.Obj("PopUpWindow", panel);
            pause.talk = Kit.Label("Talk", window);
            GameObject grid = Kit.Obj("Grid", window);
            grid.AddComponent<UIGrid>();
            // The three pause buttons are placed under the UIGrid, so the grid lays them out.
            Kit.Button("resumeButton", grid, "");
            Kit.Button("setButton", grid, "");
            Kit.Button("quitButton", grid, "");
            pause.uiGrid = grid;
            pause.littleSprite = Kit.Sprite("LittleGirl", window, "pause_girl").gameObject;
            pause.daddySprite = Kit.Sprite("BigDaddy", window, "pause_daddy").gameObject;
            pause.progressLabel = Kit.Label("Progress", window);
            // Shade starts inactive. Its Left sprite slides in from x = -600 over 0.2 s, and the
            // tween stays disabled until played.
            pause.Shade = Kit.Obj("Shade", panel, active: false);
            TweenPosition slide = Kit.Sprite("Left", pause.Shade, "shade").gameObject.AddComponent<TweenPosition>();
            slide.from = new Vector3(-600f, 0f, 0f);
            slide.duration = 0.2f;
            slide.enabled = false;
            // The overview starts inactive and holds Item1..Item3 and Weapon1..Weapon2, whose slot
            // numbers are 1-based.
            pause.itemAndWeaponUI = Kit.Obj("ItemAndWeapon", panel, active: false);
            for (int i = 1; i <= 3; i++)
            {
                ItemDescribe(pause.itemAndWeaponUI, i);
            }
            for (int i = 1; i <= 2; i++)
            {
                WeaponDescribe(pause.itemAndWeaponUI, i);
            }

            GameObject settings = Kit.Obj("Settings", panel);
            pause.Settings = settings;
            pause.closeButton = Kit.Button("Close", settings);
            pause.volumeSpriteSlider = Kit.Slider("VolumeSlider", settings);
            pause.bgmVolumeSpriteSlider = Kit.Slider("BgmSlider", settings);
            pause.volumeMute = Kit.Sprite("VolumeMute", settings).gameObject;
            pause.bgmMute = Kit.Sprite("BgmMute", settings).gameObject;
            pause.languageButton = Kit.Button("Language", settings);
            pause.evaluateButton = Kit.Button("Evaluate", settings);
            pause.thanksButton = Kit.Button("Thanks", settings);
            pause.settingLabel = Kit.Label("SettingLabel", settings);
            // The language, evaluate and thanks labels are the Label children of their own
            // buttons, so they are built after those buttons.
            pause.language = Kit.Label("Label", pause.languageButton);
            pause.evaluate = Kit.Label("Label", pause.evaluateButton);
            pause.thanks = Kit.Label("Label", pause.thanksButton);
        }

        /// <summary>
        /// Builds one item entry: a Tips child with describeLabel, an icon sprite, a Label, and
        /// HLUIItemDescribe with the 1-based slot.
        /// </summary>
        private static void ItemDescribe(GameObject parent, int slot)
        {
            GameObject go = Kit.Obj("Item" + slot, parent);
            GameObject tip = Kit.Obj("Tips", go);
            Kit.Label("describeLabel", tip);
            Kit.Sprite("Sprite", go);
            Kit.Label("Label", go);
            go.AddComponent<HLUIItemDescribe>().slot = slot;
        }

        /// <summary>
        /// Builds one weapon entry: like an item entry, plus a WeaponBullet group (Slider, Text)
        /// and a level label. HLUIWeaponDescribe gets the 1-based slot.
        /// </summary>
        private static void WeaponDescribe(GameObject parent, int slot)
        {
            GameObject go = Kit.Obj("Weapon" + slot, parent);
            GameObject tip = Kit.Obj("Tips", go);
            Kit.Label("describeLabel", tip);
            Kit.Sprite("Sprite", go);
            GameObject bullet = Kit.Obj("WeaponBullet", go);
            Kit.Sprite("Slider", bullet);
            Kit.Label("Text", bullet);
            Kit.Label("Lbl_Level", go);
            go.AddComponent<HLUIWeaponDescribe>().slot = slot;
        }

        /// <summary>The level-up skill choice (HLUISelectSkill): skill1..3 with their Labels, bg, startButton.</summary>
        private static GameObject SelectSkill(GameObject root)
        {
            // Starts inactive and holds three buttons, skill1..skill3, plus bg and startButton.
            GameObject panel = Kit.Obj("UISelectSkill", root, active: false);
            for (int i = 1; i <= 3; i++)
            {
                Kit.Button("skill" + i, panel, "");
            }
            Kit.Sprite("bg", panel, "skill_bg");
            Kit.Button("startButton", panel, "");
            panel.AddComponent<HLUISelectSkill>();
            return panel;
        }

        /// <summary>The result screen (HLUIResultScene) with its labels, buttons and the counters' targets.</summary>
        private static GameObject Result(GameObject root)
        {
            // The result panel starts inactive.
            GameObject panel = Kit.Obj("UIResult", root, active: false);
            HLUIResultScene result = panel.AddComponent<HLUIResultScene>();
            // The win label shows only on a win (ShowResult turns it on); the game-over label is on.
            result.winLabel = Kit.Label("WinLabel", panel);
            result.winLabel.gameObject.SetActive(false);
            result.gameOverLabel = Kit.Label("GameOverLabel", panel);
            result.starLabel = Kit.Label("StarLabel", panel);
            result.goldLabel = Kit.Label("GoldLabel", panel);
            // A new best is shown in bestColor while its label pops; the pop's end hands the label
            // back to BestLabelTweenScaleFinished, which restores the normal colour.
            result.bestColor = new Color32(255, 210, 0, 255);
            result.allGold = Kit.Label("AllGold", panel);
            BestPop(result, result.allGold);
            result.bestStar = Kit.Label("BestStar", panel);
            BestPop(result, result.bestStar);
            result.quitBtn = Kit.Button("QuitButton", panel);
            result.menuBtn = Kit.Button("MenuButton", panel);
            // Transform.Find looks only at direct children by name. Counter placed CollectionStars
            // and CollectionGold directly under the root earlier in LevelUI, so both are found.
            result.collectionStars = root.transform.Find("CollectionStars");
            result.collectionGold = root.transform.Find("CollectionGold");
            // Empty transforms that serve only as positions for HLUIResultScene.
            result.moveTarget1 = Kit.Obj("MoveTarget", panel).transform;
            result.girlTarget = Kit.Obj("GirlTarget", panel).transform;
            result.daddyTarget = Kit.Obj("DaddyTarget", panel).transform;
            return panel;
        }

        /// <summary>
        /// Turns the pop around: the label shrinks from 1.5 to normal size over 1 s. The tween
        /// starts disabled, and when it ends it calls BestLabelTweenScaleFinished on the result
        /// scene.
        /// </summary>
        private static void BestPop(HLUIResultScene result, UILabel label)
        {
            TweenScale pop = Pop(label.gameObject);
            pop.from = Vector3.one * 1.5f;
            pop.to = Vector3.one;
            pop.duration = 1f;
            pop.enabled = false;
            EventDelegate done = new EventDelegate(result, "BestLabelTweenScaleFinished");
            // With a null field name, the parameter passes the label itself, so one handler can
            // tell the AllGold pop from the BestStar pop.
            done.parameters = new[] { new EventDelegate.Parameter(label, null) };
            pop.onFinished.Add(done);
        }

        /// <summary>The in-game shop (HLUIItemShop): three offers, the player's three slots, close, coins, tip.</summary>
        private static GameObject ItemShop(GameObject root)
        {
            GameObject panel = Kit.Obj("ItemShop", root, active: false);
            HLUIItemShop shop = panel.AddComponent<HLUIItemShop>();
            // SaleItem1..3 are added to saleItems in order, each with a Price object holding its
            // label, an AlreadyBought sprite and an Icon.
            for (int i = 1; i <= 3; i++)
            {
                GameObject sale = Kit.Button("SaleItem" + i, panel);
                HLUISaleItem item = sale.AddComponent<HLUISaleItem>();
                item.price = Kit.Obj("Price", sale);
                item.priceLabel = Kit.Label("Label", item.price);
                item.alreadyBought = Kit.Sprite("AlreadyBought", sale).gameObject;
                item.icon = Kit.Sprite("Icon", sale);
                shop.saleItems.Add(sale);
            }
            // The player slots are 1-based (1..3), unlike HLUISkillButton's 0..2.
            shop.slot1 = PlayerSlot(panel, 1);
            shop.slot2 = PlayerSlot(panel, 2);
            shop.slot3 = PlayerSlot(panel, 3);
            shop.closeBtn = Kit.Button("Close", panel);
            shop.playerCoinLabel = Kit.Label("Coin", panel);
            shop.shopName = Kit.Label("ShopName", panel);
            GameObject tip = Kit.Obj("Tips", panel);
            shop.tip = tip.AddComponent<Tips>();
            UILabel describe = Kit.Label("describeLabel", tip);
            // The tip background is built under describeLabel, not beside it.
            Kit.Sprite("Spritebg", describe.gameObject);
            return panel;
        }

        /// <summary>
        /// Builds a shop button for one of the player's slots. HLUIShopPlayerItem gets the 1-based
        /// slot and its Sprite child as the icon.
        /// </summary>
        private static GameObject PlayerSlot(GameObject parent, int slot)
        {
            GameObject go = Kit.Button("PlayerSlot" + slot, parent);
            HLUIShopPlayerItem item = go.AddComponent<HLUIShopPlayerItem>();
            item.icon = Kit.Sprite("Sprite", go).gameObject;
            item.slot = slot;
            return go;
        }

        /// <summary>The revival offer (SpriteMessageBox): content, price, yes / no, and the ad button.</summary>
        private static GameObject RecoveryBox(GameObject root)
        {
            GameObject box = Kit.Obj("PlayerRecovery", root, active: false);
            SpriteMessageBox message = box.AddComponent<SpriteMessageBox>();
            // SpriteMessageBox's fields are set by name through strings, so these names must match
            // its fields exactly, including the capitals in NoBtn and AdBtn.
            Kit.Set(message, "contentLabel", Kit.Label("Content", box));
            GameObject yesNo = Kit.Obj("YesNo", box);
            Kit.Set(message, "yesNoRoot", yesNo);
            Kit.Set(message, "yesBtn", Kit.Button("Yes", yesNo));
            Kit.Set(message, "NoBtn", Kit.Button("No", yesNo));
            Kit.Set(message, "AdBtn", Kit.Button("AdButton", box, ""));
            Kit.Set(message, "priceLabel", Kit.Label("Price", box));
            Kit.Set(message, "label", Kit.Label("Label", box));
            return box;
        }
    }
}
