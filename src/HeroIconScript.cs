/*
 * Small hero thumbnail in the heroes panel. InitData replaces any previous head with a fresh
 * HeadPrefab instance and sets the state. The state is shown by passing the enum member's name to
 * SetChildActive on m_State, and clicking the icon asks PanelHeroControler to scroll to m_id.
 */
using UnityEngine;

/// <summary>
/// 战士界面的小头像：状态（未解锁/可获得/出战/已拥有）、选中框、可购买或升级的提示，点击滚到这个战士
/// </summary>
public class HeroIconScript : MonoBehaviour
{
    public enum CHARACHER_TATE
    {
        LOCK,
        UNLOCK,
        EQUIP,
        NO_EQUIP,
    }

    public int m_id;
    public CHARACHER_TATE m_characterflag;
    public Transform m_Head;
    public Transform m_State;
    public GameObject m_Select;
    public GameObject m_Prompt;

    public void InitData(int id, HeroData data, CHARACHER_TATE state)
    {
        m_id = id;
        m_Head.DestroyAllChild();
        m_Head.AttachChild((Instantiate(data.HeadPrefab) as GameObject).transform);
        SetCharacterState(state);
    }

    public void SetCharacterState(CHARACHER_TATE state)
    {
        m_characterflag = state;
        // The enum member names serve as child names, so renaming a member must be matched in the
        // prefab.
        m_State.SetChildActive(state.ToString());
    }

    public void SetPrompt(bool show)
    {
        m_Prompt.SetActive(show);
    }

    public void ShowSelect(bool show)
    {
        m_Select.SetActive(show);
    }

    void OnClick()
    {
        PanelHeroControler.m_pIns.ScrollByID(m_id);
    }
}
