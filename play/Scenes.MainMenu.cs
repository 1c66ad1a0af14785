// The MainMenu scene: the menu with its panels and gift icons, the gift and dialog layers, today's award, loading.
// The helpers below make the scene content that the screens look for by name (shared with the Level and Battle scenes).
using System;
using UnityEngine;

namespace Play
{
    public static partial class Scenes
    {
        static void MainMenu()
        {
            MainmenuUIControler menu = Engine.CreateRoot("MenuUI", typeof(MainmenuUIControler)).GetComponent<MainmenuUIControler>();
            UiButton(menu, "StartButton", menu, "Invoke_StartGame");
            UiButton(menu.ExitButton, ".", menu, "NewExit");
            UiButton(menu.TousuButton, ".", menu, "Invoke_Tousu");
            foreach (string text in new[] { "Text1", "Text2", "Text3", "Text4" }) UiPart(menu.Tousu, text, typeof(UILabel));
            UiButton(menu.Tousu, "Back", menu, "Invoke_Tousu_Back");
            DialogBean exit = menu.Exit.AddComponent<DialogBean>();
            UiButton(exit, "Ok", menu, "Invoke_Exit");
            UiButton(exit, "Close", exit, "OnCloseClick");
            DialogBean setting = menu.Setting.AddComponent<DialogBean>();
            UiButton(menu, "SettingButton", setting, "Show");
            UiButton(setting, "ClearData", menu, "clearData");
            UiButton(setting, "Close", setting, "OnCloseClick");
            AudioManager audio = AudioManager.Instance;
            foreach (string b in new[] { "Music:UpdateMusicVolume", "Sound:UpdateSoundVolum" })
                for (int on = 0; on <= 1; on++)
                    UiButton(setting, b.Split(':')[0] + (on == 1 ? "On" : "Off"), audio, b.Split(':')[1], (float)on);
            GiftIcon(menu.m_Dhjl, ProbablyDisplayIcon.GiftIcon.Dhjl);
            GiftIcon(menu.m_Beginner, ProbablyDisplayIcon.GiftIcon.Beginner);
            GiftIcon(menu.m_GoldIcon, ProbablyDisplayIcon.GiftIcon.Gold);
            GiftIcon(menu.m_BattleIcon, ProbablyDisplayIcon.GiftIcon.Battle);
            GiftIcon(menu.m_SummerIcon, ProbablyDisplayIcon.GiftIcon.Summer);
            GiftIcon(menu.m_WeekendIcon, ProbablyDisplayIcon.GiftIcon.Weekend);

            AwardDay(Engine.CreateRoot("DailyAwards", typeof(DailyAwardsUI)).GetComponent<DailyAwardsUI>(), 0);
            Layers();
        }

        /// <summary>The layers above the screens that every scene has: gifts, dialogs, tips, loading.</summary>
        static DialogUIControl Layers()
        {
            GiftUIControl gifts = Engine.CreateRoot("GiftUI", typeof(GiftUIControl), typeof(UIPanel), typeof(TweenScale)).GetComponent<GiftUIControl>();
            foreach (string name in new[] { "XINSHOU", "XINREN", "HUANGJIN", "ZHOUMO", "SHUJIA", "FUBEN", "DAOJV", "FUHUO", "WUQI", "CHAOZHI" })
                GiftPanel(UiPart(gifts.OtherTransform, name, name == "XINSHOU" ? typeof(XinShouGift) : typeof(Gift)));
            UiButton(gifts, "Close", gifts, "OnCloseClick");

            DialogUIControl dialogs = Engine.CreateRoot("DialogUI", typeof(DialogUIControl)).GetComponent<DialogUIControl>();
            foreach (string name in new[] { "Buy_Fail", "Get_Fragment", "weapon", "DNADUIHUAN" }) Dialog(dialogs, name, typeof(DialogBean));
            foreach (string name in new[] { "BuyGold", "BuyGem" }) Dialog(dialogs, name, typeof(DialogUIBuyControl));

            SimpleDialog tips = Engine.CreateRoot("SimpleDialog", typeof(SimpleDialog)).GetComponent<SimpleDialog>();
            ItemSlots(tips.m_Item);
            // Loading shows only its LoadingTank: the tip and the tank are in it
            Loading loading = Engine.CreateRoot("Loading", typeof(Loading)).GetComponent<Loading>();
            foreach (Component part in new Component[] { loading.loadingStaticLable, loading.loadingAnimLable, loading.animTank })
                part.transform.SetParent(loading.transform.Find("LoadingTank"), false);
            Engine.CreateRoot("LoadingMask", typeof(LoadingMaskPanel));
            return dialogs;
        }

        /// <summary>The object at a path under a scene object (placeholder content: blank objects are made on the way), with these components.</summary>
        static GameObject UiPart(Component parent, string path, params Type[] components)
        {
            GameObject go = path == "." ? parent.gameObject : parent.transform.Find(path).gameObject;
            foreach (Type t in components) go.GetComponent(t);
            return go;
        }

        static GameObject UiPart(GameObject parent, string path, params Type[] components) { return UiPart(parent.transform, path, components); }

        /// <summary>A button at a path: a click runs target.method with these arguments, as the scene's NGUI wiring does.</summary>
        static GameObject UiButton(Component parent, string path, MonoBehaviour target, string method, params object[] args)
        {
            GameObject go = UiPart(parent, path);
            go.GetComponent<UIButton>().onClick.Add(new EventDelegate(target, method) { parameters = args });
            return go;
        }

        static GameObject UiButton(GameObject parent, string path, MonoBehaviour target, string method, params object[] args)
        {
            return UiButton(parent.transform, path, target, method, args);
        }

        /// <summary>A gift icon: hidden until its Init shows it; a click opens its gift.</summary>
        static void GiftIcon(ProbablyDisplayIcon icon, ProbablyDisplayIcon.GiftIcon gift)
        {
            icon.m_Gift = gift;
            icon.gameObject.SetActive(false);
        }

        /// <summary>The parts that GiftUIControl sets by name in a gift panel (the labels are the Gift's own).</summary>
        static void GiftPanel(GameObject panel)
        {
            foreach (string part in new[] { "Tips", "Weapon", "Weapon1", "Weapon2", "Hero", "Hero1", "Hero2" }) UiPart(panel, part);
            UiPart(panel, "Ok", typeof(UIButton));
        }

        /// <summary>A dialog of DialogUIControl with the parts the code sets by name, an Ok and a close button.</summary>
        static DialogBean Dialog(DialogUIControl dialogs, string name, Type bean)
        {
            DialogBean dialog = (DialogBean)UiPart(dialogs.OtherTransform, name, bean, typeof(UIPanel)).GetComponent(bean);
            foreach (string part in new[] { "Title", "Text", "tip1", "Label", "Count", "WeaponName", "Root", "RootHero", "Gem" })
                UiPart(dialog, part);
            UiButton(dialog, "Ok", dialog, "OnOkClick");
            UiButton(dialog, "Close", dialog, "OnCloseClick");
            return dialog;
        }

        /// <summary>The gold and gem packs of a buy panel (BuyData 1~8).</summary>
        static void BuyPacks(PaneBuyControler shop)
        {
            for (int id = 1; id <= 8; id++) UiButton(shop.m_ItemsPanel, "Pack" + id, shop, "OnBuyClick", id);
        }

        /// <summary>One day of the daily awards with the parts DailyAwardsUI sets by name.</summary>
        static void AwardDay(DailyAwardsUI day, int which)
        {
            day.Day = which;
            foreach (string part in new[] { "Get", "CurrDay", "Count", "Text", "Name" }) UiPart(day, part);
            ItemSlots(day.transform.Find("DayItem"));
        }

        /// <summary>The icons of an item (DailyAwardsItem.InitUI shows the one of its type).</summary>
        static void ItemSlots(Transform item)
        {
            foreach (string slot in new[] { "SlotGold", "SlotGem", "SlotCharacterFragment", "SlotWeaponFragment", "SlotMedical", "SlotGrenade", "SlotCharacter", "SlotWeapon" })
                UiPart(item, slot + "/Root");
        }
    }
}
