/*
 * Reads the virtual axes kept in SimInput each frame and turns them into actions for whichever
 * body the player controls. A Hero can move, roll, fire, buy ammo, switch weapon, throw grenades
 * and use medkits; a Mech can fire and use its main battery. Each action has a countdown that
 * falls by Time.deltaTime; the action runs only once the countdown is at or below zero and its
 * axis is nonzero, and then the countdown is reset. It also sets the mech's locked state at Start,
 * keeps the ammo label in step with the current weapon, runs reloads and flashes damage overlays.
 * The static Instance set in Awake gives other scripts access to it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleUIController : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, so it is null for any script that reads it earlier.
    /// </summary>
    public static BattleUIController Instance
    {
        get
        {
            return _instance;
        }
    }

    public Camera uiCamera;
    public LifeBar lifeBar;

    public Transform avatar;

    public BossBlood _bossBlood;

    public SwitchButton _switchButton;

    public GameObject buy_Ammo;

    public BattleGo battleGo;

    public Combo combo;
    /// <summary>
    /// 显示武器子弹量
    /// </summary>
    public UILabel AmmoText;

    public UILabel mainBatteryCount;

    /// <summary>
    /// 购买相关道具界面
    /// </summary>
    public BuyItem Medical_BuyItem, Grenades_BuyItem;
    public PriceIcon priceIcon;

    public Warning _warning;
    public GameObject _damageEffect;

    /// <summary>
    /// 战力
    /// </summary>
    public UILabel fighting;

    public RollButton rollButton;
    public RollButton mainBatteryButton;

    public GameObject addBloodTip;
    public MechControl mechControl;
    public GameObject heroUI;
    public GameObject mechUI;
    private static BattleUIController _instance;

    /// <summary>
    /// The screen size is captured once in Awake and gives the range for placing blood splatters.
    /// </summary>
    private float _uiCanvasWidth, _uiCanvasHeight;

    /// <summary>
    /// Reset values for the buy-ammo, grenade and medkit countdowns, in seconds.
    /// </summary>
    private float buy_AmmoCooldown = 0.5f, grenadesCooldown = 0.5f, medicalCooldown = 0.5f;
    /// <summary>
    /// 机甲武器射击冷却
    /// </summary>
    public float fireGun1Cooldown = 0.1f;
    /// <summary>
    /// Running countdowns; they start at 0, so the first press of each action works at once.
    /// </summary>
    private float _buy_AmmoCooldown, _grenadesCooldown, _medicalCooldown, _weaponCooldown;
    /// <summary>
    /// 人物武器射击冷却
    /// </summary>
    public float weaponCooldown;
    /// <summary>
    /// Running countdown for mech firing; it is reset to fireGun1Cooldown after each shot.
    /// </summary>
    private float _fireGun1Cooldown;

    private void Awake()
    {
        _instance = this;
        // The damage overlay starts hidden and is shown only for a moment by ShowDamageEffect.
        _damageEffect.SetActive(false);
        _uiCanvasWidth = Screen.width;
        _uiCanvasHeight = Screen.height;
    }

    /// <summary>
    /// 初始化机甲的解锁状态
    /// </summary>
    void Start()
    {
        ///战斗中的买子弹
        buy_Ammo.SetActive(false);
        // Together with the next check, this leaves the ShowMech flag true when CurrLevel is above
        // 3 and false otherwise, including for level -1.
        if (GameRunningData.Instance.CurrLevel <= 3)
        {
            ///前三关不显示机甲
            GameRunningData.SaveData("ShowMech", false);
        }

        if (GameRunningData.Instance.CurrLevel > 3 && !GameRunningData.LoadData("ShowMech", false))
        {
            GameRunningData.SaveData("ShowMech", true);
        }

        // The mech stays locked when the flag is off or no mech data is assigned; otherwise it is
        // set up.
        if (!GameRunningData.LoadData("ShowMech", false) || mechControl.mechData == null)
        {
             ///机甲没有解锁 就隐藏
            mechControl.LockMech();
        }
        else
        {
            //机甲的解锁
            mechControl.Init();
        }
        #region 关卡为-1时隐藏机甲
        // At level -1 the whole mech control is hidden, whatever its lock state.
        if (GameRunningData.Instance.CurrLevel == -1)
        {
            mechControl.gameObject.SetActive(false);
        }
        #endregion

        // A battle always starts with the hero controls shown.
        mechUI.SetActive(false);
        heroUI.SetActive(true);
    }

    void Update()
    {

        ///无英雄时
        if (BattleScene.Instance.hero == null)
        {
            // Returning here also skips the Roll reset at the end, so a pending Roll press stays
            // set.
            return;
        }

        #region 如果是人物---移动射击武器切换
        if (BattleScene.Instance.hero is Hero)
        {
            Hero hero = (BattleScene.Instance.hero as Hero);

            // An inactive, dying or frozen hero, or one leaving the mech, takes no input this
            // frame, and the Roll reset is skipped as well.
            if (!hero.gameObject.activeSelf || hero.Dying || hero.Freezed)
                return;

            if (hero.outMechIng)
            {
                return;
            }
            Vector3 movingDir = new Vector3(SimInput.GetAxis("Horizontal"), SimInput.GetAxis("Vertical"));
            // Any nonzero horizontal or vertical axis counts as moving.
            bool moving = movingDir.sqrMagnitude > 0;

            ///是否可以冲刺
            if (rollButton.IsCanRoll() && SimInput.GetAxis("Roll") != 0)
            {
                // A roll starts only when the roll button is ready. While the hero is rolling, the
                // return below skips firing, buying, switching and items for that frame.
                hero.OnRoll(movingDir);
            }
            ///如果人物在冲刺
            if (hero.heroState.Equals(HeroState.Rolling))
            {
                hero.OnRolling(movingDir);
                return;
            }

            ///如果武器有攻击 ，根据其方向翻转武器
            float fireAxis = SimInput.GetAxis("Fire");
            if (moving)
            {
                // The fire is reversed when the movement's x and the fire axis have opposite
                // signs. Moving right (x = 1) while the fire axis is -1 gives -1, which is below
                // 0.
                bool isReverseFire = movingDir.x * fireAxis < 0;
                hero.OnReversedFire(isReverseFire, movingDir);
            }

            

            if (fireAxis != 0)
            {
                hero.UpdateFlipping(new Vector3(fireAxis, 0));
            }

         

            ///武器攻击冷却
            _weaponCooldown -= Time.deltaTime;

            // _shooting is cleared on every frame the countdown is spent. A shot also needs no
            // reload in progress. The countdown is reset only after a shot, so it keeps falling
            // below zero and the next press fires at once.
            if (_weaponCooldown <= 0)
            {
                //保证如果射击过程中人物移动，武器也跟着瞄准,只把正在射击置0 <--> hero.OnFire
                hero._shooting = false;
                if (fireAxis != 0 && !hero.changeWeaponAmmo)
                {
                    hero.UpdateFlipping(new Vector3(fireAxis, 0));
                    hero.OnFire();
                    _weaponCooldown = weaponCooldown;
                }
            }


            ///买子弹
            _buy_AmmoCooldown -= Time.deltaTime;
            float shootAxis = SimInput.GetAxis("Buy Ammo");

            if (_buy_AmmoCooldown <= 0 && shootAxis != 0 )
            {
                // The countdown is reset on every press, whether ammo is given or the dialog
                // opens.
                _buy_AmmoCooldown = buy_AmmoCooldown;

                ///如果当前是新手引导的话
                if (GameRunningData.Instance.LevelId == 0)
                {
                    ///关卡0
                    foreach (BattleWeapon w in hero.weapons)
                    {
                        // In level 0 each weapon with a nonzero id gets one magazine's worth of
                        // ammo for free; other levels open the buy dialog for the current weapon.
                        if (w == null || w.WeaponId == 0)
                        {
                            continue;
                        }
                        WeaponData weaponData = DataManager.Weapons.GetObject(w.WeaponId);
                        ///补充一个弹夹的子弹数
                        w.Ammo += weaponData.AmmoCapacity;
                    }
                }
                else
                {
                    ///买子弹显示
                    DialogUIControl.Instance.ShowBuyAmmo(hero.GetWeaponData(hero.weaponIndex));
                }
                // Clearing the axis makes one press act only once.
                SimInput.SetAxis("Buy Ammo", 0);
                RefreshAmmotext();
            }

          
            ///切换武器
            float switchAxis = SimInput.GetAxis("Change Weapon");
            // The axis value, cast to int, is the target weapon index; axis 2 selects weapons[2].
            // Resetting the weapon countdown lets the new weapon fire at once.
            if (switchAxis != 0 && hero.weaponIndex != (int)switchAxis)
            {
                _weaponCooldown = 0;
                hero.weaponIndex = (int)switchAxis;
                WeaponData wd = hero.GetWeaponData((int)switchAxis);

                ///切换武器时长根据武器数据
                hero.UpdateWeapon(wd, true);
                int AmmoCapacity = wd.AmmoCapacity;
                int AmmoOwned = hero.weapons[(int)switchAxis].Ammo;
                // The buy-ammo button shows only for a weapon with a finite magazine (capacity
                // above 0) that is empty.
                ShowBuyAmmo((AmmoCapacity > 0 && AmmoOwned == 0 ) ? true : false);
            }

            #region 手雷
            _grenadesCooldown -= Time.deltaTime;
            float fireAxis2 = SimInput.GetAxis("Grenades");

            if (_grenadesCooldown <= 0 && fireAxis2 != 0)
            {
                AudioManager.PlaySound(AudioManager.WeaponSwitchFilePath, 0.1f);
                _grenadesCooldown = grenadesCooldown;

                ///剩余手雷数
                if (GameRunningData.Instance.LevelId != 0)///如果是新手本不扣手雷
                {
                    // The count is not reduced in level 0. Going below zero means there was none
                    // to use, so the count is set back to 0 and a gift offer is shown instead of a
                    // throw.
                    GameRunningData.Instance.GrenadesCount -= 1;

                }
                if (GameRunningData.Instance.GrenadesCount < 0)
                {
                    GameRunningData.Instance.GrenadesCount = 0;
                    ///手雷用完时显示礼包
                    if (!GameRunningData.Instance.LuckyGiftIsBuy)
                    {

                        GiftUIControl.Instance.ShowXINSHOU();
                    }
                    else
                    {
                        GiftUIControl.Instance.ShowDAOJV(null);
                    }

                }
                else
                {
                    ///投掷手雷
                    ItemData gdd = DataManager.ItemDatas.GetObject(2);
                    // Item 2 gives the grenade's Parameter, truncated to int, and its
                    // RangeX/RangeY area.
                    Grenades.Show(hero.Flipped, hero.transform.position, (int)gdd.Parameter, new Vector2(gdd.RangeX, gdd.RangeY));
                }
                // The grenade item UI is refreshed on every press, whether or not a grenade was
                // thrown.
                Grenades_BuyItem.RefreshUI();

                #endregion
            }

            #region 血包
            ///使用血包
            _medicalCooldown -= Time.deltaTime;

            float fireAxis3 = SimInput.GetAxis("Medical");

            if (_medicalCooldown <= 0 && fireAxis3 != 0)
            {
                _medicalCooldown = medicalCooldown;

                //剩余的血包数
                if (GameRunningData.Instance.LevelId != 0)///如果是新手本不扣血包
                {

                    // This follows the same pattern as grenades: no cost in level 0, and an empty
                    // stock shows a gift offer instead of healing.
                    GameRunningData.Instance.MedicalCount -= 1;
                }
                if (GameRunningData.Instance.MedicalCount < 0)
                {
                    GameRunningData.Instance.MedicalCount = 0;
                    //血包用完时显示礼包
                    if (!GameRunningData.Instance.LuckyGiftIsBuy)
                    {
                        GiftUIControl.Instance.ShowXINSHOU();
                    }
                    else
                    {

                        GiftUIControl.Instance.ShowDAOJV(null);
                    }
                }
                else
                {
                    ///道具表中的血包
                    ItemData id = DataManager.ItemDatas.GetObject(1);
                    // The heal comes from item 1's Parameter. A hero whose original id is 6 scales
                    // it by 1 + SkillParameter, so 0.3 with 0.5 gives 0.45.
                    float scale = id.Parameter;
                    ///根据id查角色表中的机械师增加的回血比例
                    if (Util.GetOriginalID(hero.id) == 6)
                    {
                        scale *= 1 + DataManager.Heroes.GetObject(hero.id).SkillParameter;
                    }
                    hero.HealByScale(scale, 0f);
                }
                Medical_BuyItem.RefreshUI();
            }
            #endregion

        }
        #endregion

        #region 武器机甲中的购买与射击
        else if (BattleScene.Instance.hero is Mech)
        {
            // The mech path uses the same flip and countdown steps as the hero, with no reload
            // check.
            Mech mech = (BattleScene.Instance.hero as Mech);
            if (!mech.gameObject.activeSelf || mech.Dying || mech.Freezed)
                return;

            Vector3 movingDir = new Vector3(SimInput.GetAxis("Horizontal"), SimInput.GetAxis("Vertical"));
            bool moving = movingDir.sqrMagnitude > 0;

            float fireAxis = SimInput.GetAxis("Fire");
            if (moving)
            {
                bool isReverseFire = movingDir.x * fireAxis < 0;
                mech.OnReversedFire(isReverseFire, movingDir);
            }
            if (fireAxis != 0)
            {
                mech.UpdateFlipping(new Vector3(fireAxis, 0));
            }

            _fireGun1Cooldown -= Time.deltaTime;

            if (_fireGun1Cooldown <= 0)
            {
                mech.shooting = false;
                if (fireAxis != 0)
                {
                    mech.UpdateFlipping(new Vector3(fireAxis, 0));
                    mech.OnAttack();
                    _fireGun1Cooldown = fireGun1Cooldown;
                }
            }

            ///主炮射击
            float MainAxis = SimInput.GetAxis("Roll");
            // The Roll axis is reused for the mech's main battery, and the button then waits for
            // mainBatteryCooldown.
            if (mainBatteryButton.IsCanRoll() && MainAxis != 0)
            {
                mech.MainBatteryFire();
                mainBatteryButton.StartRoll(mech.mainBatteryCooldown);
            }


            // This overwrites the false set above, so shooting is true on each frame the fire axis
            // is held.
            mech.shooting = fireAxis != 0;


        }

        #endregion
        // Clearing Roll at the end of each full frame makes one press act once; the early returns
        // above leave it set for a later frame.
        SimInput.SetAxis("Roll", 0);
    }


    /// <summary>
    /// 刷新子弹数显示
    /// </summary>
    public void RefreshAmmotext()
    {

        // A capacity below 0 hides the label, 0 shows unlimited, and above 0 shows
        // "loaded/reserve" with reserve = capacity × (AmmoBox - 1). Capacity 30, 3 boxes and 12
        // loaded gives "12/60". An empty magazine with a spare box starts a reload when none is in
        // progress.
        Hero hero = BattleScene.Instance.GetHero();
        int AmmoCapacity = hero.GetWeaponData(hero.weaponIndex).AmmoCapacity;
        if (AmmoCapacity < 0)
        {
            AmmoText.gameObject.SetActive(false);
        }
        else if (AmmoCapacity == 0)
        {
            AmmoText.gameObject.SetActive(true);
            AmmoText.text = "无限  ";
        }
        else
        {
            AmmoText.gameObject.SetActive(true);
            int AmmoOwned = hero.weapons[hero.weaponIndex].Ammo;
            int AmmoBox = hero.weapons[hero.weaponIndex].AmmoBox;
            AmmoText.text = AmmoOwned.ToString() + "/" + AmmoCapacity * (AmmoBox - 1);
            if (AmmoOwned <= 0 && AmmoBox > 1 && !hero.changeWeaponAmmo)
            {
                ChangeWeaponAmmo();
            }
        }
    }

    public void ChangeWeaponAmmo()
    {
        Hero hero = BattleScene.Instance.GetHero();
        int AmmoCapacity = hero.GetWeaponData(hero.weaponIndex).AmmoCapacity;
        // The index is captured now, so the callback refills the weapon that started the reload
        // even if the current weapon has changed by then.
        int index = hero.weaponIndex;

        AudioManager.PlaySound(AudioManager.changeWeaponAmmoSound);
        // changeWeaponAmmo blocks firing in Update until the effect's callback clears it.
        hero.changeWeaponAmmo = true;
        hero.AddExtraPrefab(PoolManager.changeWeaponAmmoPrefab, new Vector3(0.06f, 1.37f), 2.2f, hero.transform, () =>
        {
            hero.changeWeaponAmmo = false;

            // The callback fills the magazine to capacity, uses up one box, refreshes the label
            // and saves that weapon's ammo.
            hero.weapons[index].Ammo = AmmoCapacity;
            hero.weapons[index].AmmoBox--;

            RefreshAmmotext();

            GameRunningData.SaveWeaponAmmo(hero.weapons[index]);
        });
    }

    public void ShowBuyAmmo(bool show)
    {
        buy_Ammo.SetActive(show);
    }

    public void BuyAmmoSuccess()
    {
        // Both triggers act on the first Animator found under buy_Ammo.
        buy_Ammo.GetComponentInChildren<Animator>().SetTrigger("buy");
    }

    public void BuyAmmoShake()
    {
        buy_Ammo.GetComponentInChildren<Animator>().SetTrigger("shake");
    }

    public void ShowDamageEffect()
    {
        // The overlay shows for 1 s. The last four children of the overlay are blood splats, so it
        // needs at least four children.
        StartCoroutine(ShowEffect(_damageEffect, 1));
        for (int i = 0; i < 4; i++)
        {
            GameObject blood = _damageEffect.transform.GetChild(_damageEffect.transform.childCount - 1 - i).gameObject;
            // Each splat shows with a chance of about 1 - life/lifeMax: at 25% life each has about
            // a 75% chance. It is placed anywhere within a screen-sized area around the center.
            if (Random.value * BattleScene.Instance.hero.lifeMax > BattleScene.Instance.hero.life)
            {
                blood.transform.localPosition = new Vector3(Random.Range(-_uiCanvasWidth * 0.5f, _uiCanvasWidth * 0.5f),
                                                           Random.Range(-_uiCanvasHeight * 0.5f, _uiCanvasHeight * 0.5f));
                StartCoroutine(ShowEffect(blood, 0.5f));
            }
            else
            {
                blood.SetActive(false);
            }
        }
    }

    IEnumerator ShowEffect(GameObject effect, float duration)
    {
        // The effect is shown and then hidden after the given number of seconds.
        effect.SetActive(true);
        yield return new WaitForSeconds(duration);
        effect.SetActive(false);
    }
}
