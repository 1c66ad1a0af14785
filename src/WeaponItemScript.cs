/*
 * One entry in the weapon list: InitData fills the name, quality colours, level and a fresh icon
 * and then sets the state, the panel sets selection and prompts, and a click passes m_id to
 * PanelWeaponControler.ItemOnClick.
 */
using UnityEngine;

/// <summary>
/// 武器列表的一项：图标、名字、等级、状态（未解锁/可购买/已装备/未装备）、选中框、可购买或升级的提示，点击选中
/// </summary>
public class WeaponItemScript : MonoBehaviour
{
    public enum WEAPON_STATE
    {
        LOCK_BUY,
        UNLOCK_BUY,
        EQUIP,
        NO_EQUIP,
    }

    public int m_id;
    public WEAPON_STATE m_weaponflag;
    public UILabel m_Name;
    public UILabel m_Level;
    public Transform m_Icon;
    public Transform m_State;
    public GameObject m_Select;
    public GameObject m_Prompt;

    public void InitData(int id, WeaponData data, WEAPON_STATE state)
    {
        m_id = id;
        m_Name.text = data.Name;
        m_Name.gradientTop = GlobalText.WeaponNameTopColor[data.Quality - 1];
        m_Name.gradientBottom = GlobalText.WeaponNameBottomColor[data.Quality - 1];
        m_Level.text = Util.GetLevel(data.Id).ToString();
        // The old icon is destroyed first, so a reused entry holds only the current weapon's icon
        // instance.
        m_Icon.DestroyAllChild();
        m_Icon.AttachChild((Instantiate(data.IconPrefab) as GameObject).transform);
        SetWeaponState(state);
    }

    public void SetWeaponState(WEAPON_STATE state)
    {
        m_weaponflag = state;
        // The enum name, such as "EQUIP", is passed to SetChildActive, so the state children under
        // m_State are matched by these exact names.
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

    // 列表不滚动，选中即可
    public void ScrollToThis()
    {
        PanelWeaponControler.m_pIns.ItemOnClick(m_id);
    }

    void OnClick()
    {
        AudioManager.PlaySound(AudioManager.SelectFilePath, 0.1f);
        ScrollToThis();
    }
}
