/*
 * Shows a weapon's level number, or a max flag in its place once the level reaches the given
 * maximum.
 */
using UnityEngine;



public class WeaponLevel : MonoBehaviour

{

    public GameObject maxFlag;

    public UILabel level;

    void Start ()

    {

    }



    public void UpdateLevel(int weaponID, int max)

    {

        gameObject.SetActive(true);

        int lev = Util.GetWeaponHeroLevelID(weaponID);

        // For example, with max 20, level 19 shows "19" and level 20 or higher shows only the
        // flag.
        if (lev < max)

        {

            level.gameObject.SetActive(true);

            maxFlag.SetActive(false);

            level.text = lev.ToString();



        }

        else

        {

            level.gameObject.SetActive(false);

            maxFlag.SetActive(true);

        }

    }

}
