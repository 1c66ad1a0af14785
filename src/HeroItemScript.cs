/*
 * Large hero display in the centre of the heroes panel. InitData clears m_Root, borrows the hero
 * prefab from the pool, sets the Hero's ignoreUpdate flag and disables its 2D collider if it has
 * one, then equips FavoriteWeaponID and sets the state child. ChangeWeapon uses the m_Hero cached
 * by InitData, so it must run after InitData.
 */
using UnityEngine;

/// <summary>
/// 战士界面中间的战士：拿着最爱武器的模型和状态，居中时显示
/// </summary>
public class HeroItemScript : MonoBehaviour
{
    public int m_id;
    public UILabel m_Name;
    public Transform m_Root;
    public Transform m_State;
    private Hero m_Hero;

    public void InitData(int id, HeroData data, HeroIconScript.CHARACHER_TATE state)
    {
        m_id = id;
        m_Name.text = data.Name;
        m_Root.DestroyAllChild();
        Transform prefab = PoolManager.Instance.BorrowResource(data.PrefabPath).transform;
        m_Root.AttachChild(prefab);
        m_Hero = prefab.GetComponent<Hero>();
        m_Hero.ignoreUpdate = true;
        BoxCollider2D collider = prefab.GetComponent<BoxCollider2D>();
        if (collider != null)
        {
            collider.enabled = false;
        }
        ChangeWeapon(data.FavoriteWeaponID);
        SetCharacterState(state);
    }

    public void ChangeWeapon(int weaponId)
    {
        m_Hero.weaponMount.DestroyAllChild();
        m_Hero.AttachWeapon(weaponId, 0);
        // Passes the weapon's AnimType to the animator so the pose matches the attached weapon.
        m_Hero.animator.SetInteger("weaponType", DataManager.Weapons.GetObject(weaponId).AnimType);
    }

    public void SetCharacterState(HeroIconScript.CHARACHER_TATE state)
    {
        m_State.SetChildActive(state.ToString());
    }

    public void SetHeroShow(bool show)
    {
        m_Root.gameObject.SetActive(show);
    }

    public void ScrollToThis()
    {
        transform.parent.GetComponent<UICenterOnChild>().CenterOn(transform);
    }
}
