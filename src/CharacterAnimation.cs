/*
 * Receives animation event calls by method name and forwards them to the Character on
 * characterObject, which Start looks up and requires. Skill events act only on Zombie characters
 * and roll events only on Hero characters.
 */
using UnityEngine;

public class CharacterAnimation : MonoBehaviour
{
	public GameObject characterObject; // Hero or Zombie

	protected Character _character;

	void Start()
	{
		_character = characterObject.GetComponent<Character>();

		if (_character == null)
			throw new MissingReferenceException("characterObject");
	}

	void OnDead()
	{
		_character.OnDead();
	}

	void OnAttack()
	{
		_character.OnAttack();
	}

	void OnSkillTakeEffect(string skillId)
	{
		if (_character is Zombie)
		{
			Zombie zombie = _character as Zombie;
			if (zombie.castingSkill != null && zombie.castingSkill.id.Equals(skillId))
			{
				zombie.castingSkill.TakeEffects();
			}
		}
	}

	/// <summary>
	/// Acts only while a skill is being cast. When the id differs, every listed skill with that id
	/// is finished instead.
	/// </summary>
	void OnSkillFinishCasting(string skillId)
	{
		if (_character is Zombie)
		{
			Zombie zombie = _character as Zombie;
			if (zombie.castingSkill != null)
			{
				if (zombie.castingSkill.id.Equals(skillId))
				{
					zombie.castingSkill.OnFinishCasting();
				}
				else
				{
					foreach (var skill in zombie.skills)
					{
						if (skill.id.Equals(skillId))
						{
							skill.OnFinishCasting();
						}
					}
				}
			}
		}
	}

	void OnFinishRoll()
	{
		if (_character is Hero)
		{
			Hero hero = _character as Hero;
			hero.OnFinishRoll();
		}
	}

	void OnFinishOutMech()
	{
		if (_character is Hero)
		{
			Hero hero = _character as Hero;
			hero.OnFinishOutMech();
		}
	}
}
