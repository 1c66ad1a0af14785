/*
 * Controls the player hero in battle: per-hero stats, up to four weapon slots, movement, firing,
 * rolling, damage intake, death and resurrection. Init calls InitData to reset stats from the hero
 * table, then builds the weapon slots from saved run data only when the array is still empty, so a
 * later Init keeps the slots it already has. UpdateBehaviour runs each frame for regeneration and
 * walking, and is skipped entirely while leaving a mech. OnFire spends ammo and hands the shot to
 * the active weapon script, which UpdateWeapon selects. Rolling is a state entered by OnRoll,
 * driven by OnRolling, and closed by OnFinishRoll.
 */
using UnityEngine;

public class Hero : Character
{
    public HeroState heroState;

    /// <summary>
    /// Fixed at four slots when built by Init; an empty slot is null or has WeaponId 0.
    /// </summary>
    public BattleWeapon[] weapons;
    public Transform weaponMount;
    /// <summary>
    /// Slot of the active weapon, or -1 while no slot has been filled.
    /// </summary>
    public int weaponIndex;

    public int favoriteWeapon;
    public float weaponBuff;

    public float armor;

    public bool _shooting;
    /// <summary>
    /// Seconds between regeneration ticks in UpdateBehaviour.
    /// </summary>
    private float tickInterval = 1;
    private int _gunType;

    public bool NotReduceAmmoFlag = false;

    private float _tickTimer = 0;

    private bool _outMechIng = false;
    public bool outMechIng
    {
        get { return _outMechIng; }
    }

    /// <summary>
    /// Roll speed bonus read from the hero table; _realSpeedScaleCorrection records whether it is
    /// currently added to moveSpeedScale, so one roll never adds it twice.
    /// </summary>
    private float speedScaleCorrection;
    private float _realSpeedScaleCorrection;

    /// <summary>
    /// Cleared when a roll runs into a non-zombie character, which stops roll movement until
    /// OnFinishRoll.
    /// </summary>
    private bool canRollMove;
    /// <summary>
    /// Zero means the roll moves horizontally in the facing direction.
    /// </summary>
    private Vector3 rollDirControl;

    private float _rollDamage;
    private float _realRollDamage
    {
        // Varies each read by up to ten percent either way, e.g. 50 gives 45 to 55.
        get { return _rollDamage * UnityEngine.Random.Range(0.9f, 1.1f); }
    }

    private float rollCoolDown;

    public override void Init(GameObjectPool pool)
    {
        // InitData runs before base.Init, so the base class sees stats already refreshed from the
        // hero table.
        InitData();
        base.Init(pool);

        // Only an empty array is rebuilt, so Resurrection calling Init again keeps the current
        // slots and ammo.
        if (weapons == null || 0 == weapons.Length)
        {
            weaponIndex = -1;
            weapons = new BattleWeapon[4];
            int count = 0;
            // Compacts the saved weapons into the front slots, skipping null or id 0 entries; the
            // first filled slot becomes active. E.g. saved ids 0, 7, 9 give slots 0 and 1 with
            // index 0.
            for (int i = 0; i < GameRunningData.Instance.Weapons.Length; i++)
            {
                BattleWeapon w = GameRunningData.Instance.Weapons[i];
                if (w == null || w.WeaponId == 0)
                    continue;
                weapons[count] = GameRunningData.LoadWeaponAmmo(w.WeaponId);
                weapons[count].WeaponId = w.WeaponId;
                if (weaponIndex < 0)
                    weaponIndex = count;
                count++;
            }

            NotReduceAmmoFlag = false;
            for (int i = 0; i < weapons.Length; i++)
            {
                if (weapons[i] != null)
                {
                    if (weapons[i].WeaponId == 0)
                    {
                        Debug.Log("WeaponId Error");
                        weapons[i] = null;

                    }
                    else
                    {
                        AttachWeapon(weapons[i].WeaponId, i);
                    }
                }
            }
            // Passes false so spawning does not play the equip sound.
            UpdateWeapon(GetWeaponData(weaponIndex), false);
        }

    }

    public virtual void InitData()
    {
        animator.SetBool("dying", false);

        HeroData heroData = DataManager.Heroes.GetObject(id);
        moveSpeed = heroData.MoveSpeed;
        // Life and armor scale with the battle buff, e.g. LifeMax 500 and FightingBuff 0.2 give
        // 600.
        lifeMax = heroData.LifeMax * (1 + BattleScene.Instance.FightingBuff);

        favoriteWeapon = heroData.FavoriteWeaponID;
        weaponBuff = heroData.WeaponBuff;
        armor = heroData.Armor * (1 + BattleScene.Instance.FightingBuff);
        hitSound = heroData.HurtSoundPath;
        dieSound = heroData.DieSoundPath;

        rollCoolDown = heroData.RollCoolDown;
        speedScaleCorrection = heroData.RollSpeedScaleCorrection;

        transform.localScale = defaultlocalScale * heroData.PrefabScale;

        heroState = HeroState.Other;
        canRollMove = true;
        rollDirControl = Vector3.zero;

        // Heroes whose original id is 12 get roll damage, an animator flag and a sprint button in
        // place of the roll button.
        if (Util.GetOriginalID(id) == 12)
        {
            _rollDamage = heroData.SkillParameter;
            animator.SetBool("isHuoWu", true);
            BattleUIController.Instance.rollButton.ChangeToSprintButton();

        }
    }

    public void AttachWeapon(int weaponId, int index)
    {
        WeaponData weaponData = DataManager.Weapons.GetObject(weaponId);
        // Weapon children are named by weapon id; this name is how UpdateWeapon later finds and
        // activates them.
        if (weaponMount.FindChild(weaponData.Id.ToString()) != null)
        {
            Debug.LogWarning("Weapon " + weaponData.Id + " already exists!");
            return;
        }
        GameObject weapon = PoolManager.Instance.BorrowResource("Prefab/Weapons/Boy/" + weaponData.PrefabName);
        Weapon_Hero weaponScript = weapon.GetComponent<Weapon_Hero>();
        if (weaponScript != null)
        {
            // Gives the weapon script a back-reference to this hero before it is mounted.
            weaponScript.hero = this;
            weaponScript.updateUI(weaponData);
        }
        weapon.name = weaponData.Id.ToString();
        weaponMount.AttachChild(weapon.transform, true);
    }

    public WeaponData GetWeaponData(int index)
    {
        // Returns null for an index out of range or an empty slot, including the -1 used when no
        // weapon is held.
        if (index < 0 || index >= weapons.Length || weapons[index] == null)
            return null;

        int originalWeaponId = weapons[index].WeaponId;

        return DataManager.Weapons.GetObject(originalWeaponId);
    }


    public void UpdateWeapon(WeaponData weaponData, bool sound = true)
    {
        if (weaponData == null)
            return;
        BattleUIController.Instance._switchButton.RefreshWeaponBar();

        if (sound)
            AudioManager.PlaySound(weaponData.EquipSoundPath, 0.1f);
        BattleUIController.Instance.weaponCooldown = weaponData.Cooldown;
        

        // Activates the mount child named after the weapon id; the shoot trigger and Fire axis are
        // then reset so a shot queued for the old weapon does not carry over.
        Transform weapon = weaponMount.SetChildActive(weaponData.Id.ToString());
        animator.SetInteger("weaponType", weaponData.AnimType);
        animator.ResetTrigger("shootTrigger");
        SimInput.SetAxis("Fire", 0);

        currWeapon = weapon.GetComponent<Weapon_Hero>();
        _shooting = false;
        BattleUIController.Instance.RefreshAmmotext();
    }

    public override void HealByScale(float value, float min = 0)
    {
        base.HealByScale(value, min);

        AddExtraPrefab(PoolManager.AddBloodFilePath, new Vector3(0, 0.4f), 0.5f, null, null);
        AudioManager.PlaySound(AudioManager.healFilePath, 0.1f);
    }

    protected override void UpdateBehaviour()
    {
        // Heroes with original id 12's neighbour rule: original id 5 regenerates lifeMax times
        // SkillParameter every tickInterval, e.g. 600 life and 0.01 heal 6 per second.
        if (Util.GetOriginalID(id) == 5)
        {
            _tickTimer += Time.deltaTime;
            if (_tickTimer >= tickInterval)
            {
                _tickTimer = 0;
                Heal(lifeMax * DataManager.Heroes.GetObject(id).SkillParameter);
            }
        }

        // Play time accrues even while leaving a mech, because the early return comes after it.
        BattleScene.Instance.PlayTime += Time.deltaTime;
        if (_outMechIng)
            return;

        bool moving = false;
        if (heroState.Equals(HeroState.Rolling))
        {
            animator.SetBool("rolling", true);
        }
        else if (heroState.Equals(HeroState.Other))
        {
            WeaponData currWeaponData = GetWeaponData(weaponIndex);
            // Weapon type 2 roots the hero while shooting; type 1 only slows walking to 70 percent
            // while Fire is held.
            if (currWeaponData.WeaponType == 2 && _shooting)
            {
                moving = false;
            }
            else
            {
                Vector3 move = new Vector3(SimInput.GetAxis("Horizontal"), SimInput.GetAxis("Vertical"));
                moving = move.sqrMagnitude > 0;

                // Normalizing keeps diagonal input from moving faster than straight input.
                move.Normalize();
                if (SimInput.GetAxis("Fire") != 0 && currWeaponData.WeaponType == 1)
                {
                    move *= 0.7f;
                }
                Vector3 realMove = transform.position + Time.deltaTime * move * ActualMoveSpeed;
                transform.position = realMove;
            }
        }
        animator.SetBool("moving", moving);
        animator.SetBool("shooting", _shooting);
        animator.SetBool("isStab", currWeapon.isStab);
    }

    public void OnFire()
    {
        WeaponData weaponData = GetWeaponData(weaponIndex);
        // A capacity above zero marks limited ammo; the buy prompt appears when the clip is empty
        // and at most one box remains.
        if (weaponData.AmmoCapacity > 0 &&
            weapons[weaponIndex].Ammo <= 0 && weapons[weaponIndex].AmmoBox <= 1)
        {
            BattleUIController.Instance.ShowBuyAmmo(true);
            SimInput.SetAxis("Buy Ammo", 2);
            BattleUIController.Instance.BuyAmmoShake();
            AudioManager.PlaySound(weaponData.OutOfAmmoSoundPath, 0.1f);
        }
        else
        {
            animator.SetTrigger("shootTrigger");
            weapons[weaponIndex].Ammo--;
            // On level 9, when NotReduceAmmoFlag is set, a shot from the weapon last picked up as
            // loot gives back the round it just spent.
            if (NotReduceAmmoFlag && BattleScene.Instance.LootWeaponID != -1 &&
                BattleScene.Instance.levelData.Id == 9 && weapons[weaponIndex].WeaponId == BattleScene.Instance.LootWeaponID)
            {
                weapons[weaponIndex].Ammo += 1;
            }

            // Saves after each shot so the run data matches the slot.
            GameRunningData.SaveWeaponAmmo(weapons[weaponIndex]);

            _shooting = true;
            currWeapon.stabCount();


            // When TriggerFireByAnimation is set, the shot waits for a later Fire call, such as
            // through OnAttack.
            if (!weaponData.TriggerFireByAnimation)
                Fire();

            BattleUIController.Instance.RefreshAmmotext();
        }

    }

    public void OnReversedFire(bool reversed, Vector3 move)
    {
        if (reversed)
        {
            animator.SetBool("reversed", true);
        }
        else if (!_shooting)
        {
            UpdateFlipping(move);
            animator.SetBool("reversed", false);
        }
    }

    public void Fire()
    {
        if (currWeapon != null)
        {
            currWeapon.Fire();
        }
    }

    public override bool TakeDamage(float damage, int attackType = 0)
    {
        // Level 0 opens the attack-button guide one second after the first hit.
        if (GameRunningData.Instance.LevelId == 0)
        {
            Invoke("showGuide", 1.0f);
        }
        float realArmor = armor;
        // Original id 7 multiplies armor by 1 plus SkillParameter while below 20 percent life.
        if (Util.GetOriginalID(id) == 7 && life / lifeMax < 0.2f)
        {
            realArmor *= (1 + DataManager.Heroes.GetObject(id).SkillParameter);
        }
        // Armor gives diminishing reduction: with armor 10, 0.6 / 1.6 = 0.375, so 100 damage
        // becomes 62.5.
        damage -= damage * realArmor * 0.06f / (1 + realArmor * 0.06f);

        if (Util.GetOriginalID(id) == 11)
        {
            // Original id 11 then cuts the remaining damage by SkillParameter as a fraction.
            damage *= (1 - DataManager.Heroes.GetObject(id).SkillParameter);
        }
        // Screen shake and hit effects play only when the base class reports the hit was taken.
        if (base.TakeDamage(damage, attackType))
        {
            BattleScene.Instance.ShakeScreen(0.05f, 0.2f);
            BattleUIController.Instance.ShowDamageEffect();
            DamageOuch.ShowOuch(transform.position + new Vector3(0, 1.2f));
            return true;
        }
        return false;
    }

    private void showGuide()
    {
        GuideUIControler.m_pIns.StartGuideZoneByID((int)GuideSpot.AttackButton);
    }

    public override void Die()
    {
        base.Die();
        // Hides held weapons with the body; Resurrection shows them again.
        weaponMount.gameObject.SetActive(false);
        // When CurrLevel is -1 the hero is revived at once instead of waiting for OnDead.
        if (GameRunningData.Instance.CurrLevel == -1)
        {
            Resurrection();
        }
    }

    public override void OnDead()
    {
        // Freezes the animation on its last frame before the game-over screen.
        animator.speed = 0;
        // Show game over
        BattleScene.Instance.GameOver();
        AudioManager.PlaySound(AudioManager.ZhenZuoFilePath, 0.1f);
    }

    public void Resurrection()
    {
        AudioManager.PlaySound(AudioManager.ResurrectionFilePath, 0.1f);
        AudioManager.PlaySound(AudioManager.ChongHuoFilePath, 0.1f);

        // Reset weapons AMMO
        foreach (BattleWeapon w in weapons)
        {
            if (w == null || w.WeaponId == 0)
                continue;
            WeaponData data = DataManager.Weapons.GetObject(w.WeaponId);
            // Empty clips refill to full capacity while partly filled clips keep their count;
            // every limited weapon's boxes reset to the maximum.
            w.Ammo = w.Ammo <= 0 ? data.AmmoCapacity : w.Ammo;
            w.AmmoBox = data.AmmoBoxMax;
        }

        weaponMount.gameObject.SetActive(true);
        // Init restores stats without rebuilding weapons, since the slot array is already filled.
        Init(pool);

        // The invincibility and the revive effect share this five-second length.
        float time = 5f;
        Invincible(time);

        GameObject effect = AddExtraPrefab(PoolManager.ResurrectionFilePath, Vector3.zero, time, null, null);
        effect.transform.position = transform.position;

        BattleUIController.Instance.RefreshAmmotext();
    }

    private Weapon_Hero currWeapon;
    public bool changeWeaponAmmo = false;

    public override void OnAttack()
    {
        Fire();
    }

    public void OnFinishRoll()
    {
        heroState = HeroState.Other;
        animator.SetBool("rolling", false);

        // Removes the roll speed bonus only if OnRoll added it, keeping moveSpeedScale balanced.
        if (_realSpeedScaleCorrection != 0)
        {
            moveSpeedScale -= speedScaleCorrection;
            _realSpeedScaleCorrection = 0;
        }
        // Restores solid collisions that OnRoll turned into a trigger.
        collider2D.isTrigger = false;

        canRollMove = true;
        rollDirControl = Vector3.zero;
    }

    /// <summary>
    /// Called each frame during a roll; original id 12 steers with the live input, others keep the
    /// direction set in OnRoll.
    /// </summary>
    public void OnRolling(Vector3 move)
    {
        if (!canRollMove)
            return;

        if (Util.GetOriginalID(id) == 12)
        {
            rollDirControl = move;
        }
        if (rollDirControl == Vector3.zero)
        {
            Vector3 rollDir = new Vector3(Flipped ? -1 : 1, 0, 0);
            transform.position += rollDir.normalized * ActualMoveSpeed * Time.deltaTime;
        }

        else
        {
            UpdateFlipping(rollDirControl);
            transform.position += rollDirControl.normalized * ActualMoveSpeed * Time.deltaTime;
        }
    }

    public void OnRoll(Vector3 move)
    {
        // A negative move speed blocks rolling.
        if (moveSpeed < 0)
            return;

        heroState = HeroState.Rolling;

        UpdateFlipping(move);

        rollDirControl = move;

        if (Util.GetOriginalID(id) == 12)
        {
            AudioManager.PlaySound(AudioManager.ResurrectionFilePath, 0.1f);


        }

        // The bonus is added only when none is applied yet, so a repeated OnRoll before
        // OnFinishRoll does not stack it.
        if (_realSpeedScaleCorrection == 0)
        {
            _realSpeedScaleCorrection = speedScaleCorrection;
            moveSpeedScale += _realSpeedScaleCorrection;
        }
        // A trigger collider lets the roll pass through characters while still reporting contact
        // to the trigger handlers below.
        collider2D.isTrigger = true;

        // A damage scale of zero already blocks damage, so the short invincibility is only started
        // otherwise.
        if (damageScale != 0)
        {
            Invincible(0.4f);
        }

        BattleUIController.Instance.rollButton.StartRoll(rollCoolDown);
        _shooting = false;
        animator.Play("Roll");

    }

    /// <summary>
    /// Starts the exit-from-mech sequence, which makes UpdateBehaviour skip movement until
    /// OnFinishOutMech.
    /// </summary>
    public void OnOutMech()
    {
        collider2D.isTrigger = true;
        if (damageScale != 0)
        {
            Invincible(0.4f);
        }
        _outMechIng = true;
        animator.SetBool("outMech", _outMechIng);
    }

    public void OnFinishOutMech()
    {
        collider2D.isTrigger = false;
        _outMechIng = false;
        animator.SetBool("outMech", _outMechIng);
    }

    /// <summary>
    /// On entry during a roll, a non-zombie character blocks further roll movement, while original
    /// id 12 hits each zombie it enters with the varied roll damage.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D collider)
    {
        if (heroState.Equals(HeroState.Rolling))
        {
            Character other = collider.gameObject.GetComponent<Character>();

            if (other != null)
            {
                if (!Util.IsZombie(other))
                {
                    canRollMove = false;
                }
                else
                {
                    Zombie z = other as Zombie;
                    if (Util.GetOriginalID(id) == 12 && z != null)
                    {
                        z.TakeDamage(_realRollDamage, 0);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Keeps roll movement blocked for as long as the roll overlaps a non-zombie character.
    /// </summary>
    public void OnTriggerStay2D(Collider2D collider)
    {
        if (heroState.Equals(HeroState.Rolling))
        {
            Character other = collider.gameObject.GetComponent<Character>();

            if (other != null)
            {
                if (!Util.IsZombie(other))
                {
                    canRollMove = false;
                }
            }
        }
    }
}
