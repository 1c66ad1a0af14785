/*
 * Shows one weapon in a bar slot as a scaled icon and a name coloured by quality. It remembers the
 * shown id so that a repeated call does no work. Clicking the slot scrolls the weapon panel to
 * that weapon and plays a sound.
 */
using UnityEngine;



public class WeaponBarItem : MonoBehaviour

{

    public Transform weaponRoot;

    public UILabel weaponName;

    private int currWeaponID = -1;

    public void AttackWeapon(int weaponID)

    {

        if (currWeaponID == weaponID)

        {

            return;

        }

        WeaponData weaponData = DataManager.Weapons.GetObject(weaponID);

        weaponRoot.DestroyAllChild();

        weaponName.text = string.Empty;

        if (weaponData.IconPrefab != null)

        {

            Transform trans = (Instantiate(weaponData.IconPrefab) as GameObject).transform;

            weaponRoot.AttachChild(trans, true);

            trans.localPosition = Vector3.zero;

            // Shrinks the icon to 1/2.4 of the prefab's size.
            trans.localScale = Vector3.one / 2.4f;

            trans.localRotation = Quaternion.identity;

            weaponName.text = weaponData.Name;

            // Quality starts at 1, so quality 1 selects index 0 of the colour arrays.
            weaponName.gradientTop = GlobalText.WeaponNameTopColor[weaponData.Quality - 1];

            weaponName.gradientBottom = GlobalText.WeaponNameBottomColor[weaponData.Quality - 1];

        }

        else

        {

            Debug.LogError("WeaponBarItem:weaponID" + weaponID + "IconPrefab is null");

        }

        // The id is recorded even when the icon is missing, so a retry with the same id does
        // nothing.
        currWeaponID = weaponID;

    }

    public void Clear()

    {

        // -1 marks the slot as empty. OnClick then skips the scroll but still plays the sound.
        currWeaponID = -1;

        weaponRoot.DestroyAllChild();

        weaponName.text = string.Empty;

    }

    public void OnClick()

    {

        if (currWeaponID != -1)

        {

            PanelWeaponControler.m_pIns.ScrollToWeapon(currWeaponID, null);

        }

        AudioManager.PlaySound(AudioManager.SelectFilePath, 0.1f);

    }

}
