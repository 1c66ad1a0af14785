/*
 * Base behaviour for a pooled scene actor with life, a collider and an Animator under a child
 * named Pivot. Init resets its state each time it is taken from a pool. Each Update counts down
 * invincibility and freezing, clamps the position into moveRange and then calls UpdateBehaviour
 * for subclasses. TakeDamage, Heal, Freeze, Invincible and Knockback change that shared state. Die
 * drops loot and sets the dying flag on the Animator, and OnDead later gives the object back to
 * its pool. Extra effect prefabs are kept by resource path so they can be timed out or cleared on
 * death.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Character : SceneObject
{
	public int id;

	public float moveSpeed = 1;
	public float moveSpeedScale = 1;

	/// <summary>
	/// Clamped at zero, so a negative scale stops the character instead of reversing it. IsStatic
	/// checks only moveSpeed, so a character slowed to zero by moveSpeedScale still counts as
	/// movable for Knockback.
	/// </summary>
	public float ActualMoveSpeed { get { return Mathf.Max(moveSpeed * moveSpeedScale, 0); } }
	public bool IsStatic { get { return moveSpeed == 0; } }

	/// <summary>
	/// Update treats any side left at 0 as unbounded.
	/// </summary>
	public Rect moveRange;

	public List<LootUnit> lootUnits;

	public float life = 100;
	public float lifeMax = 100;
	public float damageScale = 1;
	/// <summary>
	/// Keeps the damageScale from before invincibility began, so Update can restore it when the
	/// timer runs out.
	/// </summary>
	private float damageScaleTemp = 1;

	public int defenceType;

	public LifeBar lifeBar;

	public string hitSound;
	public string dieSound;

	private Animator _animator;
	public Animator animator
	{
		get
		{
			if (_animator == null)
			{
				_animator = GetComponentInChildren<Animator>();
			}
			return _animator;
		}
	}

	protected GameObjectPool pool;

	private Transform _pivot;
	public Transform Pivot
	{
		get
		{
			if (_pivot == null)
			{
				_pivot = transform.Find("Pivot");
			}
			return _pivot;
		}
	}

	private bool _flipped = false;
	public bool Flipped
	{
		get { return _flipped; }
		set
		{
			UpdateFlipping(value ? Vector3.left : Vector3.right);
		}
	}

	public bool Freezed { get { return _freezingDuration > 0; } }

	public bool Dying;

	public bool ignoreUpdate;

	private float _invincibleingDuration = 0f;
	private float _freezingDuration = 0f;
	public float freezeTimeScale = 1f;
	public float knockDistanceScale = 1f;

	public Vector2 colliderBorder;
	public bool isShield;

	Dictionary<string, GameObject> _ExtraPrefab;

	/// <summary>
	/// Resets the dying and freeze state, refills life, re-enables the collider and sets the
	/// vertical band to -1.75 to 0.5. It must run on every reuse from a pool.
	/// </summary>
	public virtual void Init(GameObjectPool pool)
	{
		this.pool = pool;
		Dying = false;
		_freezingDuration = 0f;
		life = lifeMax;
		collider2D.enabled = true;
		if (lifeBar != null)
		{
			lifeBar.Init(defenceType);
		}
		animator.speed = 1;
		moveRange.yMin = -2 + 0.25f;
		moveRange.yMax = 0.5f ;
		colliderBorder = ColliderSize();
	}

	/// <summary>
	/// Negates Pivot's x scale only when the direction changes side. A direction with x of zero
	/// keeps the current facing.
	/// </summary>
	public virtual void UpdateFlipping(Vector3 moveDir)
	{
		Vector3 newScale = Pivot.localScale;
		if (moveDir.x < 0 && !_flipped)
		{
			_flipped = true;
			newScale.x = -newScale.x;
		}
		else if (moveDir.x > 0 && _flipped)
		{
			_flipped = false;
			newScale.x = -newScale.x;
		}
		Pivot.localScale = newScale;
	}

	protected override void Update()
	{
		if (ignoreUpdate) return;
		if (Dying) return;
		base.Update();

		// Invincibility counts down even while frozen, because it is checked before the freeze
		// return. While it runs, damageScale stays 0, which makes TakeDamage ignore hits. When it
		// ends, the saved scale comes back and the resurrection effect is removed.
		if (_invincibleingDuration > 0)
		{
            _invincibleingDuration -= Time.deltaTime;
            if (_invincibleingDuration > 0)
            {
                damageScale = 0;
            }
            else
            {
                damageScale = damageScaleTemp;
                DestroyExtraPrefab(PoolManager.ResurrectionFilePath);
            }
		}

		// While frozen, the clamping and UpdateBehaviour are skipped. On thaw, the Animator paused
		// by Freeze resumes.
		if (_freezingDuration > 0)
		{
			_freezingDuration -= Time.deltaTime;
			if (_freezingDuration > 0)
			{
				return;
			}
			else
			{
				_freezingDuration = 0f;
				animator.speed = 1;
			}
		}

		Vector3 newPos = transform.position;

		// Example: with xMin 0 and xMax 30, an x of 31 becomes 30, while a negative x is left
		// alone.
		if (moveRange.xMin != 0 && newPos.x < moveRange.xMin)
			newPos.x = moveRange.xMin;
		else if (moveRange.xMax != 0 && newPos.x > moveRange.xMax)
			newPos.x = moveRange.xMax;

		if (moveRange.yMin != 0 && newPos.y < moveRange.yMin)
			newPos.y = moveRange.yMin;
		else if (moveRange.yMax != 0 && newPos.y > moveRange.yMax)
			newPos.y = moveRange.yMax;

		transform.position = newPos;

		UpdateBehaviour();
	}

	protected virtual void UpdateBehaviour() {}

	public virtual void UpdateLifeBar()
	{
		if (lifeBar != null)
			lifeBar.UpdateLifeBar(life / lifeMax);
	}

	public virtual void Heal(float value)
	{
		if (Dying) return;

		if (life == lifeMax) return;

		life += value;
		if (life > lifeMax)
		{
			life = lifeMax;
		}

		UpdateLifeBar();
	}

	/// <summary>
	/// Heals a fraction of lifeMax, but at least min. For example, lifeMax 200 with value 0.1 and
	/// min 30 heals 30.
	/// </summary>
	public virtual void HealByScale(float value, float min = 0f)
	{
		Heal(Mathf.Max(lifeMax * value, min));
	}

	public void TakeDamageByScale(float damageByScale, int attackType = 0)
	{
		TakeDamage(lifeMax * damageByScale, attackType);
	}

	/// <summary>
	/// Returns true only when life actually drops. The attack/defence factor is applied before
	/// damageScale, and any hit that gets past the zero checks deals at least 1: damage 1.5 with
	/// factor 0.5 gives 0.75, which becomes 1. A shield character heals by the hit instead.
	/// </summary>
	public virtual bool TakeDamage(float damage, int attackType = 0)
	{
		if (Dying) return false;

		if (damageScale == 0) return false;

		float factor = DataManager.GetAttackDefenceFactor(attackType, defenceType);

		if (factor <= 0) return false;

		damage *= factor;

		damage *= damageScale;

		if (damage <= 1)
			damage = 1;

		if (isShield)
		{
			Heal(damage);
			return false;
		}
		else
		{
			life -= damage;
			UpdateLifeBar();
			if (life <= 0)
			{
				life = 0;
				Die();
			}

			AudioManager.PlaySound(hitSound, 0.1f);

			DamageText.Show((int)damage, transform.position + new Vector3(0, 1, 0));

            return true;
		}
	}

	public virtual void Die()
	{
		// Guarded so that repeated lethal hits raise the kill event and drop loot only once.
		if (Dying) return;

		Dying = true;

        if (!BattleScene.Instance.isComplete)
        {
            if (BattleScene.Instance.EventBus.listeners != null)
                BattleScene.Instance.EventBus.listeners(EventBus.EventType.Kill, this);

            Vector3 lootSpawnPos = transform.position;

            // Loot units scatter in a sphere whose radius grows by 0.1 per extra unit, so three
            // units give 0.2. Each is clamped inside the hero's move range, shrunk by a random
            // margin of up to 0.1.
            if (lootUnits != null && lootUnits.Count > 0)
            {
                float range = ((float)lootUnits.Count - 1) * 0.1f;
                foreach (LootUnit everyLootUnit in lootUnits)
                {
                    Vector3 lootOffsetPos = UnityEngine.Random.insideUnitSphere * range;
                    Vector3 lootPos = lootSpawnPos + lootOffsetPos;
                    Character _hero = BattleScene.Instance.hero;
                    float ran = UnityEngine.Random.value * 0.1f;
                    lootPos.y = Mathf.Clamp(lootPos.y, _hero.moveRange.yMin + ran, _hero.moveRange.yMax - ran);
                    lootPos.x = Mathf.Clamp(lootPos.x, _hero.moveRange.xMin + ran, _hero.moveRange.xMax - ran);
                    StartCoroutine(LootObj(everyLootUnit, lootPos));
                }
            }
        }

		AudioManager.PlaySound(dieSound, 0.1f);

		collider2D.enabled = false;
		animator.speed = 1;
		animator.SetBool("dying", true);

		if (_ExtraPrefab != null)
		{
			// Keys are copied first because DestroyExtraPrefab removes entries from the
			// dictionary.
			List<String> needRemove = new List<string>(_ExtraPrefab.Keys);
			foreach (var name in needRemove)
			{
				DestroyExtraPrefab(name);
			}
			_ExtraPrefab = null;
		}
	}

	/// <summary>
	/// Spawns every piece before its single yield. The spread grows with the count: 10 pieces give
	/// a range of 1, which is up to ±0.5 per axis, and 20 or more give the maximum of 2. Each piece
	/// gets an equal share of lootValue.
	/// </summary>
	protected IEnumerator LootObj(LootUnit _lootUnit, Vector3 position)
	{
		if (_lootUnit != null)
		{
			float lootRange = Mathf.Lerp(0, 2, (float)_lootUnit.lootCount / 20f);
			for (int i = 0; i < _lootUnit.lootCount; ++i)
			{
				var lootS = _lootUnit.lootObj.GetComponent<Loot>();
				GameObject loot = null;
				// A template with a resourcePath is borrowed from the shared pool, and Init
				// receives that pool. Otherwise a plain copy is made.
				if (!string.IsNullOrEmpty(lootS.resourcePath))
				{
					loot = PoolManager.Instance.BorrowResource(lootS.resourcePath);
					loot.GetComponent<Loot>().Init(PoolManager.Instance._resourcePool[lootS.resourcePath]);
				}
				else
				{
					loot = Instantiate(_lootUnit.lootObj) as GameObject;
				}
				loot.transform.parent = BattleScene.Instance.enemiesRoot;
				if (_lootUnit.lootCount == 1)
					loot.transform.position = position;
				else
				{
					Vector3 lootPos = position;
					Character _hero = BattleScene.Instance.hero;
					lootPos.y += (UnityEngine.Random.value - 0.5f) * lootRange;
					lootPos.x += (UnityEngine.Random.value - 0.5f) * lootRange;
					float ran = UnityEngine.Random.value * 0.1f;
					lootPos.y = Mathf.Clamp(lootPos.y, _hero.moveRange.yMin + ran, _hero.moveRange.yMax - ran);
					lootPos.x = Mathf.Clamp(lootPos.x, _hero.moveRange.xMin + ran, _hero.moveRange.xMax - ran);
					loot.transform.position = lootPos;
				}
                loot.GetComponent<Loot>().value = _lootUnit.lootValue / _lootUnit.lootCount;
				loot.SetActive(true);
			}
		}
		yield return null;
	}

	public virtual void Freeze(float duration)
	{
		if (Dying) return;

		if (duration <= 0)
			return;

		// The duration is scaled for this character and then kept only if it is longer than the
		// time left, so a shorter freeze never cuts an active one short.
		duration *= freezeTimeScale;

		if (_freezingDuration < duration)
		{
			_freezingDuration = duration;
			animator.speed = 0;
		}
	}

	public virtual void Invincible(float duration)
	{
		if (Dying) return;
		if (duration <= 0)
			return;

        // The scale is saved only when no invincibility is running; otherwise it would capture the
        // 0 that Update writes.
        if (_invincibleingDuration <= 0)
            damageScaleTemp = damageScale;

        if (_invincibleingDuration < duration)
		{
            _invincibleingDuration = duration;
		}
	}

	/// <summary>
	/// When the hero stands to the right, the sign turns negative, so the push always points away
	/// from the hero.
	/// </summary>
	public virtual void Knockback(float dist)
	{
		if (Dying) return;

		if (IsStatic) return;

		if (dist <= 0)
			return;

		// trend away from hero
		Character _hero = BattleScene.Instance.hero;
		if (_hero != null)
		{
			if (_hero.transform.position.x > transform.position.x)
			{
				dist = -dist;
			}
		}
		dist = dist * knockDistanceScale;

		StartCoroutine(Push(dist));
	}

	/// <summary>
	/// dx 推的距离
	/// </summary>
	/// <returns></returns>
	private IEnumerator Push(float dx)
	{
		// Moves in 0.05 steps, one per physics step, and drops the rest: a dx of 0.23 makes four
		// steps, about 0.2.
		if (dx > 0)
		{
			while (dx > 0.05f)
			{
				transform.Translate(0.05f, 0, 0);
				dx -= 0.05f;
				yield return new WaitForFixedUpdate();
			}
		}
		else
		{
			while (dx < -0.05f)
			{
				transform.Translate(-0.05f, 0, 0);
				dx -= -0.05f;
				yield return new WaitForFixedUpdate();
			}
		}
	}

	public virtual void OnAttack()
	{
	}

	/// <summary>
	/// Reached through CharacterAnimation.OnDead. It returns the object to the pool given to Init,
	/// or destroys it if there is none.
	/// </summary>
	public virtual void OnDead()
	{
		if (pool != null)
			pool.Return(gameObject);
		else
			Destroy(gameObject);
	}

	/// <summary>
	/// An existing instance for the path is reused, so pos and parentRoot apply only on first
	/// creation. A new instance goes under Pivot by default and is scaled by the root's x scale
	/// relative to defaultlocalScale. A positive lasttime removes it later and runs callback then;
	/// otherwise callback runs at once.
	/// </summary>
	public virtual GameObject AddExtraPrefab(string PrefabPath, Vector3 pos, float lasttime = -1, Transform parentRoot = null, Action callback = null)
	{
		if (_ExtraPrefab == null)
		{
			_ExtraPrefab = new Dictionary<string, GameObject>();
		}
		GameObject tempObj = null;
		if (!_ExtraPrefab.TryGetValue(PrefabPath, out tempObj))
		{
			tempObj = Instantiate(Resources.Load(PrefabPath)) as GameObject;
			tempObj.transform.parent = (parentRoot == null) ? Pivot : parentRoot;
            tempObj.transform.localPosition = pos;
			_ExtraPrefab[PrefabPath] = tempObj;
            tempObj.transform.localScale = tempObj.transform.localScale * transform.localScale.x / defaultlocalScale.x;
		}
		if (lasttime > 0)
		{
			StartCoroutine(CoroutineDestroyExtraPrefab(PrefabPath, lasttime, callback));
		}
		else
		{
			if (callback != null)
				callback();
		}
		return tempObj;
	}

	private IEnumerator CoroutineDestroyExtraPrefab(string PrefabPath, float lastTime, Action callback = null)
	{
		yield return new WaitForSeconds(lastTime);
		DestroyExtraPrefab(PrefabPath);
		if (callback != null)
			callback();
	}

	public virtual void DestroyExtraPrefab(string PrefabPath)
	{
		GameObject tempObj = null;
		if (_ExtraPrefab != null && _ExtraPrefab.TryGetValue(PrefabPath, out tempObj))
		{
			_ExtraPrefab.Remove(PrefabPath);
			Destroy(tempObj);
		}
	}

	/// <summary>
	/// 返回碰撞体在X，Y方向的碰转范围
	/// </summary>
	/// <returns></returns>
	public virtual Vector2 ColliderSize()
	{
		// Returns half the box size scaled by the root's x scale, for both axes. For example, size
		// (1, 2) at scale 1.5 gives (0.75, 1.5).
		BoxCollider2D _collider = gameObject.GetComponent<BoxCollider2D>();
		var size = _collider.size;
		float _scaleX = transform.localScale.x;
		size = size * _scaleX * 0.5f;
		return size;
	}
}
