/*
 * Drives a player-controlled mech that is a Character with two weapon slots: slot 0 is the main
 * battery and slot 1 is the fire gun, both set up from DataManager records that InitData loads by
 * id. Each frame UpdateBehaviour either moves the mech from SimInput axes or, once GoSprint has
 * run, charges it horizontally until a set distance is used up and then calls Die. Die calls
 * OnBomb, which damages nearby enemies and undoes the sprint speed boost. OnTriggerEnter2D applies
 * the same damage rule to characters hit during the charge. The alarm sequence is OnAlarm, then
 * the TintParts coroutine flashing the sprites red, then a switch back to the hero, then GoSprint.
 * _moveTempDelay paces both the walking and the sprint sound loops, and _realSpeedScaleCorrection
 * records whether the sprint boost is currently added to moveSpeedScale.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Mech : Character
{
    /// <summary>
    /// Slot 0 holds the main battery and slot 1 the fire gun; GetWeaponData, MainBatteryFire and
    /// Fire all index by these positions.
    /// </summary>
    public BattleWeapon[] weapons;

    private bool _shooting;
    public bool shooting {
        get {
            return _shooting;
        }
        set {
            _shooting = value;
        }
    }
    public Animator mainBatteryAnim;
    public Transform appearCenter;

    public Transform weaponMount;
    public MechWeaponData fireGunData;
    public MechWeaponData mainBatteryData;
    public float mainBatteryCooldown = 0.5f;
    private float _sprintDamage;
    private bool _isSprint;
    private float _sprintDist;
    /// <summary>
    /// Non-zero only while the sprint boost is added to moveSpeedScale, so GoSprint adds it once
    /// and OnBomb removes it once.
    /// </summary>
    private float _realSpeedScaleCorrection;
    private float dieSprintSpeedCorrection = 2.2f;
    public Transform mainBatteryRoot;
    private AudioClip _moveSound;
    private AudioClip _dieSprintSound;
    /// <summary>
    /// Countdown until the current loop sound ends; below zero means the next clip may start, and
    /// 10000000 effectively stops replays when a clip failed to load.
    /// </summary>
    private float _moveTempDelay;
    private MechData _mechData;
    private Weapon currWeapon;
    public bool isExploded;
    public Transform _weaponGunfireAnimator;

    public override void Init(GameObjectPool pool)
    {
        // InitData runs first so mainBatteryData and fireGunData are loaded before the weapon
        // array below reads them.
        InitData();
        base.Init(pool);

        // The slots are built and the fire gun attached only when the array is empty; on later
        // Init calls only the ammo refill below runs.
        if (weapons == null || weapons.Length == 0)
        {
            weapons = new BattleWeapon[2];
            weapons[0] = new BattleWeapon() { WeaponId = mainBatteryData.Id, Ammo = mainBatteryData.AmmoCapacity, AmmoBox = 4 };
            weapons[1] = new BattleWeapon() { WeaponId = fireGunData.Id, Ammo = fireGunData.AmmoCapacity, AmmoBox = 4 };

            Util.AttachWeapon(this, weaponMount, true, fireGunData.Id);
            // AttachWeapon names the spawned weapon with its id string, so this lookup finds it
            // and hides the mount's other children.
            var t = weaponMount.SetChildActive(fireGunData.Id.ToString());
            currWeapon = t.GetComponent<Weapon>();
        }
        weapons[0].Ammo = mainBatteryData.AmmoCapacity;
        weapons[1].Ammo = fireGunData.AmmoCapacity;
    }

    public virtual void InitData()
    {
        MechData myData = (MechData)DataManager.Mechs.GetObject(id);
        _mechData = myData;
        moveSpeed = myData.MoveSpeed;
        lifeMax = myData.LifeMax;
        hitSound = myData.HurtSoundPath;
        dieSound = myData.DieSoundPath;
        transform.localScale = defaultlocalScale * myData.PrefabScale;
        _shooting = false;

        fireGunData = DataManager.MechWeapons.GetObject(myData.FireGunId);
        mainBatteryData = DataManager.MechWeapons.GetObject(myData.MainBatteryId);

        _moveSound = Resources.Load(myData.MoveSoundPath) as AudioClip;
        _dieSprintSound = Resources.Load(myData.DieSprintSoundPath) as AudioClip;
        _sprintDamage = mainBatteryData.Damage;
        mainBatteryCooldown = mainBatteryData.Cooldown;

        collider2D.isTrigger = false;
        _isSprint = false;
        isExploded = false;

        damageScale = 0;
        freezeTimeScale = 0;
        knockDistanceScale = 0;
    }

    protected override void UpdateBehaviour()
    {
        if (_isSprint)
        {
            // The charge moves only along x, and Flipped picks the direction; with ActualMoveSpeed
            // 4 and deltaTime 0.02 the mech moves 0.08 and _sprintDist drops by 0.08.
            Vector3 move = Time.deltaTime * Vector3.right * ActualMoveSpeed * (Flipped ? -1 : 1);
            Vector3 newPos = transform.position + move;
            _sprintDist -= Time.deltaTime * ActualMoveSpeed;

            transform.position = newPos;

            // Once the distance is used up the mech dies and explodes, and the return skips the
            // sprint animation and sound steps for this frame.
            if (_sprintDist <= 0)
            {
                _sprintDist = 0;
                Die();
                BattleUIController.Instance.mechControl.MechExplosion(transform);
                return;
            }

            animator.SetBool("dieSprint", true);

            // GoSprint sets the delay to 0, so the first frame only decrements it and the sprint
            // clip starts on the next frame.
            if (_moveTempDelay < 0)
            {
                if (_dieSprintSound != null)
                {
                    _moveTempDelay = _dieSprintSound.length;
                    AudioManager.PlaySound(_dieSprintSound);
                }
                else _moveTempDelay = 10000000;
            }
            _moveTempDelay -= Time.deltaTime;
        }
        else
        {
            // Input vector for normal movement; normalizing below keeps diagonal speed equal to
            // straight speed, and a zero vector stays zero.
            Vector3 move = new Vector3(SimInput.GetAxis("Horizontal"), SimInput.GetAxis("Vertical"));
            bool moving = move.sqrMagnitude > 0;

            if (moving)
            {
                if (_moveTempDelay < 0)
                {
                    if (_moveSound != null)
                    {
                        _moveTempDelay = _moveSound.length;
                        AudioManager.PlaySound(_moveSound);
                    }
                    else _moveTempDelay = 10000000;
                }
                _moveTempDelay -= Time.deltaTime;
            }
            animator.SetBool("moving", moving);
            animator.SetBool("shooting", _shooting);
            // Play time accumulates only in normal mode, not during the death charge.
            BattleScene.Instance.PlayTime += Time.deltaTime;

            move.Normalize();
            // Holding Fire slows movement to 70 percent of full speed.
            if (SimInput.GetAxis("Fire") != 0)
            {
                move *= 0.7f;
            }
            Vector3 newPos = transform.position + Time.deltaTime * move * ActualMoveSpeed;
            transform.position = newPos;
        }
    }

    public override void Die()
    {
        // After the base death handling, OnBomb deals the blast damage and the mech button is
        // switched off.
        base.Die();
        animator.SetBool("dieSprint", false);
        OnBomb();
        BattleUIController.Instance.mechControl.ChangeMechButton(false);
    }

    public override void OnDead()
    {
        base.OnDead();
    }

    public override void OnAttack()
    {
        this.Fire();
    }

    public MechWeaponData GetWeaponData(int index)
    {
        // Returns null for an index outside the array or an empty slot.
        if (index < 0 || index >= weapons.Length || weapons[index] == null) return null;
        int id = weapons[index].WeaponId;
        return (MechWeaponData)DataManager.MechWeapons.GetObject(id);
    }

    public void MainBatteryFire()
    {
        MechWeaponData weapon = GetWeaponData(0);

        // The out-of-ammo block applies only when the weapon data has a positive AmmoCapacity.
        if (weapon.AmmoCapacity > 0 && weapons[0].Ammo <= 0)
        {
            AudioManager.PlaySound(weapon.OutOfAmmoSoundPath, 0.1f);
            Debug.Log("子弹不足");
            return;
        }
        weapons[0].Ammo--;
        BattleUIController.Instance.mainBatteryCount.text = weapons [0].Ammo.ToString ();

        animator.SetTrigger("mainBattery");
        mainBatteryAnim.SetTrigger("fireAnim");
        MainBattery.Shows(Flipped, mainBatteryRoot.position, mainBatteryData);
    }

    /// <summary>
    /// 这个只是和Weapon的Fire函数时间同步
    /// </summary>
    public void Fire()
    {
        // The ammo count in slot 1 is decremented before the attached weapon's own Fire runs.
        MechWeaponData weapon = GetWeaponData(1);

        if (weapon.AmmoCapacity > 0 && weapons[1].Ammo <= 0)
        {
            Debug.Log("子弹不足");
            return;
        }
        weapons[1].Ammo--;

        if (currWeapon != null)
        {
            // 最后会调具体武器的Fire, 划去Animator
            currWeapon.Fire();
        }
    }

    public void OnReversedFire(bool reversed, Vector3 move)
    {
        // A reversed request always sets the flag; clearing it, and re-facing by move, happens
        // only while not shooting, so facing stays fixed during fire.
        if (reversed)
        {
            animator.SetBool("reversed", true);
        }
        else
        {
            if (!_shooting)
            {
                UpdateFlipping(move);
                animator.SetBool("reversed", false);
            }
        }
    }

    public override bool TakeDamage(float damage, int attackType = 0)
    {
        AudioManager.PlaySound(hitSound, 0.1f);
        return true;
    }

    /// <summary>
    /// The collider is a trigger only after GoSprint sets isTrigger, so these hits happen during
    /// the death charge; InitData resets it to solid.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D collider)
    {
        Character other = collider.gameObject.GetComponent<Character>();
        if (other != null)
        {
            if (other.Dying)
            {
                return;
            }

            if (other is Hero)
            {
                return;
            }

            if (other.CompareTag("Fence"))
            {
                return;
            }

            var d = other.transform.position - transform.position;

            // Only targets within 2 units on both axes are hit.
            if (Mathf.Abs(d.x) <= 2f && Mathf.Abs(d.y) <= 2f)
            {
                // Damage is 48 to 52 percent of the target's lifeMax plus the main battery damage;
                // shielded zombies keep only 10 percent of the percentage part, for example
                // lifeMax 200, roll 0.5 and sprint damage 30 give 130, or 40 when shielded.
                var damage = other.lifeMax * UnityEngine.Random.Range(0.48f, 0.52f);
                if (other is Zombie && (other as Zombie).defenceType == (int)ZombieState.Shield)
                    damage *= 0.1f;
                other.TakeDamage(damage + _sprintDamage);
            }
        }
    }

    public void OnBomb()
    {
        // Removes the sprint speed boost once, so a second call cannot subtract it again.
        if (_realSpeedScaleCorrection != 0)
        {
            moveSpeedScale -= dieSprintSpeedCorrection;
            _realSpeedScaleCorrection = 0;
        }
        // Uses the same 2-unit box and damage formula as OnTriggerEnter2D, applied to every living
        // non-fence enemy at the moment of the blast.
        Character[] enemies = BattleScene.Instance.GetEnemies();
        foreach (Character other in enemies)
        {
            if (other.Dying)
            {
                continue;
            }

            if (other.CompareTag("Fence"))
            {
                continue;
            }

            var d = other.transform.position - transform.position;

            if (Mathf.Abs(d.x) <= 2f && Mathf.Abs(d.y) <= 2f)
            {
                var damage = other.lifeMax * UnityEngine.Random.Range(0.48f, 0.52f);
                if (other is Zombie && (other as Zombie).defenceType == (int)ZombieState.Shield)
                    damage *= 0.1f;
                other.TakeDamage(damage + _sprintDamage);

            }
        }
        isExploded = true;
    }
    public void GoSprint()
    {
        // A negative moveSpeed starts no charge, but the trigger reset and sound delay below still
        // run.
        if (moveSpeed >= 0)
        {
            if (_realSpeedScaleCorrection == 0)
            {
                _realSpeedScaleCorrection = dieSprintSpeedCorrection;
                moveSpeedScale += _realSpeedScaleCorrection;
            }
            var x = transform.position.x - Camera.main.transform.position.x;
            // The charge ends 3.5 units past the camera centre in the facing direction; unflipped
            // at 1.5 right of the camera gives 2.0, and flipped at 1.5 left also gives 2.0.
            _sprintDist = 3.5f - x * (Flipped ? -1 : 1);

            _isSprint = true;
            collider2D.isTrigger = true;
        }
        mainBatteryAnim.ResetTrigger("fireAnim");
        _moveTempDelay = 0;
    }

    public void OnAlarm()
    {
        AudioManager.PlaySound(_mechData.AlarmSoundPath, 0.1f);
        StartCoroutine(TintParts(Color.red, 0.35f, 1.4f));
    }

    IEnumerator TintParts(Color c, float speed, float duration)
    {
        var t = 0f;
        Color originalColor = Color.white;
        // The sprites are read once, so any added later are not tinted.
        var parts = transform.GetComponentsInChildren<SpriteRenderer>();
        while (t < duration)
        {
            t += Time.deltaTime;

            // PingPong makes the blend go from 0 up to speed and back, so _lerp divided by speed
            // swings between white and the tint every 2 times speed seconds.
            var _lerp = Mathf.PingPong(Time.time, speed);

            foreach (var part in parts)
            {
                part.color = Color.Lerp(originalColor, c, _lerp / speed);
            }

            yield return new WaitForFixedUpdate();
        }
        // The tint loop ends after about duration seconds of accumulated deltaTime, then every
        // part returns to white before control goes to the hero and the charge starts 0.3 seconds
        // later.
        foreach (var part in parts)
        {
            part.color = Color.white;
        }
        BattleUIController.Instance.mechControl.ChangeToHero();
        yield return new WaitForSeconds(0.3f);

        GoSprint();
    }

}
