/*
 * Fills and shows a popup where the player can obtain one weapon fragment, or complete a hero or
 * mech from its fragments, for gold or gems. Each of the three public methods activates the
 * dialog's GameObject and then walks its direct children once. It sets up each child by its name:
 * title, icon, rows that list where the item drops, a price, and Build and Close buttons. Rows
 * with a matching source are shown and stacked downward through a shared counter, and the others
 * are hidden. Button handlers are closures over values computed during that fill. Purchases deduct
 * currency from GameRunningData, grant items through Util.GetItem, log through CollectInfoManager
 * and notify the matching panel controller.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Declares no fields, so all state lives in the child hierarchy and in the closures bound to its
/// buttons. Every display has to go through one of the fill methods, which rebind those buttons
/// each time.
/// </summary>
public class DNADialog : MonoBehaviour
{

    /// <summary>
    /// Shows the purchase dialog for fragment number which of a weapon, counting which from 1. It
    /// returns without showing anything when that fragment's entry is already set. Children whose
    /// names match no branch are left untouched.
    /// </summary>
    public void DNABuildWeapon(int which, WeaponData _weaponData)
    {
        // Counts the source rows shown so far. Each shown row takes the next slot of the vertical
        // layout, so hidden rows leave no gap.
        int i = 0;
        PriceItem _price = Util.GetWeaponPrice(_weaponData);
        // One fragment costs a quarter of the full weapon price, using integer division: gold 1000
        // becomes 250, and a gem price of 3 becomes 0.
        _price.GoldSize /= 4;
        _price.GemSize /= 4;

        // Packs the weapon id and fragment number into one id, which is matched against the slot,
        // level reward and end slot tables. For example, weapon 7 with fragment 2 gives 702. The
        // ids stay distinct only while which is below 100.
        int FragmentID = (_weaponData.Id * 100) + which;

        // The array is indexed by which - 1, so which must lie between 1 and the array's length.
        // An entry equal to 1 returns here, before the dialog is activated, so it stays closed and
        // its contents unchanged.
        int[] wfragments = FragmentUtils.GetWeaponFragment(_weaponData.Id);
        if (wfragments[which - 1] == 1)
        {
            return;
        }
        // Only reached when the fragment check passed; the children are configured in place after
        // activation.
        this.gameObject.SetActive(true);
        // Dispatch is by exact child name, so a child renamed in the prefab is silently skipped.
        // Rows are positioned in the order the children appear in the hierarchy, not in the order
        // of these branches.
        for (int j = 0; j < this.transform.childCount; j++)
        {
            Transform _child = this.transform.GetChild(j);
            if (_child.name.Equals("Title"))
            {
                _child.GetComponent<UILabel>().text = _weaponData.Name;
            }
            else if (_child.name.Equals("HeadRoot"))
            {
                // The new icon is instantiated before the old children are destroyed, so
                // DestroyAllChild cannot catch it. Clearing HeadRoot first stops repeated openings
                // from stacking icons.
                GameObject m_MechObject = Instantiate(_weaponData.IconPrefab) as GameObject;
                TransformExtension.DestroyAllChild(_child);
                _child.AttachChild(m_MechObject.transform);
                // Shrinks the icon to 30% of its prefab scale and raises every UI2DSprite in it by
                // two depth steps, so it draws above widgets at lower depth.
                m_MechObject.transform.localScale *= 0.3f;
                foreach (UI2DSprite temp in m_MechObject.GetComponentsInChildren<UI2DSprite>())
                {
                    temp.depth += 2;
                }
            }
            else if (_child.name.Equals("Slot"))
            {
                // Collects slot entries of type 3 whose ExtraData equals this exact fragment id.
                // The entries themselves are never read, only whether any matched.
                List<SlotData> _slotDatas = new List<SlotData>();
                foreach (SlotData temp in DataManager.SlotDatas.Objects)
                {
                    if (temp.Type == 3 && temp.ExtraData == FragmentID)
                    {
                        _slotDatas.Add(temp);
                    }
                }

                // The row appears only when PGIAPManager reports SlotDeclaration equal to 1 and at
                // least one entry matched.
                if ((PGIAPManager.sharedInstance.SlotDeclaration == 1) && _slotDatas != null && _slotDatas.Count > 0)
                {
                    _child.gameObject.SetActive(true);
                    // Rows stack from y = 42 in steps of 47 at a fixed x of -133. The first shown
                    // row sits at 42, the second at -5 and the third at -52.
                    _child.localPosition = new Vector3(-133, 42 - (i * 47), 0);
                    i++;
                    _child.GetComponent<UILabel>().text = GlobalText.DNABuildSlotText;
                    // Clearing the listener list before adding is what stops handlers from earlier
                    // openings, which captured other weapons, from also firing.
                    List<EventDelegate> onClick = _child.GetComponentInChildren<UIButton>().onClick;
                    onClick.Clear();
                    // Hides this dialog, closes the shop's current view, shows its main view, and
                    // invokes the slot button's click as though the player pressed it.
                    EventDelegate.Add(onClick, delegate
                    {
                        this.gameObject.SetActive(false);
                        ShopUIControler.m_pIns.gameObject.SetActive(false);
                        ShopUIControler.m_pIns.m_Main.SetActive(true);
                        ShopUIControler.m_pIns.slotButton.OnClick();
                    });
                }
                else
                {
                    _child.gameObject.SetActive(false);
                }
            }
            else if (_child.name.Equals("Map"))
            {
                // Rewards with LevelId below 51 feed this row and those above 50 feed the TJL row,
                // so each reward belongs to exactly one of the two.
                List<LevelRewardData> _levelDatas = new List<LevelRewardData>();
                foreach (LevelRewardData temp in DataManager.LevelRewads.Objects)
                {
                    if (temp.LevelId < 51 && temp.LootWeaponFragment == FragmentID)
                    {
                        _levelDatas.Add(temp);
                    }
                }

                if (_levelDatas != null && _levelDatas.Count > 0)
                {
                    _child.gameObject.SetActive(true);
                    _child.localPosition = new Vector3(-133, 42 - (i * 47), 0);
                    i++;
                    // Only the first matching reward, in the order DataManager.LevelRewads lists
                    // them, decides the level that is shown and linked.
                    LevelData _leve = DataManager.Levels.GetObject(_levelDatas[0].LevelId);
                    _child.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildMapText, _leve.ZoneId, _leve.StreetName);

                    // A level counts as reachable up to one past CurrLevel. With CurrLevel 10,
                    // level 11 opens and level 12 shows the NOTOPEN overlay instead of rebinding
                    // the button.
                    if (_levelDatas[0].LevelId > GameRunningData.Instance.CurrLevel + 1)
                    {
                        _child.FindChild("NOTOPEN").gameObject.SetActive(true);
                    }
                    else
                    {
                        _child.FindChild("NOTOPEN").gameObject.SetActive(false);

                        List<EventDelegate> onClick = _child.GetComponentInChildren<UIButton>().onClick;
                        onClick.Clear();
                        // Hides this dialog and passes the level to the quest UI. Each branch
                        // captures its own _leve, so each row's button opens its own level.
                        EventDelegate.Add(onClick, delegate
                        {
                            this.gameObject.SetActive(false);
                            GameUIControler.m_pIns.m_QuestUIControler.InitData(_leve);
                        });
                    }
                }
                else
                {
                    _child.gameObject.SetActive(false);
                }
            }
            else if (_child.name.Equals("EndSlot"))
            {
                EndSlotData _endSlotData = null;
                // Takes the first end-slot entry of type 3 that matches the fragment id and stops
                // scanning, so later matches are ignored.
                foreach (EndSlotData temp in DataManager.EndSlotDatas.Objects)
                {
                    if (temp.Type == 3 && temp.ExtraData == FragmentID)
                    {
                        _endSlotData = temp;
                        break;
                    }
                }

                if (_endSlotData != null)
                {
                    _child.gameObject.SetActive(true);
                    _child.localPosition = new Vector3(-133, 42 - (i * 47), 0);
                    i++;
                    // Looks the level up by the end-slot entry's own Id. The lock test below
                    // compares that level's Id with CurrLevel + 1, as in the Map row.
                    LevelData _leve = DataManager.Levels.GetObject(_endSlotData.Id);
                    _child.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildEndSlotText, _leve.ZoneId, _leve.StreetName);
                    if (_leve.Id > GameRunningData.Instance.CurrLevel + 1)
                    {
                        _child.FindChild("NOTOPEN").gameObject.SetActive(true);
                    }
                    else
                    {
                        _child.FindChild("NOTOPEN").gameObject.SetActive(false);

                        List<EventDelegate> onClick = _child.GetComponentInChildren<UIButton>().onClick;
                        onClick.Clear();
                        EventDelegate.Add(onClick, delegate
                        {
                            this.gameObject.SetActive(false);
                            GameUIControler.m_pIns.m_QuestUIControler.InitData(_leve);
                        });
                    }
                }
                else
                {
                    _child.gameObject.SetActive(false);
                }
            }
            else if (_child.name.Equals("TJL"))
            {
                // Same scan as the Map row, but for levels above 50. These rows unlock by a
                // different rule than CurrLevel.
                List<LevelRewardData> _levelDatas = new List<LevelRewardData>();
                foreach (LevelRewardData temp in DataManager.LevelRewads.Objects)
                {
                    if (temp.LevelId > 50 && temp.LootWeaponFragment == FragmentID)
                    {
                        _levelDatas.Add(temp);
                    }
                }

                if (_levelDatas != null && _levelDatas.Count > 0)
                {
                    _child.gameObject.SetActive(true);
                    _child.localPosition = new Vector3(-133, 42 - (i * 47), 0);
                    i++;
                    bool bGet = true;
                    LevelData _leve = DataManager.Levels.GetObject(_levelDatas[0].LevelId);

                    // This row opens only when TJLScore already contains the level's id, whatever
                    // CurrLevel is. Both branches overwrite the initial value of bGet.
                    if (GameRunningData.Instance.TJLScore.Contains(_leve.Id))
                    {
                        bGet = true;
                    }
                    else
                    {
                        bGet = false;
                    }
                    // The label gets Util.GetTJLDegree for the level as its third format argument,
                    // after zone and street name.
                    _child.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildTJLText, _leve.ZoneId, _leve.StreetName, Util.GetTJLDegree(_leve.Id));
                    if (bGet == false)
                    {
                        _child.FindChild("NOTOPEN").gameObject.SetActive(true);
                    }
                    else
                    {
                        _child.FindChild("NOTOPEN").gameObject.SetActive(false);

                        List<EventDelegate> onClick = _child.GetComponentInChildren<UIButton>().onClick;
                        onClick.Clear();
                        EventDelegate.Add(onClick, delegate
                        {
                            this.gameObject.SetActive(false);
                            GameUIControler.m_pIns.m_QuestTJLUIControler.InitData(_leve);
                        });
                    }
                }
                else
                {
                    _child.gameObject.SetActive(false);
                }
            }
            else if (_child.name.Equals("Text2"))
            {
                // Text2 always shows the same fixed weapon text, whatever fragment was chosen.
                _child.GetComponent<UILabel>().text = GlobalText.WeaponBuildText;
            }
            else if (_child.name.Equals("Text1"))
            {
                // Appends the fragment number straight to the label, so which 2 appends 2.
                _child.GetComponent<UILabel>().text = GlobalText.WeaponFragmentName + which;
            }
            else if (_child.name.Equals("Build"))
            {
                // Rebinds the buy action. The handler reads _price and FragmentID as computed on
                // this call, not when the button is pressed.
                _child.GetComponentInChildren<UILabel>().text = GlobalText.LijiHuode;
                List<EventDelegate> onClick = _child.GetComponentInChildren<UIButton>().onClick;
                onClick.Clear();
                EventDelegate.Add(onClick, delegate
                {
                    // Util.CanBuy checks the gold and gem amounts as a pair, and both are deducted
                    // together. Otherwise the buy-gems dialog opens with the required amounts and
                    // the method returns before anything is granted.
                    if (Util.CanBuy(_price.GoldSize, _price.GemSize))
                    {
                        GameRunningData.Instance.GemSize -= _price.GemSize;
                        GameRunningData.Instance.GoldSize -= _price.GoldSize;
                    }
                    else
                    {
                        DialogUIControl.Instance.ShowBuyGemsDialog(true, _price.GoldSize, _price.GemSize, null);
                        return;
                    }

                    // Grants one fragment under the packed id, records the weapon name and id,
                    // closes the dialog, and lets the weapon panel react through DNABuildSuccess.
                    Util.GetItem(Item_Type.WeaponFragment, FragmentID, 1, true);
                    CollectInfoManager.BuyWeaponPart(new string[]{_weaponData.Name, FragmentID.ToString()});
                    this.gameObject.SetActive(false);
                    PanelWeaponControler.m_pIns.DNABuildSuccess();
                });
            }
            else if (_child.name.Equals("Price"))
            {
                // Activates exactly one currency child: Gold when the gold price is positive,
                // otherwise Gem, even when the gem price is 0.
                if (_price.GoldSize > 0)
                {
                    _child.SetChildActive("Gold").GetComponent<UILabel>().text = _price.GoldSize.ToString();
                }
                else
                {
                    _child.SetChildActive("Gem").GetComponent<UILabel>().text = _price.GemSize.ToString();
                }
            }
            else if (_child.name.Equals("CloseButton"))
            {
                // Closing only hides the dialog. The icon and button bindings stay until the next
                // fill replaces them.
                List<EventDelegate> onClick = _child.GetComponentInChildren<UIButton>().onClick;
                onClick.Clear();
                EventDelegate.Add(onClick, delegate
                {
                    this.gameObject.SetActive(false);
                });
            }
        }
    }
    /// <summary>
    /// Shows the build dialog for a hero, priced by the fragments still missing. Unlike the weapon
    /// dialog it has no early return, so it opens even when every fragment is held.
    /// </summary>
    public void DNABuildHero(HeroData _heroData)
    {
        int i = 0;
        // Fragments already held for this hero. This count drives the price, the remaining-count
        // text and the amount consumed on a paid build.
        int dna = FragmentUtils.GetHeroFragment(_heroData.Id);
        PriceItem _price = Util.GetHeroPrice(_heroData);
        // Scales the full price by the missing share, multiplying before dividing so integer
        // division loses less. For example, gold 900 with FragmentTotal 30 and dna 10 gives 900 *
        // 20 / 30 = 600. FragmentTotal must be nonzero for these divisions.
        _price.GoldSize = _price.GoldSize * (_heroData.FragmentTotal - dna) / _heroData.FragmentTotal;
        _price.GemSize = _price.GemSize * (_heroData.FragmentTotal - dna) / _heroData.FragmentTotal;
        // With dna at or above FragmentTotal the scaled price would be zero or negative, so both
        // currencies are pinned to 0.
        if (dna >= _heroData.FragmentTotal)
        {
            _price.GoldSize = 0;
            _price.GemSize = 0;
        }
        this.gameObject.SetActive(true);

        for (int j = 0; j < this.transform.childCount; j++)
        {
            Transform _child = this.transform.GetChild(j);
            if (_child.name.Equals("Title"))
            {
                _child.GetComponent<UILabel>().text = _heroData.Name;
            }
            else if (_child.name.Equals("HeadRoot"))
            {
                // Hero icons come from HeadPrefab; the replace, scale and depth steps match the
                // weapon dialog.
                GameObject m_MechObject = Instantiate(_heroData.HeadPrefab) as GameObject;
                TransformExtension.DestroyAllChild(_child);
                _child.AttachChild(m_MechObject.transform);
                m_MechObject.transform.localScale *= 0.3f;
                foreach (UI2DSprite temp in m_MechObject.GetComponentsInChildren<UI2DSprite>())
                {
                    temp.depth += 2;
                }
            }
            else if (_child.name.Equals("Slot"))
            {
                List<SlotData> _slotDatas = new List<SlotData>();
                foreach (SlotData temp in DataManager.SlotDatas.Objects)
                {
                    // Heroes match on type 2 entries. The base id derived from each entry's
                    // ExtraData is compared with Util.GetOriginalID of the hero, rather than one
                    // exact fragment id as for weapons.
                    if (temp.Type == 2 && FragmentUtils.GetFragmentBaseID(temp.ExtraData) == Util.GetOriginalID(_heroData.Id))
                    {
                        _slotDatas.Add(temp);
                    }
                }

                if ((PGIAPManager.sharedInstance.SlotDeclaration == 1) && _slotDatas != null && _slotDatas.Count > 0)
                {
                    _child.gameObject.SetActive(true);
                    // Shares the counter with the other rows, so position follows how many rows
                    // were shown before this child in the hierarchy.
                    _child.localPosition = new Vector3(-133, 42 - (i * 47), 0);
                    i++;
                    _child.GetComponent<UILabel>().text = GlobalText.DNABuildSlotText;
                    List<EventDelegate> onClick = _child.GetComponentInChildren<UIButton>().onClick;
                    onClick.Clear();
                    // Same shop redirect as the weapon version, except the dialog is hidden after
                    // the shop calls instead of first.
                    EventDelegate.Add(onClick, delegate
                    {
                        ShopUIControler.m_pIns.gameObject.SetActive(false);
                        ShopUIControler.m_pIns.m_Main.SetActive(true);
                        ShopUIControler.m_pIns.slotButton.OnClick();
                        this.gameObject.SetActive(false);
                    });
                }
                else
                {
                    _child.gameObject.SetActive(false);
                }
            }
            else if (_child.name.Equals("EndSlot"))
            {
                EndSlotData _endSlotData = null;
                // Takes the first type 2 end-slot entry whose base fragment id matches the hero's
                // original id.
                foreach (EndSlotData temp in DataManager.EndSlotDatas.Objects)
                {
                    if (temp.Type == 2 && FragmentUtils.GetFragmentBaseID(temp.ExtraData) == Util.GetOriginalID(_heroData.Id))
                    {
                        _endSlotData = temp;
                        break;
                    }
                }

                if (_endSlotData != null)
                {
                    _child.gameObject.SetActive(true);
                    _child.localPosition = new Vector3(-133, 42 - (i * 47), 0);
                    i++;
                    LevelData _leve = DataManager.Levels.GetObject(_endSlotData.Id);
                    _child.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildEndSlotText, _leve.ZoneId, _leve.StreetName);
                    // Locked when the linked level lies more than one past CurrLevel, as in the
                    // weapon dialog.
                    if (_leve.Id > GameRunningData.Instance.CurrLevel + 1)
                    {
                        _child.FindChild("NOTOPEN").gameObject.SetActive(true);
                    }
                    else
                    {
                        _child.FindChild("NOTOPEN").gameObject.SetActive(false);

                        List<EventDelegate> onClick = _child.GetComponentInChildren<UIButton>().onClick;
                        onClick.Clear();
                        EventDelegate.Add(onClick, delegate
                        {
                            this.gameObject.SetActive(false);
                            GameUIControler.m_pIns.m_QuestUIControler.InitData(_leve);
                        });
                    }
                }
                else
                {
                    _child.gameObject.SetActive(false);
                }
            }
            else if (_child.name.Equals("Map"))
            {
                List<LevelRewardData> _levelDatas = new List<LevelRewardData>();
                foreach (LevelRewardData temp in DataManager.LevelRewads.Objects)
                {
                    // Matches LootHeroFragment with the same base-id comparison, split between
                    // this row and the TJL row at levels 50 and 51.
                    if (temp.LevelId < 51 && FragmentUtils.GetFragmentBaseID(temp.LootHeroFragment) == Util.GetOriginalID(_heroData.Id))
                    {
                        _levelDatas.Add(temp);
                    }
                }

                if (_levelDatas != null && _levelDatas.Count > 0)
                {
                    _child.gameObject.SetActive(true);
                    _child.localPosition = new Vector3(-133, 42 - (i * 47), 0);
                    i++;
                    LevelData _leve = DataManager.Levels.GetObject(_levelDatas[0].LevelId);
                    _child.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildMapText, _leve.ZoneId, _leve.StreetName);

                    // The first matching reward decides both the text and the lock test, using the
                    // CurrLevel + 1 rule.
                    if (_levelDatas[0].LevelId > GameRunningData.Instance.CurrLevel + 1)
                    {
                        _child.FindChild("NOTOPEN").gameObject.SetActive(true);
                    }
                    else
                    {
                        _child.FindChild("NOTOPEN").gameObject.SetActive(false);

                        List<EventDelegate> onClick = _child.GetComponentInChildren<UIButton>().onClick;
                        onClick.Clear();
                        EventDelegate.Add(onClick, delegate
                        {
                            this.gameObject.SetActive(false);
                            GameUIControler.m_pIns.m_QuestUIControler.InitData(_leve);
                        });
                    }
                }
                else
                {
                    _child.gameObject.SetActive(false);
                }
            }
            else if (_child.name.Equals("TJL"))
            {
                List<LevelRewardData> _levelDatas = new List<LevelRewardData>();
                foreach (LevelRewardData temp in DataManager.LevelRewads.Objects)
                {
                    // Takes only levels above 50, so no reward appears in both this row and the
                    // Map row.
                    if (temp.LevelId > 50 && FragmentUtils.GetFragmentBaseID(temp.LootHeroFragment) == Util.GetOriginalID(_heroData.Id))
                    {
                        _levelDatas.Add(temp);
                    }
                }

                if (_levelDatas != null && _levelDatas.Count > 0)
                {
                    _child.gameObject.SetActive(true);
                    _child.localPosition = new Vector3(-133, 42 - (i * 47), 0);
                    i++;
                    bool bGet = true;
                    LevelData _leve = DataManager.Levels.GetObject(_levelDatas[0].LevelId);

                    // Opens only when TJLScore lists the level, independent of CurrLevel.
                    if (GameRunningData.Instance.TJLScore.Contains(_leve.Id))
                    {
                        bGet = true;
                    }
                    else
                    {
                        bGet = false;
                    }
                    _child.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildTJLText, _leve.ZoneId, _leve.StreetName, Util.GetTJLDegree(_leve.Id));
                    if (bGet == false)
                    {
                        _child.FindChild("NOTOPEN").gameObject.SetActive(true);
                    }
                    else
                    {
                        _child.FindChild("NOTOPEN").gameObject.SetActive(false);

                        List<EventDelegate> onClick = _child.GetComponentInChildren<UIButton>().onClick;
                        onClick.Clear();
                        EventDelegate.Add(onClick, delegate
                        {
                            this.gameObject.SetActive(false);
                            GameUIControler.m_pIns.m_QuestTJLUIControler.InitData(_leve);
                        });
                    }
                }
                else
                {
                    _child.gameObject.SetActive(false);
                }
            }
            else if (_child.name.Equals("Text1"))
            {
                // Text1 shows the fixed fragment name without a number, since hero fragments are
                // not numbered here.
                _child.GetComponent<UILabel>().text = GlobalText.HeroFragmentName;
            }
            else if (_child.name.Equals("Text2"))
            {
                // Shows how many fragments are still missing: FragmentTotal 30 and dna 10 format
                // 20 into DNABuildText. When nothing is missing, the full text is used instead.
                if (_heroData.FragmentTotal - dna > 0)
                {
                    _child.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildText, _heroData.FragmentTotal - dna);
                }
                else
                {
                    _child.GetComponent<UILabel>().text = GlobalText.DNABuildFullText;
                }
            }
            else if (_child.name.Equals("Build"))
            {
                _child.GetComponentInChildren<UILabel>().text = GlobalText.LijiGouJian;
                // The UIButton is read from the Build object itself with GetComponent, so Build
                // must carry it directly; its label can sit on a child.
                List<EventDelegate> onClick = _child.GetComponent<UIButton>().onClick;
                onClick.Clear();
                EventDelegate.Add(onClick, delegate
                {
                    // When FragmentUtils.BuildByFragment returns true, payment and grants are
                    // skipped and the flow goes straight to success. Only a false result takes the
                    // paid path.
                    if (!FragmentUtils.BuildByFragment(Fragment_Type.Hero, _heroData.Id))
                    {
                        // If payment fails, the buy-gems dialog opens and the handler returns
                        // before any fragment or hero changes.
                        if (Util.CanBuy(_price.GoldSize, _price.GemSize))
                        {
                            GameRunningData.Instance.GemSize -= _price.GemSize;
                            GameRunningData.Instance.GoldSize -= _price.GoldSize;
                        }
                        else
                        {
                            DialogUIControl.Instance.ShowBuyGemsDialog(true, _price.GoldSize, _price.GemSize, null);
                            return;
                        }

                        // Removes the dna fragments counted at fill time by granting a negative
                        // amount, then grants the hero. Both calls pass false as the last
                        // argument, while the weapon grant passes true.
                        Util.GetItem(Item_Type.CharacterFragment, FragmentUtils.GetFragmentIDByHeroMechID(_heroData.Id), -dna, false);
                        Util.GetItem(Item_Type.Character, _heroData.Id, 1, false);
                        
                        // Records the unlock, then the purchase with name, fragment id and the
                        // number of fragments bought, which is FragmentTotal - dna.
                        CollectInfoManager.CollectUnlockRole(new string[]{_heroData.Id.ToString()});
                        CollectInfoManager.BuyRoleDNA(new string[]{_heroData.Name, FragmentUtils.GetFragmentIDByHeroMechID(_heroData.Id).ToString(), (_heroData.FragmentTotal - dna).ToString()});
                    }

                    // Runs after either path, so the hero panel is notified whether the build was
                    // free or paid.
                    this.gameObject.SetActive(false);
                    PanelHeroControler.m_pIns.DNABuildSuccess();
                });
            }
            else if (_child.name.Equals("Price"))
            {
                // Unlike the weapon dialog, a third branch covers a zero price in both currencies
                // by passing an empty name to SetChildActive.
                if (_price.GoldSize > 0)
                {
                    _child.SetChildActive("Gold").GetComponent<UILabel>().text = _price.GoldSize.ToString();
                }
                else if (_price.GemSize > 0)
                {
                    _child.SetChildActive("Gem").GetComponent<UILabel>().text = _price.GemSize.ToString();
                }
                else
                {
                    _child.SetChildActive(string.Empty);
                }
            }
            else if (_child.name.Equals("CloseButton"))
            {
                // Same close handling as the other dialogs: the dialog is only hidden.
                List<EventDelegate> onClick = _child.GetComponentInChildren<UIButton>().onClick;
                onClick.Clear();
                EventDelegate.Add(onClick, delegate
                {
                    this.gameObject.SetActive(false);
                });
            }
        }
    }
    /// <summary>
    /// Shows the build dialog for a mech, step for step like DNABuildHero. It reads the held count
    /// and price from the mech helpers and reports success to PanelMechControler.
    /// </summary>
    public void DNABuildMech(MechData _mechData)
    {
        int i = 0;
        // Held fragment count for the mech, captured by the Build handler at fill time.
        int dna = FragmentUtils.GetMechFragment(_mechData.Id);
        PriceItem _price = Util.GetMechPrice(_mechData);
        // Same missing-share scaling: gem 50 with FragmentTotal 20 and dna 15 gives 50 * 5 / 20 =
        // 12 after integer division.
        _price.GoldSize = _price.GoldSize * (_mechData.FragmentTotal - dna) / _mechData.FragmentTotal;
        _price.GemSize = _price.GemSize * (_mechData.FragmentTotal - dna) / _mechData.FragmentTotal;
        // Pins both prices to 0 once every fragment is held, to keep a negative scaled price from
        // being charged.
        if (dna >= _mechData.FragmentTotal)
        {
            _price.GoldSize = 0;
            _price.GemSize = 0;
        }
        this.gameObject.SetActive(true);

        for (int j = 0; j < this.transform.childCount; j++)
        {
            Transform _child = this.transform.GetChild(j);
            if (_child.name.Equals("Title"))
            {
                _child.GetComponent<UILabel>().text = _mechData.Name;
            }
            else if (_child.name.Equals("HeadRoot"))
            {
                // The mech icon comes from HeadPrefab and is placed like the hero icon.
                GameObject m_MechObject = Instantiate(_mechData.HeadPrefab) as GameObject;
                TransformExtension.DestroyAllChild(_child);
                _child.AttachChild(m_MechObject.transform);
                m_MechObject.transform.localScale *= 0.3f;
                foreach (UI2DSprite temp in m_MechObject.GetComponentsInChildren<UI2DSprite>())
                {
                    temp.depth += 2;
                }
            }
            else if (_child.name.Equals("Slot"))
            {
                List<SlotData> _slotDatas = new List<SlotData>();
                foreach (SlotData temp in DataManager.SlotDatas.Objects)
                {
                    // Type 2 entries matched through the base-id comparison, as for heroes.
                    if (temp.Type == 2 && FragmentUtils.GetFragmentBaseID(temp.ExtraData) == Util.GetOriginalID(_mechData.Id))
                    {
                        _slotDatas.Add(temp);
                    }
                }

                if ((PGIAPManager.sharedInstance.SlotDeclaration == 1) && _slotDatas != null && _slotDatas.Count > 0)
                {
                    _child.gameObject.SetActive(true);
                    _child.localPosition = new Vector3(-133, 42 - (i * 47), 0);
                    i++;
                    _child.GetComponent<UILabel>().text = GlobalText.DNABuildSlotText;
                    List<EventDelegate> onClick = _child.GetComponentInChildren<UIButton>().onClick;
                    onClick.Clear();
                    EventDelegate.Add(onClick, delegate
                    {
                        ShopUIControler.m_pIns.gameObject.SetActive(false);
                        ShopUIControler.m_pIns.m_Main.SetActive(true);
                        ShopUIControler.m_pIns.slotButton.OnClick();
                        this.gameObject.SetActive(false);
                    });
                }
                else
                {
                    _child.gameObject.SetActive(false);
                }
            }
            else if (_child.name.Equals("EndSlot"))
            {
                EndSlotData _endSlotData = null;
                foreach (EndSlotData temp in DataManager.EndSlotDatas.Objects)
                {
                    // The first matching end-slot entry wins, and its own Id selects the level.
                    if (temp.Type == 2 && FragmentUtils.GetFragmentBaseID(temp.ExtraData) == Util.GetOriginalID(_mechData.Id))
                    {
                        _endSlotData = temp;
                        break;
                    }
                }

                if (_endSlotData != null)
                {
                    _child.gameObject.SetActive(true);
                    _child.localPosition = new Vector3(-133, 42 - (i * 47), 0);
                    i++;
                    LevelData _leve = DataManager.Levels.GetObject(_endSlotData.Id);
                    _child.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildEndSlotText, _leve.ZoneId, _leve.StreetName);
                    if (_leve.Id > GameRunningData.Instance.CurrLevel + 1)
                    {
                        _child.FindChild("NOTOPEN").gameObject.SetActive(true);
                    }
                    else
                    {
                        _child.FindChild("NOTOPEN").gameObject.SetActive(false);

                        List<EventDelegate> onClick = _child.GetComponentInChildren<UIButton>().onClick;
                        onClick.Clear();
                        EventDelegate.Add(onClick, delegate
                        {
                            this.gameObject.SetActive(false);
                            GameUIControler.m_pIns.m_QuestUIControler.InitData(_leve);
                        });
                    }
                }
                else
                {
                    _child.gameObject.SetActive(false);
                }
            }
            else if (_child.name.Equals("Map"))
            {
                List<LevelRewardData> _levelDatas = new List<LevelRewardData>();
                foreach (LevelRewardData temp in DataManager.LevelRewads.Objects)
                {
                    // Mech rows also match on LootHeroFragment, compared against
                    // Util.GetOriginalID of the mech.
                    if (temp.LevelId < 51 && FragmentUtils.GetFragmentBaseID(temp.LootHeroFragment) == Util.GetOriginalID(_mechData.Id))
                    {
                        _levelDatas.Add(temp);
                    }
                }

                if (_levelDatas != null && _levelDatas.Count > 0)
                {
                    _child.gameObject.SetActive(true);
                    _child.localPosition = new Vector3(-133, 42 - (i * 47), 0);
                    i++;
                    LevelData _leve = DataManager.Levels.GetObject(_levelDatas[0].LevelId);
                    _child.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildMapText, _leve.ZoneId, _leve.StreetName);

                    // Reachable up to CurrLevel + 1; beyond that only the NOTOPEN overlay is
                    // shown.
                    if (_levelDatas[0].LevelId > GameRunningData.Instance.CurrLevel + 1)
                    {
                        _child.FindChild("NOTOPEN").gameObject.SetActive(true);
                    }
                    else
                    {
                        _child.FindChild("NOTOPEN").gameObject.SetActive(false);

                        List<EventDelegate> onClick = _child.GetComponentInChildren<UIButton>().onClick;
                        onClick.Clear();
                        EventDelegate.Add(onClick, delegate
                        {
                            this.gameObject.SetActive(false);
                            GameUIControler.m_pIns.m_QuestUIControler.InitData(_leve);
                        });
                    }
                }
                else
                {
                    _child.gameObject.SetActive(false);
                }
            }
            else if (_child.name.Equals("TJL"))
            {
                List<LevelRewardData> _levelDatas = new List<LevelRewardData>();
                foreach (LevelRewardData temp in DataManager.LevelRewads.Objects)
                {
                    if (temp.LevelId > 50 && FragmentUtils.GetFragmentBaseID(temp.LootHeroFragment) == Util.GetOriginalID(_mechData.Id))
                    {
                        _levelDatas.Add(temp);
                    }
                }

                if (_levelDatas != null && _levelDatas.Count > 0)
                {
                    _child.gameObject.SetActive(true);
                    _child.localPosition = new Vector3(-133, 42 - (i * 47), 0);
                    i++;
                    bool bGet = true;
                    LevelData _leve = DataManager.Levels.GetObject(_levelDatas[0].LevelId);

                    // Unlocked only by a TJLScore entry for the level.
                    if (GameRunningData.Instance.TJLScore.Contains(_leve.Id))
                    {
                        bGet = true;
                    }
                    else
                    {
                        bGet = false;
                    }
                    _child.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildTJLText, _leve.ZoneId, _leve.StreetName, Util.GetTJLDegree(_leve.Id));
                    if (bGet == false)
                    {
                        _child.FindChild("NOTOPEN").gameObject.SetActive(true);
                    }
                    else
                    {
                        _child.FindChild("NOTOPEN").gameObject.SetActive(false);

                        List<EventDelegate> onClick = _child.GetComponentInChildren<UIButton>().onClick;
                        onClick.Clear();
                        EventDelegate.Add(onClick, delegate
                        {
                            this.gameObject.SetActive(false);
                            GameUIControler.m_pIns.m_QuestTJLUIControler.InitData(_leve);
                        });
                    }
                }
                else
                {
                    _child.gameObject.SetActive(false);
                }
            }
            else if (_child.name.Equals("Text1"))
            {
                // The mech dialog uses the same HeroFragmentName text as the hero dialog.
                _child.GetComponent<UILabel>().text = GlobalText.HeroFragmentName;
            }
            else if (_child.name.Equals("Text2"))
            {
                // The remaining count is FragmentTotal - dna as read at fill time.
                if (_mechData.FragmentTotal - dna > 0)
                {
                    _child.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildText, _mechData.FragmentTotal - dna);
                }
                else
                {
                    _child.GetComponent<UILabel>().text = GlobalText.DNABuildFullText;
                }
            }
            else if (_child.name.Equals("Build"))
            {
                _child.GetComponentInChildren<UILabel>().text = GlobalText.LijiGouJian;
                // As in the hero dialog, the button must sit on the Build object itself.
                List<EventDelegate> onClick = _child.GetComponent<UIButton>().onClick;
                onClick.Clear();
                EventDelegate.Add(onClick, delegate
                {
                    // BuildByFragment with Fragment_Type.Mech decides whether payment is needed. A
                    // true result skips every charge and grant.
                    if (!FragmentUtils.BuildByFragment(Fragment_Type.Mech, _mechData.Id))
                    {
                        if (Util.CanBuy(_price.GoldSize, _price.GemSize))
                        {
                            GameRunningData.Instance.GemSize -= _price.GemSize;
                            GameRunningData.Instance.GoldSize -= _price.GoldSize;
                        }
                        else
                        {
                            DialogUIControl.Instance.ShowBuyGemsDialog(true, _price.GoldSize, _price.GemSize, null);
                            return;
                        }

                        // Consumes the dna fragments with a negative grant under
                        // Item_Type.CharacterFragment, then grants the mech as
                        // Item_Type.Character.
                        Util.GetItem(Item_Type.CharacterFragment, FragmentUtils.GetFragmentIDByHeroMechID(_mechData.Id), -dna, false);
                        Util.GetItem(Item_Type.Character, _mechData.Id, 1, false);
                        CollectInfoManager.CollectUnlockRole(new string[]{_mechData.Id.ToString()});
                        CollectInfoManager.BuyRoleDNA(new string[]{_mechData.Name, FragmentUtils.GetFragmentIDByHeroMechID(_mechData.Id).ToString(), (_mechData.FragmentTotal - dna).ToString()});
                    }

                    this.gameObject.SetActive(false);
                    // Notifies the mech panel after either path.
                    PanelMechControler.m_pIns.DNABuildSuccess();
                });
            }
            else if (_child.name.Equals("Price"))
            {
                // Shows gold if positive, else gem if positive, else passes an empty name when the
                // build is free.
                if (_price.GoldSize > 0)
                {
                    _child.SetChildActive("Gold").GetComponent<UILabel>().text = _price.GoldSize.ToString();
                }
                else if (_price.GemSize > 0)
                {
                    _child.SetChildActive("Gem").GetComponent<UILabel>().text = _price.GemSize.ToString();
                }
                else
                {
                    _child.SetChildActive(string.Empty);
                }
            }
            else if (_child.name.Equals("CloseButton"))
            {
                // Rebinds close to only hide the dialog; the next fill replaces the icon and
                // handlers.
                List<EventDelegate> onClick = _child.GetComponentInChildren<UIButton>().onClick;
                onClick.Clear();
                EventDelegate.Add(onClick, delegate
                {
                    this.gameObject.SetActive(false);
                });
            }
        }
    }
}
