/*
 * Shows up to three loot fragment slots: mech, weapon and hero. A slot is shown when its count is
 * nonzero, and a fragment id of 0 forces that count to 0. For each shown slot, the Root child's
 * content is replaced with a new instance of the base item's head or icon prefab, looked up
 * through FragmentUtils.GetFragmentBaseID. A count of −1 puts GlobalText.FragmentGET1 in the Text
 * child. The weapon slot also activates the Which child named after the fragment number. The
 * number of shown slots chooses a horizontal layout.
 */
using System;
using UnityEngine;

public class LootFragmentUI : MonoBehaviour
{

    public Transform mechRoot;

    public Transform weaponRoot;

    public Transform heroRoot;

    public void Show(int heroFragment,int heroNum, int weaponFragment, int weaponNum, int mechFragment, int mechNum)
    {

        // A zero fragment id hides its slot whatever count was passed.
        if (heroFragment == 0)
            heroNum = 0;
        if (weaponFragment == 0)
            weaponNum = 0;
        if (mechFragment == 0)
            mechNum = 0;

        int index = 0;

        // Any nonzero count shows its slot, including negative ones.
        mechRoot.gameObject.SetActive(mechNum != 0);
        weaponRoot.gameObject.SetActive(weaponNum != 0);
        heroRoot.gameObject.SetActive(heroNum != 0);

        if(mechNum != 0)
        {
            MechData data = DataManager.Mechs.GetObject(FragmentUtils.GetFragmentBaseID(mechFragment));
            for (int i = 0; i < mechRoot.childCount; ++i)
            {
                var child = mechRoot.GetChild(i);
                if (child.name.Equals("Root"))
                {
                    child.DestroyAllChild();
                    var headObj = (Instantiate(data.HeadPrefab) as GameObject).transform;

                    child.AttachChild(headObj);
                    foreach (var sprite in headObj.GetComponentsInChildren<UI2DSprite>())
                    {
                        // Each new sprite's depth is raised by 4 above the prefab's own value.
                        sprite.depth = sprite.depth + 4;
                    }
                }
                else if (child.name.Equals("Text"))
                {
                    // Only −1 shows the label text; any other nonzero count leaves it empty.
                    child.GetComponent<UILabel>().text = mechNum == -1 ? GlobalText.FragmentGET1 : string.Empty;
                }
            }
            index++;
        }

        if(weaponNum != 0)
        {
            WeaponData data = DataManager.Weapons.GetObject(FragmentUtils.GetFragmentBaseID(weaponFragment));
            for (int i = 0; i < weaponRoot.childCount; ++i)
            {
                var child = weaponRoot.GetChild(i);
                if (child.name.Equals("Root"))
                {
                    child.DestroyAllChild();
                    var weaponObj = (Instantiate(data.IconPrefab) as GameObject).transform;

                    child.AttachChild(weaponObj);
                    foreach (var sprite in weaponObj.GetComponentsInChildren<UI2DSprite>())
                    {
                        sprite.depth = sprite.depth + 4;
                    }
                }
                else if (child.name.Equals("Text"))
                {
                    child.GetComponent<UILabel>().text = weaponNum == -1 ? GlobalText.FragmentGET1 : string.Empty;
                }
                else if (child.name.Equals("Which"))
                {
                    // Activates the Which child whose name is the fragment number returned by
                    // FragmentUtils.GetWhichFragment.
                    child.SetChildActive(FragmentUtils.GetWhichFragment(weaponFragment).ToString());
                }
            }
            index++;
        }

        if(heroNum != 0)
        {
            HeroData data = DataManager.Heroes.GetObject(FragmentUtils.GetFragmentBaseID(heroFragment));

            for (int i = 0; i < heroRoot.childCount; ++i)
            {
                var child = heroRoot.GetChild(i);
                if (child.name.Equals("Root"))
                {
                    child.DestroyAllChild();
                    var heroObj = (Instantiate(data.HeadPrefab) as GameObject).transform;

                    child.AttachChild(heroObj);
                    foreach (var sprite in heroObj.GetComponentsInChildren<UI2DSprite>())
                    {
                        sprite.depth = sprite.depth + 4;
                    }
                }
                else if (child.name.Equals("Text"))
                {
                    child.GetComponent<UILabel>().text = heroNum == -1 ? GlobalText.FragmentGET1 : string.Empty;
                }
            }
            index++;
        }

        // One slot: all centred. Two slots: mech at −50 and hero at +50, and weapon takes
        // whichever side is free. For example, weapon and hero put weapon at −50, while mech and
        // weapon put weapon at +50. Three slots: −85, 0 and +85. With no slots, positions are left
        // unchanged.
        switch (index)
        {
            case 1:
                mechRoot.localPosition = Vector3.zero;
                weaponRoot.localPosition = Vector3.zero;
                heroRoot.localPosition = Vector3.zero;
                break;
            case 2:
                {
                    mechRoot.localPosition = new Vector3(-50, 0, 0);
                    heroRoot.localPosition = new Vector3(50, 0, 0);
                    if (mechNum == 0)
                    {
                        weaponRoot.localPosition = new Vector3(-50, 0, 0);
                    }
                    else
                    {
                        weaponRoot.localPosition = new Vector3(50, 0, 0);
                    }

                }
                break;
            case 3:
                {
                    mechRoot.localPosition = new Vector3(-85, 0, 0);
                    weaponRoot.localPosition = Vector3.zero;
                    heroRoot.localPosition = new Vector3(85, 0, 0);
                }
                break;
        }


    }
}
