/*
 * Large mech display in the mech panel. It works like HeroItemScript but attaches no weapon:
 * InitData clears m_Root, borrows the mech prefab from the pool, sets Mech.ignoreUpdate, disables
 * any 2D collider and selects the state child by the MechIconScript state name.
 */
using UnityEngine;

/// <summary>
/// 机甲界面中间的机甲：模型和状态，居中时显示
/// </summary>
public class MechItemScript : MonoBehaviour
{
    public int m_id;
    public UILabel m_Name;
    public Transform m_Root;
    public Transform m_State;

    public void InitData(int id, MechData data, MechIconScript.CHARACHER_TATE state)
    {
        m_id = id;
        m_Name.text = data.Name;
        m_Root.DestroyAllChild();
        Transform prefab = PoolManager.Instance.BorrowResource(data.PrefabPath).transform;
        m_Root.AttachChild(prefab);
        prefab.GetComponent<Mech>().ignoreUpdate = true;
        BoxCollider2D collider = prefab.GetComponent<BoxCollider2D>();
        if (collider != null)
        {
            collider.enabled = false;
        }
        SetCharacterState(state);
    }

    public void SetCharacterState(MechIconScript.CHARACHER_TATE state)
    {
        m_State.SetChildActive(state.ToString());
    }

    public void SetMechShow(bool show)
    {
        m_Root.gameObject.SetActive(show);
    }

    public void ScrollToThis()
    {
        transform.parent.GetComponent<UICenterOnChild>().CenterOn(transform);
    }
}
