/*
 * Opens one of four shop panels over the hidden level screen and sets the matching title, shop
 * music and currency display; the ToHero and ToWeapon entry points preselect an item through
 * static fields of the panels before opening.
 */
using UnityEngine;

/// <summary>
/// 商店：战士、武器、机甲、金币钻石四个界面，打开时盖住关卡主界面
/// </summary>
public class ShopUIControler : MonoBehaviour
{
    public static ShopUIControler m_pIns;

    public GameObject m_Main;
    public MainButton slotButton;

    public PanelHeroControler m_PanelHero;
    public PanelWeaponControler m_PanelWeapon;
    public PanelMechControler m_PanelMech;
    public PaneBuyControler m_PanelBuy;

    void Awake()
    {
        m_pIns = this;
        // The static instance is registered here, and the shop then stays hidden until an
        // InvokeOpenShop call shows it.
        gameObject.SetActive(false);
    }

    // 0 战士，1 武器，2 机甲，3 金币钻石
    public void InvokeOpenShop(int which)
    {
        m_Main.SetActive(false);
        gameObject.SetActive(true);
        // The panel and title arrays share the which index, so their order must follow the 0–3
        // numbering; a value outside that range hides every panel and then titles[which] throws.
        GameObject[] panels = { m_PanelHero.gameObject, m_PanelWeapon.gameObject, m_PanelMech.gameObject, m_PanelBuy.gameObject };
        for (int i = 0; i < panels.Length; i++)
        {
            panels[i].SetActive(i == which);
        }
        string[] titles = { GlobalText.Hero, GlobalText.Weapon, GlobalText.Mech, GlobalText.GoldString + GlobalText.GemString };
        GameUIControler.SetTitle(titles[which]);
        AudioManager.Instance.PlayMusic(AudioManager.ShopBgMusicFilePath);
        RefreshGoldAndGem();
    }

    public void InvokeOpenShopToHero(int heroId)
    {
        // selCharacterId is a position in the shown hero list, not an id; heroes are matched by
        // Util.GetOriginalID of both ids, and FindIndex gives -1 when none matches.
        PanelHeroControler.selCharacterId = PanelHeroControler.GetAllHeroDataShouldShow().FindIndex(h => Util.GetOriginalID(h.Id) == Util.GetOriginalID(heroId));
        InvokeOpenShop(0);
    }

    public void InvokeOpenShopToWeapon(int weaponId)
    {
        PanelWeaponControler.SelectWeapon = weaponId;
        InvokeOpenShop(1);
    }

    public void InvokeOpenShopBuy()
    {
        InvokeOpenShop(3);
    }

    public void RefreshGoldAndGem()
    {
        GameUIControler.m_pIns.RefreshGoldAndGem();
    }
}
