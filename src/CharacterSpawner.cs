/*
 * Spawns one kind of object for a level from LevelSpawnerData. Update holds spawning until the
 * hero's stage is reached, then waits for an activation point the hero must reach, a delay after
 * that, a random interval and an optional cap on live objects. Spawn then places the object
 * relative to the hero's move range and sets its pool, id, attack mode and loot. With Capacity
 * above 0 the spawner owns its own pool; otherwise objects come from PoolManager's shared pool for
 * the prefab path. The same pool is passed to Init, so returned objects go back where they came
 * from.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterSpawner : MonoBehaviour
{
	public Transform parent;
	public LevelSpawnerData data;

	private bool _activated;
	private int _counter;
	private float _interval;
	private GameObjectPool _pool;
	private float StartTime;
	void Start()
	{
		// A zombie id replaces PrefabPath with the one from the zombie table before any pool is
		// set up.
		if (data.ZombieId != 0)
		{
			data.PrefabPath = DataManager.Zombies.GetObject(data.ZombieId).PrefabPath;
		}
		if (data.Capacity > 0)
		{
			_pool = new GameObjectPool(data.PrefabPath);
		}
		else
		{
			if (!string.IsNullOrEmpty(data.PrefabPath))
			{
				PoolManager.Instance.InitResource(data.PrefabPath);
			}
			if (!string.IsNullOrEmpty(data.LootPrefabPath))
			{
				PoolManager.Instance.InitResource(data.LootPrefabPath);
			}
		}
		StartTime = 0f;
	}

	void Update()
	{
		if (data.StageLevel > BattleScene.Instance.currHeroStage) return;

		if (BattleScene.Instance.isComplete) return;

		if (!_activated)
		{
			// When StartY is 0, activation happens once the hero passes StartX. Otherwise the hero
			// must be within 0.4 in x and 0.3 in y of (StartX, StartY).
			if (data.StartY == 0)
			{
				if (BattleScene.Instance.hero.transform.position.x < data.StartX)
					return;
			}
			else
			{
				if (Mathf.Abs(BattleScene.Instance.hero.transform.position.y - data.StartY) > 0.3f || Mathf.Abs(BattleScene.Instance.hero.transform.position.x - data.StartX) > 0.4f)
					return;
			}
            StartTime = BattleScene.Instance.PlayTime;
			_activated = true;
		}

        // The delay is measured in PlayTime from activation, not from scene start.
        if (BattleScene.Instance.PlayTime - StartTime < data.StartTime)
            return;

        if (_interval > 0)
		{
			_interval -= Time.deltaTime;
			return;
		}
		// At the cap nothing is spawned, and the check repeats every frame until a pooled object
		// is returned.
		if (data.Capacity > 0 && _pool.BorrowedCount >= data.Capacity)
		{
			return;
		}
		// The counter advances only on a successful spawn. After Count spawns the component
		// removes itself; a Count of 0 spawns without limit.
		if (Spawn())
		{
			if (data.Count > 0)
			{
				_counter++;
				if (_counter >= data.Count)
				{
					this.enabled = false;
					Destroy(this);
				}
			}
		}
		// A new random interval follows every attempt, including failed ones.
		_interval = Random.Range(data.MinInterval, data.MaxInterval);
	}

	public bool Spawn()
	{
		Character _hero = BattleScene.Instance.hero;
		Vector2 position = Vector2.zero;

		// A zero SpawnX means unset, and x then follows the hero by DistanceX. For y, a zero
		// SpawnY gives either a random value in the hero's band or the hero's y plus DistanceY; a
		// nonzero SpawnY is used directly. The last two are kept 0.01 inside the band.
		if (data.SpawnX != 0f)
			position.x = data.SpawnX;
		else
			position.x = _hero.transform.position.x + data.DistanceX;

		if (data.SpawnY == 0)
		{
			if (data.DistanceY == 0)
			{
				position.y = Random.Range(_hero.moveRange.yMin, _hero.moveRange.yMax);
			}
			else
			{
				float tempRange = _hero.transform.position.y + data.DistanceY;
				position.y = Mathf.Clamp(tempRange, (_hero.moveRange.yMin + 0.01f), (_hero.moveRange.yMax) - 0.01f);
			}
		}
		else
		{
			position.y = Mathf.Clamp(data.SpawnY, (_hero.moveRange.yMin + 0.01f), (_hero.moveRange.yMax) - 0.01f);
		}

		GameObject go = null;
		// With no PrefabPath the spawner drops a single loot piece and removes itself. It returns
		// false, so the counter is not advanced.
		if (string.IsNullOrEmpty(data.PrefabPath))
		{
			if (!string.IsNullOrEmpty(data.LootPrefabPath))
			{
				go = PoolManager.Instance.BorrowResource(data.LootPrefabPath);
				var l = go.GetComponent<Loot>();
				l.Init(PoolManager.Instance._resourcePool[data.LootPrefabPath]);
				l.value = data.LootValue;
				l.resourcePath = data.LootPrefabPath;
				go.transform.position = position;
				if (parent != null)
				{
					go.transform.parent = parent;
				}
			}
			else
			{
				Debug.LogWarning("Spawned Nothing!!!!!!!");
			}

			this.enabled = false;
			Destroy(this);
			return false;
		}
		else
		{
			if (data.Capacity > 0)
			{
				go = _pool.Borrow();
			}
			else
			{
				go = PoolManager.Instance.BorrowResource(data.PrefabPath);
			}
			if (go == null)
			{
				Debug.LogError("Can't load prefab at:" + data.PrefabPath);
				return false;
			}

			if (parent != null)
			{
				go.transform.parent = parent;
			}
			go.transform.position = position;
		}
		Character character = go.GetComponent<Character>();
		if (character != null)
		{
			if (data.ZombieId != 0)
			{
				if (character is Zombie)
				{
					(character as Zombie).id = data.ZombieId;

					// An empty AttackMode keeps the zombie's own mode. An unknown name is logged
					// and ignored.
					if (string.IsNullOrEmpty(data.AttackMode))
					{

					}
					else if (data.AttackMode.Equals("Static"))
					{
						(character as Zombie).attackMode = ZombieAttackMode.Static;
					}
					else if (data.AttackMode.Equals("Attacking"))
					{
						(character as Zombie).attackMode = ZombieAttackMode.Attacking;
					}
					else if (data.AttackMode.Equals("Free"))
					{
						(character as Zombie).attackMode = ZombieAttackMode.Free;
					}
					else if (data.AttackMode.Equals("Passive"))
					{
						(character as Zombie).attackMode = ZombieAttackMode.Passive;
					}
					else if (data.AttackMode.Equals("Guard"))
					{
						(character as Zombie).attackMode = ZombieAttackMode.Guard;
					}
					else
					{
						Debug.LogError("Can't find ZombieAttackMode:" + data.AttackMode);
					}
					(character as Zombie).applyData = true;
				}
				else if (character is Roadblock)
				{
					(character as Roadblock).id = data.ZombieId;
					(character as Roadblock).applyData = true;
				}
			}

			if (data.LootCount > 0)
			{
				// A negative LootValue selects a random loot table. A Loot_Random is borrowed and
				// its finalLoot is copied into LootUnits. The borrowed objects are returned at
				// once but kept as templates, whose resourcePath lets Character.LootObj borrow
				// pooled copies on death.
				if (data.LootValue < 0)
				{
					GameObject temp_loot = PoolManager.Instance.BorrowResource(data.LootPrefabPath);
                    var l = temp_loot.GetComponent<Loot_Random>();
					l.Init(null);
					character.lootUnits = new List<LootUnit>();
					foreach (var tempLootUnit in l.finalLoot)
					{
						string resourcePath = "Prefab/Loot/" + tempLootUnit.lootObj.name;
						GameObject tempObj = PoolManager.Instance.BorrowResource(resourcePath);
						var _lootValue = tempLootUnit.lootValue;
						var _lootCount = tempLootUnit.lootCount;
						var tempUnit = new LootUnit()
						{
							lootObj = tempObj,
							lootValue = _lootValue,
							lootCount = _lootCount,
						};
						character.lootUnits.Add(tempUnit);
						PoolManager.Instance.ReturnResource(resourcePath, tempObj);
						var helpLoot = tempObj.GetComponent<Loot>();
						helpLoot.resourcePath = resourcePath;
					}
					l.Destroy();
				}
				else
				{
					GameObject lootObj = PoolManager.Instance.BorrowResource(data.LootPrefabPath);
					var lootValue = data.LootValue;
					var lootCount = data.LootCount;
					var _lu = new LootUnit()
						{
							lootObj = lootObj,
							lootValue = lootValue,
							lootCount = lootCount,
						};
					character.lootUnits = new List<LootUnit>();
					character.lootUnits.Add(_lu);
					PoolManager.Instance.ReturnResource(data.LootPrefabPath, lootObj);
					var helpLoot = lootObj.GetComponent<Loot>();
					helpLoot.resourcePath = data.LootPrefabPath;
				}
			}
			else
			{
				//Zombie（多波刷怪时，僵尸需要掉落经验以提升等级）
				if (data.LootCount == 0 && character is Zombie && data.LootValue == 0)
				{
					// This path is written back into data, so later spawns from this spawner also
					// see it as LootPrefabPath.
					data.LootPrefabPath = Zombie.lootPrefabPath;
					GameObject lootObj = PoolManager.Instance.BorrowResource(data.LootPrefabPath);
					var lootValue = data.LootValue;
					var lootCount = data.LootCount;
					var _lu = new LootUnit()
					{
						lootObj = lootObj,
						lootValue = lootValue,
						lootCount = lootCount,
					};
					character.lootUnits = new List<LootUnit>();
					character.lootUnits.Add(_lu);
					PoolManager.Instance.ReturnResource(data.LootPrefabPath, lootObj);
					var helpLoot = lootObj.GetComponent<Loot>();
					helpLoot.resourcePath = data.LootPrefabPath;
				}
				else
				{
					character.lootUnits = null;
				}
			}


			// Init runs after the id and loot are set, so its reset does not depend on them.
			if (data.Capacity > 0)
			{
				character.Init(_pool);
			}
			else
			{
				character.Init(PoolManager.Instance._resourcePool[data.PrefabPath]);
			}

			return true;
		}
		else
		{
			Loot loot = go.GetComponent<Loot>();
			if (loot != null)
			{
				if (data.Capacity > 0)
				{
					loot.Init(_pool);
				}
				else
				{
					loot.Init(PoolManager.Instance._resourcePool[data.PrefabPath]);
				}
				return true;
			}
		}
		// Reached only for objects without Character or Loot. An object that matches nothing still
		// counts as a spawn.
		Trap trap = go.GetComponent<Trap>();
		if (trap != null)
		{
			
			trap.id = data.ZombieId;
			if (data.Capacity > 0)
			{
				trap.Init(_pool);
			}
			else
			{
				trap.Init(PoolManager.Instance._resourcePool[data.PrefabPath]);
			}
			return true;
		}
		DirectionArror dr = go.GetComponent<DirectionArror>();
		if (dr != null)
		{
			dr.id = data.ZombieId;
			if (data.Capacity > 0)
			{
				dr.Init(_pool);
			}
			else
			{
				dr.Init(PoolManager.Instance._resourcePool[data.PrefabPath]);
			}
			return true;
		}
		return true;
	}
}
