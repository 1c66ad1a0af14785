// The Level scene: the map of streets and levels with the top bar, the level-info panels, the shop with the hero,
// weapon, mech and buy panels, tasks, medals, gifts, daily awards, the guide, and the layers of Scenes.MainMenu.cs.
using UnityEngine;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the Level scene: every root object is created first, because later steps point
        /// fields of the top bar, shop and task panel at these roots through Relink.
        /// </summary>
        static void Level()
        {
            // The shop and the daily awards are not roots of their own but fields of the top bar,
            // read out below.
            GameUIControler top = Engine.CreateRoot("LevelUI", typeof(GameUIControler)).GetComponent<GameUIControler>();
            MapUIControler map = Engine.CreateRoot("Map", typeof(MapUIControler)).GetComponent<MapUIControler>();
            TaskUIController task = Engine.CreateRoot("Task", typeof(TaskUIController)).GetComponent<TaskUIController>();
            MedalUIControler medal = Engine.CreateRoot("Medal", typeof(MedalUIControler)).GetComponent<MedalUIControler>();
            GiftUIControler giftPage = Engine.CreateRoot("Gift", typeof(GiftUIControler)).GetComponent<GiftUIControler>();
            GuideUIControler guide = Engine.CreateRoot("Guide", typeof(GuideUIControler)).GetComponent<GuideUIControler>();
            // Adds the shared gift, dialog, tips and loading layers; the dialog controller it
            // returns is not needed in this scene.
            Layers();
            ShopUIControler shop = top.m_ShopUIControler;
            DailyAwardsUIControler daily = top.m_DailyAwards;

            // 顶栏与关卡信息
            top.m_Main = Relink(top.m_Main, map.gameObject);
            // The top bar's slot part starts hidden.
            top.m_Slot.SetActive(false);
            UiButton(top, "Back", top, "Invoke_Back");
            // Each icon gets its gift kind and is hidden until its own Init shows it.
            GiftIcon(top.m_Beginner, ProbablyDisplayIcon.GiftIcon.Beginner);
            GiftIcon(top.m_GoldIcon, ProbablyDisplayIcon.GiftIcon.Gold);
            GiftIcon(top.m_BattleIcon, ProbablyDisplayIcon.GiftIcon.Battle);
            GiftIcon(top.m_WeekendIcon, ProbablyDisplayIcon.GiftIcon.Weekend);
            // Only the second quest panel is marked as the TJL one, so the loop below can wire
            // both panels the same way.
            top.m_QuestTJLUIControler.isTJL = true;
            foreach (QuestUIControler quest in new[] { top.m_QuestUIControler, top.m_QuestTJLUIControler })
            {
                UiButton(quest, "StartButton", quest, "OnStartClick");
                UiButton(quest, "Close", quest, "OnCloseClick");
                // Both quest panels start closed and open only when a level is chosen.
                quest.gameObject.SetActive(false);
            }

            // 地图与主按钮（第 0 组）
            UiButton(map.leftButton, ".", map, "LeftOnClick");
            // "." makes the arrow object itself the button.
            UiButton(map.rightButton, ".", map, "RightOnClick");
            UiButton(map, "TJLButton", map, "OnClickChangeTJL");
            // The task button's panel field is pointed at the Task root, and the blank panel made
            // for that field is removed.
            map.taskButton.m_TaskUI = Relink(map.taskButton.m_TaskUI, task.gameObject);
            // Each array index becomes the button's ButtonID, so the order here fixes the IDs, for
            // example Medal = 4 and Slot = 6.
            string[] buttons = { "Hero", "Weapon", "Mech", "Buy", "Medal", "Gift", "Slot" };
            for (int i = 0; i < buttons.Length; i++)
            {
                MainButton button = UiPart(map, "MainBar/" + buttons[i], typeof(MainButton)).GetComponent<MainButton>();
                button.ButtonID = i;
                // Index 6 is "Slot": the shop's slot button field is swapped for this main-bar
                // button, and its blank is destroyed.
                if (i == 6) shop.slotButton = Relink(shop.slotButton, button);
            }
            // The Medal button gets a second click handler that opens the medal page, on top of
            // whatever MainButton itself does.
            UiButton(map, "MainBar/Medal", medal, "Invoke_ShowMedal");

            // 商店
            shop.m_Main = Relink(shop.m_Main, map.gameObject);
            // All four shop panels start hidden until a main-bar button picks one.
            foreach (MonoBehaviour panel in new MonoBehaviour[] { shop.m_PanelHero, shop.m_PanelWeapon, shop.m_PanelMech, shop.m_PanelBuy }) panel.gameObject.SetActive(false);
            PanelHeroControler hero = shop.m_PanelHero;
            // Each entry is "path:handler", split on ':'. For example, "Next:OnNextClick" wires
            // the child Next to hero.OnNextClick.
            foreach (string b in new[] { "m_Button_Buy:OnBuyClick", "m_Button_Upgrade:OnUpgradeClick", "m_Button_Equip:OnEquipClick", "m_FavoriteWeapon:OnClickFavoriteWeapon",
                "Next:OnNextClick", "Pre:OnPreClick" })
                UiButton(hero, b.Split(':')[0], hero, b.Split(':')[1]);
            // The DNA count and button are moved under one DNA holder, so they share that holder's
            // place and visibility.
            Transform dna = UiPart(hero, "DNA").transform;
            hero.m_DNACount.transform.SetParent(dna, false);
            hero.m_DNAButton.transform.SetParent(dna, false);
            UiButton(hero.m_DNAButton.gameObject, ".", hero, "DNABuild");
            // Wires upgrade, full upgrade and close, and hides the panel.
            Upgrades(hero.m_PanelHeroUpgradesControler, "On_HeroUpgrade_Close");
            DnaDialog(hero._dnaDialog);

            PanelWeaponControler weapon = shop.m_PanelWeapon;
            foreach (string b in new[] { "m_Button_Buy:OnBuyClick", "m_Button_Upgrade:OnUpgradeClick", "m_Button_Equip:OnEquipClick", "m_Button_Remove:OnRemoveClick",
                "m_Ammo:OnBuyAmmoBox", "OneKeyButton:OnOneKeyFullClick" })
                UiButton(weapon, b.Split(':')[0], weapon, b.Split(':')[1]);
            // Three equip slots are found at Equip/0, Equip/1 and Equip/2.
            weapon.m_Weapon_Equip = new WeaponBarItem[3];
            for (int i = 0; i < 3; i++) weapon.m_Weapon_Equip[i] = UiPart(weapon, "Equip/" + i, typeof(WeaponBarItem)).GetComponent<WeaponBarItem>();
            // The array length comes from FragmentUtils.WeaponFragmentCount. Each child of
            // FragmentRoot is named by its index.
            weapon.Fragment = new Transform[FragmentUtils.WeaponFragmentCount];
            for (int i = 0; i < weapon.Fragment.Length; i++)
            {
                GameObject fragment = UiPart(weapon.FragmentRoot, i.ToString());
                // The fragment object itself is passed to DNABuild, so the handler knows which
                // fragment was tapped. A typed click command matches it by the object's name, for
                // example "click PanelWeaponControler DNABuild 3".
                UiButton(fragment, ".", weapon, "DNABuild", fragment);
                weapon.Fragment[i] = fragment.transform;
            }
            Upgrades(weapon.m_PanelWeaponUpgradesControler, "On_WeaponUpgrade_Close");
            DnaDialog(weapon._dnaDialog);

            PanelMechControler mech = shop.m_PanelMech;
            foreach (string b in new[] { "m_Button_Buy:OnBuyClick", "m_Button_Upgrade:OnUpgradeClick", "m_Button_Equip:OnEquipClick", "Next:OnNextClick", "Pre:OnPreClick" })
                UiButton(mech, b.Split(':')[0], mech, b.Split(':')[1]);
            Upgrades(mech.m_PanelMechUpgradesControler, "On_HeroUpgrade_Close");
            // Wires Pack1 to Pack8, each passing its pack number to OnBuyClick.
            BuyPacks(shop.m_PanelBuy);

            // 任务
            task.taskButton = Relink(task.taskButton, map.taskButton);
            UiButton(task.button, "GOButton", task, "Invoke_GoTask");
            UiButton(task.button, "SubmitButton", task, "Invoke_submitTask");
            UiButton(task, "Close", task, "OnCloseClick");

            // 成就（第 1 组）
            for (int i = 0; i < 2; i++)
            {
                // Tab 0 is Achievement and tab 1 is Daily. Group 1 keeps them apart from the main
                // bar's buttons, which never set Group.
                MainButton tab = UiPart(medal, i == 0 ? "Tabs/Achievement" : "Tabs/Daily", typeof(MainButton)).GetComponent<MainButton>();
                tab.Group = 1;
                tab.ButtonID = i;
            }

            // 礼包页：1 道具礼包，2 超值礼包列表，3 黄金礼包
            for (int i = 1; i <= 3; i++)
            {
                // Pages 1 and 3 get the gift panel parts. Page 2 instead takes ChaoZhiRoot as its
                // child.
                if (i != 2) GiftPanel(UiPart(giftPage.GiftRoot, i.ToString(), typeof(Gift)));
                else giftPage.ChaoZhiRoot.SetParent(UiPart(giftPage.GiftRoot, "2").transform, false);
                // Each page has its own tip label at Tips/1 to Tips/3.
                UiPart(giftPage.Tips, i.ToString(), typeof(UILabel));
            }
            UiButton(giftPage.leftButton, ".", giftPage, "LeftOnClick");
            UiButton(giftPage.rightButton, ".", giftPage, "RightOnClick");

            // 签到：7 天
            for (int i = 1; i <= 7; i++) AwardDay(UiPart(daily, "Days/" + i, typeof(DailyAwardsUI)).GetComponent<DailyAwardsUI>(), i);
            // Both the receive button and the close button call OnDailyReceiveClick.
            UiButton(daily.ReceiveButton.gameObject, ".", daily, "OnDailyReceiveClick");
            UiButton(daily.CloseButton, ".", daily, "OnDailyReceiveClick");
            // The daily awards panel starts hidden.
            daily.gameObject.SetActive(false);

            GuideParts(guide);
        }

        /// <summary>The guide's dialog (its left and right sides) inside its mask, hidden until a guide zone starts; a tap on the mask
        /// ends a "touch" line.</summary>
        static void GuideParts(GuideUIControler guide)
        {
            // The dialog is put inside the mask, so hiding the mask also hides the dialog. A tap
            // anywhere on the mask goes to guide.OnClick.
            guide.GirlSay.SetParent(guide.Mask.transform, false);
            UiButton(guide.Mask, ".", guide, "OnClick");
            guide.Mask.SetActive(false);
            guide.GirlSay.gameObject.SetActive(false);
            // Makes six parts, one for each pair of side and part, for example Left/GirlNme.
            foreach (string side in new[] { "Left", "Right" })
                foreach (string part in new[] { "GirlText", "GirlNme", "NPC" }) UiPart(guide.GirlSay, side + "/" + part);
        }

        /// <summary>A reference to another part of the scene in place of the blank object made for the field (removed).</summary>
        static T Relink<T>(T blank, T real) where T : Object
        {
            // The blank may be a GameObject or a component on one; either way its whole object is
            // removed.
            GameObject go = blank as GameObject ?? (blank as Component).gameObject;
            // Deactivating first means lookups that check activeInHierarchy, such as Program.Find,
            // skip the blank right away.
            go.SetActive(false);
            Object.Destroy(go);
            // Returns the real reference, so callers assign it back to the same field in one
            // statement.
            return real;
        }

        /// <summary>An upgrade panel (hero, weapon or mech): upgrade, one-key full upgrade, close; it starts closed.</summary>
        static void Upgrades(MonoBehaviour panel, string close)
        {
            // "m_" is the single upgrade and "f_" is the full one-key upgrade.
            UiButton(panel, "m_Button_Upgrade", panel, "OnUpgradeClick");
            UiButton(panel, "f_Button_Upgrade", panel, "OnOneKeyFullClick");
            UiButton(panel, "Close", panel, close);
            panel.gameObject.SetActive(false);
        }

        /// <summary>The parts of a DNA dialog that DNADialog sets by name; it starts closed.</summary>
        static void DnaDialog(DNADialog dna)
        {
            // Slash paths name nested parts, for example the NOTOPEN child under Map.
            foreach (string part in new[] { "Title", "HeadRoot", "Slot", "Map/NOTOPEN", "EndSlot/NOTOPEN", "TJL/NOTOPEN", "Text1", "Text2", "Build", "Price/Gold", "Price/Gem", "CloseButton" })
                UiPart(dna, part);
            // The dialog stays closed until a DNA button opens it.
            dna.gameObject.SetActive(false);
        }
    }
}
