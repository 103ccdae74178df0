/*
 * Drives one priced toggle on the end-of-level screen. When the toggle is switched on and EndLvl
 * cash covers its price, it is added to LevelSettings.EndLvlAnswers, and EndLvl is then asked to
 * recount. ReCount lets EndLvl force the toggle on or off against a running cash figure and
 * collect its price.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToogleEnd : MonoBehaviour
{
    public enum Type
    {
        Null,
        Monitor,
        ThrowPower,
        ConveyorSpeed,
        AutoPhone
    }

    public Type UpdateType;
    public int Price;
    public Text PriceText;

    private EndLvl endlvl;
    private Toggle tgl;

    private void Start()
    {
        tgl = GetComponentInChildren<Toggle>();
        // Found by object name at start, and AddToResult repeats the lookup if this is still null.
        endlvl = GameObject.Find("EndLvl").GetComponentInChildren<EndLvl>();
        // A Null-type toggle only shows its price as a deduction, so Price 40 gives "-40$". The
        // other types localise every child Text by its object name and show the price as a cost.
        if (UpdateType == Type.Null)
        {
            PriceText.text = "-" + Price + "$";
        }
        else
        {
            Text[] texts = GetComponentsInChildren<Text>();
            foreach (Text text in texts)
            {
                text.text = LanguageScript.GetTextByLanguage(text.name);
            }
            PriceText.text = LanguageScript.GetTextByLanguage("Cost") + ": " + Price + "$";
        }
    }

    public void AddToResult()
    {
        if (endlvl == null)
        {
            endlvl = GameObject.Find("EndLevel").GetComponentInChildren<EndLvl>();
        }
        if (tgl.isOn)
        {
            // A choice that would take cash below zero is refused by switching the toggle back
            // off, and the early return skips ReCount.
            if (endlvl.CashCurrentInt - Price < 0)
            {
                tgl.isOn = false;
                return;
            }
            else
            {
                LevelSettings.EndLvlAnswers.Add(this);
                PriceText.text = "-" + Price + "$";
            }
        }
        else
        {
            if (UpdateType == Type.Null)
            {
                PriceText.text = "-" + Price + "$";
            }
            else
            {

                PriceText.text = LanguageScript.GetTextByLanguage("Cost") + ": " + Price + "$";
            }
            LevelSettings.EndLvlAnswers.Remove(this);
        }
        endlvl.ReCount();
    }

    internal void SetMainToogle()
    {
        Price = DifficultySettings.GetPriceLvl();
        PriceText.text = "-" + Price + "$";
    }

    internal int ReCount(int currentCash)
    {
        if (tgl == null)
        {
            tgl = GetComponentInChildren<Toggle>();
        }
        // With currentCash 100 and Price 30 the toggle is switched on and 30 is returned. With
        // Price 120 it is switched off but 120 is still returned. Rebuild refreshes the toggle
        // graphic at once.
        if (currentCash - Price < 0)
        {
            tgl.isOn = false;
            tgl.Rebuild(CanvasUpdate.LatePreRender);
        }
        else
        {
            tgl.isOn = true;
            tgl.Rebuild(CanvasUpdate.LatePreRender);
        }
        return Price;
    }
}
