/*
 * Fills the end-of-day screen and computes the day's money. Fill shows the starting cash and date
 * from the previous save, or from difficulty defaults on a fresh game, and offers up to two random
 * upgrades not bought before. It then calls ReCount, which totals package rewards and penalties,
 * subtracts the cost of chosen upgrades and switches the win, lose and final-level visuals.
 * AddLvlDataToSave appends one save entry per finished level, carrying the cumulative upgrade list
 * that the next Fill reads back.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;

public class EndLvl : MonoBehaviour
{
    public int ThisLevel;
    public bool itsOpenLvl;
    public Text Number;
    public Text Date;
    public Text Day;
    public Text Cash;
    /// <summary>
    /// Cash at the start of this level, before the day's earnings.
    /// </summary>
    public int CashInt;
    public Text CashCount;
    /// <summary>
    /// Cash after earnings, the MainToogle amount and chosen upgrades; this value is saved.
    /// </summary>
    public int CashCurrentInt;
    public Text CashPlus;
    public Text CashPlusText;
    public Text CashMinus;
    public Text CashMinusText;
    public Text CashMinusNonChecked;
    public Text CashMinusNonCheckedText;
    /// <summary>
    /// Whether the day ended with non-negative cash, decided before the upgrade prices are taken
    /// off.
    /// </summary>
    internal bool NextLevelAvailable = false;
    public ToogleEnd MainToogle;
    public Transform AvailableToogleList;
    public Button nextButton;
    public HorizontalLayoutGroup horizLG;
    public GameObject cashList;
    public GameObject LastLvl;
    public GameObject PlusN;
    public GameObject MinusEr;
    public GameObject MinusUC;
    public GameObject FXIfWin;
    public GameObject NextLevelIsOpen;
    public GameObject FXIfLose;
    public Text NotificationUnchecked;
    public GameObject Total;

    internal void Fill()
    {
        // Fill relies on levelsData holding at least CurrentLvl - 1 entries whenever it is not
        // empty.
        if(LevelSettings.CurrentLvl > 1000)//секретная проверка
        {
            return;
        }
        SaveLoad.LevelsData oldLevelData = null;
        if (GameSettings.Player.levelsData.Count == 0)
        {
            CashInt = DifficultySettings.GetStartMoney();
            Cash.text = CashInt.ToString() + "$";
            DateTime dt = LevelSettings.GetStartData();
            Date.text = dt.ToString("dd.MM.yyyy");
            Day.text = LanguageScript.GetTextByLanguage(dt.DayOfWeek.ToString());
            Number.text = LanguageScript.GetTextByLanguage("Day") + " 1";
        }
        else
        {
            // Level 3 reads index 1, the entry AddLvlDataToSave appended when level 2 ended.
            oldLevelData = GameSettings.Player.levelsData[LevelSettings.CurrentLvl - 2];
            CashInt = oldLevelData.Cash;
            Cash.text = CashInt.ToString() + "$";
            // The date advances one day per level; level 3 shows the start date plus two days.
            DateTime dt = LevelSettings.GetStartData().AddDays(LevelSettings.CurrentLvl - 1);
            Date.text = dt.ToString("dd.MM.yyyy");
            Day.text = LanguageScript.GetTextByLanguage(dt.DayOfWeek.ToString());
            Number.text = LanguageScript.GetTextByLanguage("Day") + " " + LevelSettings.CurrentLvl.ToString();
        }
        MainToogle.SetMainToogle();
        var gameHelper = GameObject.Find("GameHelper").GetComponent<GameHelper>();
        List<ToogleEnd> myToogle = new List<ToogleEnd>();
        // An upgrade is offered only if it is absent from the previous save entry, which holds
        // every earlier purchase, and allowed at this level.
        foreach (var update in gameHelper.AvailableUpdates)
        {
            if (oldLevelData != null)
            {
                bool itUsedInPast = false;
                foreach (var old in oldLevelData.updates)
                {
                    if (update.UpdateType == old)
                    {
                        itUsedInPast = true;
                    }
                }
                if (itUsedInPast)
                {
                    continue;
                }
            }
            if (CanUseInThatLevel(update.UpdateType))
            {
                myToogle.Add(update);
            }
        }
        // Up to two upgrades are drawn; removing each pick prevents duplicates, and fewer than two
        // candidates yield fewer cells.
        for (int i = 1; i <= 2; i++)
        {
            if (myToogle.Count == 0)
            {
                break;
            }
            var index = UnityEngine.Random.Range(0, myToogle.Count);
            var obj = PoolObject.GetFreeGameObject(myToogle[index].gameObject);
            obj.transform.SetParent(AvailableToogleList);
            myToogle.RemoveAt(index);
        }
        if(NotificationUnchecked != null)
        {
            //e.g.In the warehouse can not contain more than 10 uninspected packages
            NotificationUnchecked.text = LanguageScript.GetTextByLanguage("In a warehouse it is impossible to store more than 10 unprocessed parcels");
            // The translated sentence must contain the digits "10" for the configured limit to
            // appear in it.
            NotificationUnchecked.text = NotificationUnchecked.text.Replace("10", DifficultySettings.GetCountUncheckedWithoutPenalty().ToString());
        }
        ReCount();
    }

    /// <summary>
    /// Monitor needs the "Documents" feature and AutoPhone the "Phone" feature at this level;
    /// ConveyorSpeed starts at level 5 and ThrowPower at level 3; any other type is always allowed.
    /// </summary>
    private bool CanUseInThatLevel(ToogleEnd.Type updateType)
    {
        bool itCanUse = true;
        if(updateType == ToogleEnd.Type.Monitor)
        {
            if (!DifficultySettings.ItUseInThatLvl("Documents"))
            {
                itCanUse = false;
            }
        }
        else if (updateType == ToogleEnd.Type.AutoPhone)
        {
            if (!DifficultySettings.ItUseInThatLvl("Phone"))
            {
                itCanUse = false;
            }
        }
        else if (updateType == ToogleEnd.Type.ConveyorSpeed)
        {
            if (LevelSettings.CurrentLvl <5)
            {
                itCanUse = false;
            }
        }
        else if (updateType == ToogleEnd.Type.ThrowPower)
        {
            if (LevelSettings.CurrentLvl < 3)
            {
                itCanUse = false;
            }
        }
        return itCanUse;
    }

    /// <summary>
    /// Recomputes the day's totals whenever inputs change. Earnings are accepted packages times the
    /// accept price, minus errors and penalised unchecked packages times their prices. For example,
    /// 8 accepted at 10, 1 error at 20 and 2 unchecked at 5 give 80 - 20 - 10 = 50.
    /// </summary>
    internal void ReCount()
    {
        var UncheckedInt = GetUncheckedParcel();
        if (LevelSettings.CountAcceptPackage > 0)
        {
            PlusN.SetActive(true);
        }
        else
        {
            PlusN.SetActive(false);
        }
        if (LevelSettings.CountErrorPackage > 0)
        {
            MinusEr.SetActive(true);
        }
        else
        {
            MinusEr.SetActive(false);
        }
        if (UncheckedInt > 0)
        {
            MinusUC.SetActive(true);
        }
        else
        {
            MinusUC.SetActive(false);
        }

        int earnings = LevelSettings.CountAcceptPackage * DifficultySettings.GetPriceForAcceptPackage();
        earnings = earnings - LevelSettings.CountErrorPackage * DifficultySettings.GetPriceForErrorPackage();
        earnings = earnings - UncheckedInt * DifficultySettings.GetPriceForUncheckedPackage();

        Achiement.CheckForMoneyEndLvl(earnings);
        // The amount returned by MainToogle.ReCount for the projected total is subtracted before
        // the day's win or loss is decided.
        CashCurrentInt = CashInt - MainToogle.ReCount(CashInt + earnings) + earnings;
        if (CashCurrentInt < 0)
        {
            NextLevelAvailable = false;
        }
        else
        {
            NextLevelAvailable = true;
        }
        // The prices of chosen upgrades are taken off after NextLevelAvailable is set, so buying
        // upgrades cannot turn a win into a loss here.
        foreach (var answer in LevelSettings.EndLvlAnswers)
        {
            CashCurrentInt = CashCurrentInt - answer.Price;
        }
        CashCount.text = CashCurrentInt.ToString() + "$";
        
        int pp = LevelSettings.CountAcceptPackage * DifficultySettings.GetPriceForAcceptPackage();
        int pe = LevelSettings.CountErrorPackage * DifficultySettings.GetPriceForErrorPackage();
        int puc = UncheckedInt * DifficultySettings.GetPriceForUncheckedPackage();
        CashPlus.text = "+" + pp.ToString() + "$";
        CashPlusText.text = LevelSettings.CountAcceptPackage.ToString() + " - " + LanguageScript.GetTextByLanguage("package without error") + ": ";
        CashMinus.text = "-" + pe.ToString() + "$";
        CashMinusText.text = LevelSettings.CountErrorPackage.ToString() + " - " + LanguageScript.GetTextByLanguage("package with error") + ": ";
        CashMinusNonChecked.text = "-" + puc.ToString() + "$";
        CashMinusNonCheckedText.text = UncheckedInt.ToString() + " - " + LanguageScript.GetTextByLanguage("count of unchecked packages") + ": ";

        // GetComponentsInChildren includes this object's own RectTransform, so the whole panel is
        // rebuilt.
        var allRect = GetComponentsInChildren<RectTransform>();
        foreach (RectTransform rect in allRect)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
        }
        // IfEnfGame sets the default visibility first; the block below may override the next
        // button while the screen is shown.
        IfEnfGame();

        if (gameObject.activeSelf)//показываем только когда отдых
        {
            if (NextLevelAvailable)
            {
                FXIfWin.SetActive(true);
                NextLevelIsOpen.SetActive(true);
                FXIfLose.SetActive(false);
                // On the final level a win hides the next button and grants the last-level
                // achievement instead.
                if (DifficultySettings.GetCountLvl() == LevelSettings.CurrentLvl)
                {
                    nextButton.gameObject.SetActive(false);
                    Achiement.LastLvl();
                }
                else
                {
                    if (LevelSettings.CurrentLvl == 1)
                    {
                        Achiement.FirstLvl();
                    }
                    nextButton.gameObject.SetActive(true);
                }
            }
            else
            {
                Total.SetActive(false);
                FXIfWin.SetActive(false);
                NextLevelIsOpen.SetActive(false);
                FXIfLose.SetActive(true);
                nextButton.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Counts live packages beyond the free allowance; 13 packages with an allowance of 10 give 3,
    /// while 7 packages give 0.
    /// </summary>
    private int GetUncheckedParcel()
    {
        int count = 0;
        foreach (CreateNFillText package in LevelSettings.AllPackagesInWork)
        {
            if (package != null)
            {
                count++;
            }
        }
        int countUncheckedWithoutPenalty = DifficultySettings.GetCountUncheckedWithoutPenalty();
        count = count - countUncheckedWithoutPenalty;
        if (count < 0)
        {
            count = 0;
        }
        return count;
    }

    /// <summary>
    /// Resets the normal layout, then on the final level hides the next button; when that level is
    /// also won, the cash breakdown is replaced by the LastLvl panel.
    /// </summary>
    private void IfEnfGame()
    {
        nextButton.gameObject.SetActive(true);
        cashList.SetActive(true);
        horizLG.gameObject.SetActive(true);
        LastLvl.SetActive(false);
        if (LevelSettings.CurrentLvl == DifficultySettings.GetCountLvl())
        {
            nextButton.gameObject.SetActive(false);
            if (NextLevelAvailable)
            {
                cashList.SetActive(false);
                horizLG.gameObject.SetActive(false);
                LastLvl.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Appends this level's result: the final cash and the upgrades bought so far.
    /// </summary>
    internal void AddLvlDataToSave()
    {
        SaveLoad.LevelsData levelData = new SaveLoad.LevelsData();
        levelData.Cash = CashCurrentInt;
        // The entry for level 1 is stored with Lvl 0, matching the index Fill reads at level 2.
        levelData.Lvl = LevelSettings.CurrentLvl - 1;
        List<ToogleEnd.Type> updates = new List<ToogleEnd.Type>();
        // Copying the previous entry's upgrades makes the list cumulative, so Fill's check against
        // one entry covers every earlier purchase.
        if (GameSettings.Player.levelsData.Count > 0)
        {
            foreach (ToogleEnd.Type t in GameSettings.Player.levelsData[GameSettings.Player.levelsData.Count - 1].updates)
            {
                updates.Add(t);
            }
        }
        foreach (ToogleEnd t in LevelSettings.EndLvlAnswers)
        {
            updates.Add(t.UpdateType);
        }

        levelData.updates = updates;
        GameSettings.Player.levelsData.Add(levelData);
    }
}
