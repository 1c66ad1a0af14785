// The Battle scene: the battle and its camera, the HUD with the guide, and the loading screen, dialogs and gifts that the battle opens.
using System;
using UnityEngine;

namespace Play
{
    public static partial class Scenes
    {
        static void Battle()
        {
            // a placeholder object with these components under parent (a part of the scene that the code reaches by a field)
            GameObject Under(Transform parent, string name, params Type[] components)
            {
                GameObject go = Engine.CreateRoot(name, components);
                go.transform.SetParent(parent, false);
                return go;
            }
            Sprite[] Sprites(int n)
            {
                Sprite[] sprites = new Sprite[n];
                for (int i = 0; i < n; i++) sprites[i] = new Sprite();
                return sprites;
            }

            // the battle first: the HUD's Start methods read its quest
            BattleScene battle = Engine.CreateRoot("BattleScene", typeof(BattleScene)).GetComponent<BattleScene>();
            UnityEngine.Object.Destroy(battle.hero.gameObject);
            battle.hero = null;
            UnityEngine.Object.Destroy(battle.quest.gameObject);
            battle.quest = null;
            battle.statsPanel.gameObject.SetActive(false);
            battle.pausePanel.gameObject.SetActive(false);
            // the plane that takes the hero away: a real object, since characters look for a Character on what they touch
            UnityEngine.Object.Destroy(battle.missionComplete);
            battle.missionComplete = new GameObject("missionComplete");
            battle.missionComplete.transform.SetParent(battle.transform, false);
            battle.missionComplete.AddComponent<MissionComplete>();
            BoxCollider2D plane = battle.missionComplete.AddComponent<BoxCollider2D>();
            plane.isTrigger = true;
            plane.size = new Vector2(2, 1.2f);
            plane.center = new Vector2(0, 0.6f);

            GameObject camera = Engine.CreateRoot("Main Camera", typeof(Camera), typeof(ScreenAdapt), typeof(CameraFollower), typeof(CameraShakeZoom));
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, -0.5f, -10);
            CameraFollower follower = camera.GetComponent<CameraFollower>();
            UnityEngine.Object.Destroy(follower.target.gameObject);
            follower.target = null;

            // HUD; the guide copies its buttons, found by name
            BattleUIController ui = Engine.CreateRoot("BattleUI", typeof(BattleUIController), typeof(GuideUIControler)).GetComponent<BattleUIController>();
            ui._switchButton.name = "SwitchButton";
            ui.rollButton.name = "RollButton";
            ui.mechControl.name = "MechButton";
            ui.Medical_BuyItem.name = "MedicalButton";
            ui.Grenades_BuyItem.name = "GrenadesButton";
            Under(ui.transform, "FireButton", typeof(FireButton)).GetComponent<FireButton>().axisName = "Fire";
            Under(ui.transform, "Joystick", typeof(VirtualJoystick)).GetComponent<VirtualJoystick>().cameraObject = ui.uiCamera.gameObject;
            Under(ui.transform, "QuestInfo", typeof(QuestInfo));
            foreach (string side in new[] { "Left", "Right" })
                foreach (string part in new[] { "GirlText", "GirlNme", "NPC" })
                    ui.GetComponent<GuideUIControler>().GirlSay.Find(side + "/" + part);
            UnityEngine.Object.Destroy(ui.lifeBar.gameObject);
            ui.lifeBar = Under(ui.transform, "LifeBar", typeof(HeroLifeBar)).GetComponent<HeroLifeBar>();
            Transform bossBar = ui.transform.Find("BossBar");
            ui._bossBlood.transform.SetParent(bossBar, false);
            bossBar.gameObject.SetActive(false);
            for (int i = 0; i < 4; i++) ui._damageEffect.transform.Find("Blood" + i);
            ui.battleGo.gameObject.SetActive(false);
            EventDelegate.Add(ui.combo.Number.GetComponent<TweenScale>().onFinished, ui.combo.OnComboTweenFinish);
            ui.Medical_BuyItem.itemType = Item_Type.Medical;
            ui.Grenades_BuyItem.itemType = Item_Type.Grenade;
            ui._switchButton.m_bgSprites = Sprites(5);
            for (int i = 0; i < 4; i++)
            {
                SelectWeaponButton select = Under(ui._switchButton.weaponBarObject.transform, "Weapon" + i, typeof(SelectWeaponButton)).GetComponent<SelectWeaponButton>();
                select.axisName = "Change Weapon";
                select.value = i;
                select.m_bgSprites = Sprites(5);
                select.select = new Sprite();
                select.GetComponent<UI2DSprite>().sprite2D = new Sprite();
            }
            MechControl mechControl = ui.mechControl;
            UnityEngine.Object.Destroy(mechControl.mech.gameObject);
            mechControl.mech = null;
            UnityEngine.Object.Destroy(mechControl.hero.gameObject);
            mechControl.hero = null;

            Engine.CreateRoot("Loading", typeof(Loading));
            Engine.CreateRoot("LoadingMask", typeof(LoadingMaskPanel));

            DialogUIControl dialogs = Engine.CreateRoot("DialogUI", typeof(DialogUIControl)).GetComponent<DialogUIControl>();
            Under(dialogs.OtherTransform, "BuyBullets", typeof(DialogBuyAmmo)).GetComponent<DialogBuyAmmo>().bgSprites = Sprites(5);
            Under(dialogs.OtherTransform, "BuyGem", typeof(DialogUIBuyControl)).transform.Find("Ok");
            Under(dialogs.OtherTransform, "BuyGold", typeof(DialogUIBuyControl)).transform.Find("Ok");
            Under(dialogs.OtherTransform, "Buy_Fail", typeof(DialogBean));
            Under(dialogs.OtherTransform, "Mech", typeof(DialogBean));

            // the gift panels offered in battle, each with its Ok button
            GiftUIControl gifts = Engine.CreateRoot("GiftUI", typeof(GiftUIControl)).GetComponent<GiftUIControl>();
            foreach (string gift in new[] { "FUHUO", "WUQI", "XINSHOU", "XINREN", "DAOJV" })
                gifts.OtherTransform.Find(gift).Find("Ok");
        }
    }
}
