/*
 * Loads the level ThisLevel when clicked. An already opened level that is not the last one asks
 * UIScripts to confirm a replay first, and LoadThisLevelAnyway skips that question.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelElement : MonoBehaviour
{
    public int ThisLevel;
    public bool itsOpenLvl;
    public Text Number;
    public Text Date;
    public Text Day;
    public Text Cash;
    public Text CashCount;
    public Image NewLevelImage;
    public Image LastLevelComplite;
    internal bool itsLastLvl = false;

    public void LoadThisLevel()
    {

        // The last level loads directly, even when it is marked as opened.
        if (itsLastLvl)
        {
            LoadManager.LoadAndPrepareLevel(1, ThisLevel);
            return;
        }
        if (!itsOpenLvl)
        {
            LoadManager.LoadAndPrepareLevel(1, ThisLevel);
        }
        else
        {
            var uiscript = GameObject.Find("CanvasObjects").GetComponent<UIScripts>();
            uiscript.QuestionReplayActive(this);
            return;
        }
    }

    public void LoadThisLevelAnyway()
    {
        LoadManager.LoadAndPrepareLevel(1, ThisLevel);
    }
}
