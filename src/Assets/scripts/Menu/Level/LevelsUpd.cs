/*
 * Rebuilds the level list from pooled copies of Element. It makes one row per saved result in
 * GameSettings.Player.levelsData, capped at the difficulty's level count, plus a row for the next
 * unplayed level while the cap is not reached. Old rows are handed back to PoolObject before new
 * ones are made.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelsUpd : MonoBehaviour
{
    public GameObject Element;
    public Transform ElementsParent;

    public LevelsUpd()
    {
    }

    public void Start()
    {

    }
    public void UpdateLevels()
    {
        ClearLevels();
        CreateLevels();
    }

    private void CreateLevels()
    {
        // i is the 1-based position of the row being built, and after each row it points at the
        // next one.
        int i = 1;
        GameObject go;
        LevelElement le;
        DateTime date;
        int count = DifficultySettings.GetCountLvl();
        foreach (var data in GameSettings.Player.levelsData)
        {
            go = PoolObject.GetFreeGameObject(Element);
            le = go.GetComponent<LevelElement>();
            le.ThisLevel = i;
            le.NewLevelImage.gameObject.SetActive(false);
            le.Cash.text = LanguageScript.GetTextByLanguage("Cash");
            le.CashCount.text = data.Cash.ToString() + "$";

            // The row date is the start date moved on by the saved level's number, and the shown
            // number is that value plus one.
            date = LevelSettings.GetStartData().AddDays(data.Lvl);

            le.Date.text = date.ToString();
            le.Day.text = LanguageScript.GetTextByLanguage(date.DayOfWeek.ToString());
            le.Number.text = (data.Lvl + 1).ToString();
            le.itsOpenLvl = true;
            le.transform.SetParent(ElementsParent);
            i++;
            // Once the cap is passed, the row just built is marked as the completed last level and
            // the loop stops, so no new-level row follows. For example, count 3 with three results
            // ends with i = 4.
            if (i > count)
            {
                le.itsOpenLvl = false;
                le.itsLastLvl = true;
                le.LastLevelComplite.gameObject.SetActive(true);
                break;
            }
        }
        // With fewer results than the cap, such as two results and count 3, i is 3 and a new-level
        // row numbered 3 and dated two days after the start is added. With no results it is row 1
        // at the start date.
        if (i <= count)
        {
            go = PoolObject.GetFreeGameObject(Element);
            le = go.GetComponent<LevelElement>();
            le.ThisLevel = i;
            le.NewLevelImage.gameObject.SetActive(true);
            le.Cash.text = string.Empty;
            le.CashCount.text = string.Empty;
            date = LevelSettings.GetStartData().AddDays(i-1);
            le.Date.text = date.ToString();
            le.Day.text = LanguageScript.GetTextByLanguage(date.DayOfWeek.ToString());
            le.Number.text = i.ToString();
            le.transform.SetParent(ElementsParent);
        }
    }

    private void ClearLevels()
    {
        // Children are collected first so the index loop is complete before any of them is given
        // back to the pool.
        List<RectTransform> rects = new List<RectTransform>();
        for (int i = 0, cnt = ElementsParent.childCount; i < cnt; i++)
        {
            rects.Add(ElementsParent.GetChild(i).GetComponent<RectTransform>());
        }
        foreach (RectTransform rect in rects)
        {
            PoolObject.Delete(rect.gameObject, 0);
        }
    }
}
