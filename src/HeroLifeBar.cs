/*
 * Shows hero life as a fill clamped to 0–1 and shows the add-blood tip at 35% or below; Init fills
 * it to full and HideBlood does nothing.
 */
using UnityEngine;

public class HeroLifeBar : LifeBar
{
    public UI2DSprite lifeui;

    public override void Init(int defenceType)
    {
        UpdateLifeBar(1);
    }

    public override void UpdateLifeBar(float lifeScale)
    {
        lifeui.fillAmount = Mathf.Clamp(lifeScale, 0, 1);
        BattleUIController.Instance.addBloodTip.SetActive(lifeScale <= 0.35f);
    }

    public override void HideBlood()
    {
    }
}
