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
            BattlePausePanelController pause = battle.pausePanel;
            UiButton(pause, "Resume", pause, "OnResumeClick");
            UiButton(pause, "Back", pause, "OnBackClick");
            pause.gameObject.SetActive(false);
            BattleStatsPanelController stats = battle.statsPanel;
            BattleStatsPanelEndSlot endSlot = stats.win.endSlot;
            UiButton(stats.touch, ".", stats, "OnTouchClick");
            UiButton(endSlot, "Card", endSlot, "OnCardClick");
            UiButton(endSlot.continueButton, ".", endSlot, "OnContinueClick");
            stats.gameObject.SetActive(false);
            // the plane that takes the hero away: a real object, since characters look for a Character on what they touch;
            // its trigger is where it lands, which the hero's feet reach by walking (MissionComplete)
            UnityEngine.Object.Destroy(battle.missionComplete);
            battle.missionComplete = new GameObject("missionComplete");
            battle.missionComplete.transform.SetParent(battle.transform, false);
            battle.missionComplete.AddComponent<MissionComplete>();
            BoxCollider2D plane = battle.missionComplete.AddComponent<BoxCollider2D>();
            plane.isTrigger = true;
            plane.size = new Vector2(2, 0.4f);

            GameObject camera = Engine.CreateRoot("Main Camera", typeof(Camera), typeof(ScreenAdapt), typeof(CameraFollower), typeof(CameraShakeZoom));
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, -0.5f, -10);
            CameraFollower follower = camera.GetComponent<CameraFollower>();
            UnityEngine.Object.Destroy(follower.target.gameObject);
            follower.target = null;

            // HUD; the guide copies its buttons, found by name
            BattleUIController ui = Engine.CreateRoot("BattleUI", typeof(BattleUIController), typeof(GuideUIControler)).GetComponent<BattleUIController>();
            UiButton(ui, "PauseButton", battle, "TogglePause");
            ui._switchButton.name = "SwitchButton";
            ui.rollButton.name = "RollButton";
            ui.mechControl.name = "MechButton";
            ui.Medical_BuyItem.name = "MedicalButton";
            ui.Grenades_BuyItem.name = "GrenadesButton";
            Under(ui.transform, "FireButton", typeof(FireButton)).GetComponent<FireButton>().axisName = "Fire";
            Under(ui.transform, "Joystick", typeof(VirtualJoystick)).GetComponent<VirtualJoystick>().cameraObject = ui.uiCamera.gameObject;
            Under(ui.transform, "QuestInfo", typeof(QuestInfo));
            GuideParts(ui.GetComponent<GuideUIControler>());
            UnityEngine.Object.Destroy(ui.lifeBar.gameObject);
            ui.lifeBar = Under(ui.transform, "LifeBar", typeof(HeroLifeBar)).GetComponent<HeroLifeBar>();
            Transform bossBar = ui.transform.Find("BossBar");
            ui._bossBlood.transform.SetParent(bossBar, false);
            bossBar.gameObject.SetActive(false);
            for (int i = 0; i < 4; i++) ui._damageEffect.transform.Find("Blood" + i);
            ui.battleGo.gameObject.SetActive(false);
            ui.combo.Number.transform.SetParent(ui.combo.Bg.transform, false);
            EventDelegate.Add(ui.combo.Number.GetComponent<TweenScale>().onFinished, ui.combo.OnComboTweenFinish);
            ui.Medical_BuyItem.itemType = Item_Type.Medical;
            ui.Grenades_BuyItem.itemType = Item_Type.Grenade;
            ui._switchButton.m_bgSprites = Sprites(5);
            for (int i = 0; i < 4; i++)
            {
                SelectWeaponButton select = Under(ui._switchButton.weaponBarObject.transform, "Weapon" + i, typeof(SelectWeaponButton)).GetComponent<SelectWeaponButton>();
                select.axisName = "Change Weapon";
                select.value = i + 0.5f; // the slot is its whole part; 0 is no input
                select.m_bgSprites = Sprites(5);
                select.select = new Sprite();
                select.GetComponent<UI2DSprite>().sprite2D = new Sprite();
            }
            MechControl mechControl = ui.mechControl;
            UnityEngine.Object.Destroy(mechControl.mech.gameObject);
            mechControl.mech = null;
            UnityEngine.Object.Destroy(mechControl.hero.gameObject);
            mechControl.hero = null;

            // the layers of every scene, with the ammo dialog (its pages: level max, change weapon, buy weapon) and the mech dialog
            DialogUIControl dialogs = Layers();
            DialogBuyAmmo ammo = Under(dialogs.OtherTransform, "BuyBullets", typeof(DialogBuyAmmo)).GetComponent<DialogBuyAmmo>();
            ammo.bgSprites = Sprites(5);
            ammo.levelMax_Button.transform.SetParent(ammo.rightTransform.Find("LevelMax"), false);
            UiButton(ammo.levelMax_Button, ".", ammo, "OnLevelMax");
            UiButton(ammo.rightTransform, "ChangeWeapon/Ok", ammo, "OnChangeWeapon");
            UiButton(ammo.rightTransform, "BuyWeapon/Ok", ammo, "OnBuyWeapon");
            UiButton(ammo, "BuyAmmo", ammo, "OnBuyAmmo");
            UiButton(ammo, "Close", ammo, "OnCloseClick");
            Dialog(dialogs, "Mech", typeof(DialogBean));
        }
    }
}
