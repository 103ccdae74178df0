/*
 * Translates UI text by looking up keys in a cached list loaded from Data/Translate.xml for the
 * player's language. GetTextByLanguage and SetTextByLanguage fill the static Translated list
 * lazily on first use. SetTextByLanguage then rewrites every Text component whose GameObject name
 * has an entry. itNonTranslate screens out placeholder, numeric and data-carrying names so they
 * are neither rewritten nor reported as missing. Changing language clears the cache and reapplies,
 * and the display labels must match exactly between GetAllLanguage, SetTextByLanguageOptions and
 * GetNameLanguageByEnum.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Xml;
using System.Linq;
using System;
using System.Linq.Expressions;

public class LanguageScript : MonoBehaviour {
    /// <summary>
    /// Shared cache of key/value pairs for the current language; null or empty means it has not
    /// been loaded yet.
    /// </summary>
    public static List<Translate> Translated;


    /// <summary>
    /// Returns the translation of a key, matched case-insensitively, or the key itself when it is
    /// exempt or has no entry; a missing entry is also reported through ErrorToClient.
    /// </summary>
    internal static string GetTextByLanguage(string var)
    {
        if (itNonTranslate(var))
        {
            return var;
        }
        var LanguageString = var;
        // If the file failed to load, the list stays empty and the next call tries loading again.
        if (Translated == null || Translated.Count() == 0)
        {
            Translated = GetAllTextByLanguage();
        }
        // Only the first entry with a given name is used when the file repeats a key.
        var trans = Translated.Where(cust => cust.Name.ToUpper() == var.ToUpper());

        if (trans.Count() > 0)
        {
            LanguageString = trans.FirstOrDefault().Value;
        }
        else 
        {
            ErrorToClient.WriteJustText("Нет перевода на [" + var + "]");
        }
        return LanguageString;
    }

    /// <summary>
    /// Decides by name patterns alone whether a string should be left untranslated. It skips
    /// default Unity object names such as "Text (5)" through the "Text (" check, names of labels
    /// and message texts, some UI fields holding level data, and anything that parses as an Int32.
    /// For example, "42" is skipped, "0.15" is skipped because it contains "0.1", and "Start" is
    /// looked up. All checks are case-sensitive.
    /// </summary>
    private static bool itNonTranslate(string var)
    {
        bool itNonTranslate = false;
        if(var == "Text")
        {
            return true;
        }
        if (var.Contains("Text ("))
        {
            return true;
        }
        if (var.Contains("Text("))
        {
            return true;
        }
        if (var == "Caption(Clone)")
        {
            return true;
        }
        if (var == "Text (1)")
        {
            return true;
        }
        if (var == "Text (2)")
        {
            return true;
        }
        if (var == "Text (3)")
        {
            return true;
        }
        if (var == "Text (4)")
        {
            return true;
        }
        if (var.Contains("ErrorLog"))
        {
            return true;
        }
        if (var.Contains("ErrorLogText"))
        {
            return true;
        }
        if (var.Contains("Label"))
        {
            return true;
        }
        // Names containing "UI" are exempt only if they also match one of the data-field patterns
        // below, so other names with "UI" in them still get translated.
        if (var.Contains("UI"))
        {
            if (var == "LevelNumberUI")
            {
                return true;
            }
            if (var == "LevelDayUI")
            {
                return true;
            }
            if (var == "LevelDateUI")
            {
                return true;
            }
            if (var.Contains("NumberUI"))
            {
                return true;
            }
            if (var.Contains("CountrySenderUI"))
            {
                return true;
            }
            if (var.Contains("CountryUI"))
            {
                return true;
            }
            if (var.Contains("DateUI"))
            {
                return true;
            }
            if (var.Contains("AddressUI"))
            {
                return true;
            }
            if (var.Contains("BarcodeUI"))
            {
                return true;
            }
            if (var.Contains("PartUI"))
            {
                return true;
            }
        }
        if (var.Contains("Item Label"))
        {
            return true;
        }
        if(var == "Label")
        {
            return true;
        }
        if (var.Contains("ButtonTrigger"))
        {
            return true;
        }
        if (var.Contains("LevelCashCount"))
        {
            return true;
        }
        if (var == "...")
        {
            return true;
        }
        if (var.Contains("EvenNumberSheet"))
        {
            return true;
        }
        if (var.Contains("TextLine"))
        {
            return true;
        }
        if (var.Contains("TextHeader"))
        {
            return true;
        }
        if (var.Contains("OddNumberSheet"))
        {
            return true;
        }
        if (var == "Caption")
        {
            return true;
        }
        if (var.Contains("TextWithSprite"))
        {
            return true;
        }
        if (var.Contains("MessageText"))
        {
            return true;
        }
        if (var.Contains("0.1"))
        {
            return true;
        }
        if (var.Contains("0.05"))
        {
            return true;
        }
        if (var.Contains("0.9"))
        {
            return true;
        }
        // Covers whole integers such as "7" or "-3", so numbers pass through ReplaceParameters
        // unchanged.
        if (Int32.TryParse(var, out _))
        {
            return true;
        }




        return itNonTranslate;
    }

    /// <summary>
    /// Loads the cache if needed, then applies it to every Text component that FindObjectsOfTypeAll
    /// returns.
    /// </summary>
    public static void SetTextByLanguage()
    {
        if (Translated == null || Translated.Count() == 0)
        {
            Translated = GetAllTextByLanguage();
        }
        var texts = GetAllTextsInLevel();
        SetTextByLanguage(Translated, texts);
    }

    /// <summary>
    /// Keys are GameObject names, not the displayed text; a Text whose name has no entry keeps its
    /// current text and is reported.
    /// </summary>
    static void SetTextByLanguage(List<Translate> translated, List<UnityEngine.UI.Text> allTexts)
    {
        foreach (var trans in allTexts)
        {
            if (itNonTranslate(trans.name))
            {
                continue;
            }
            var cur = translated.Where(cust => cust.Name.ToUpper() == trans.name.ToUpper());
            if (cur.Count() > 0)
            {
                trans.text = cur.FirstOrDefault().Value;
            }
            else
            {
                ErrorToClient.WriteJustText("Нет перевода на [" + trans.name + "]");
            }
        }
    }





    private static List<Text> GetAllTextsInLevel()
    {
        List<Text> texts = new List<Text>();
        // FindObjectsOfTypeAll also returns inactive objects and loaded assets, so hidden panels
        // and prefabs are translated too.
        UnityEngine.Object[] objs = Resources.FindObjectsOfTypeAll(typeof(Component));
        foreach (Component tex in objs)
        {
            // Exact type comparison means subclasses of Text are left out.
            if (tex.GetType() == typeof(Text))
            {
                texts.Add((Text)tex);
            }
        }
        return texts;
    }

    /// <summary>
    /// Formats as two-digit day and month and a four-digit year, separated by dots.
    /// </summary>
    internal static string TextFormatData(DateTime data)
    {
        return data.ToString("dd.MM.yyyy");
    }

    /// <summary>
    /// Builds the translation list for the current language, or for "eng" when no player exists
    /// yet. Each element under the root must carry a Name attribute. The child element whose name
    /// equals the language enum's name supplies the value. If several children match, the last one
    /// wins; if none match, Value stays null. A load failure is reported and yields an empty list.
    /// </summary>
    public static List<Translate> GetAllTextByLanguage()
    {
        List<Translate> List = new List<Translate>();
        XmlDocument xDoc = new XmlDocument();
        // With no resolver, the document cannot pull in external entities or DTDs while loading.
        xDoc.XmlResolver = null;
        try
        {
            xDoc.Load("Data/Translate.xml");
        }
        catch{
            ErrorToClient.Write("Не найден файл перевода Data/Translate.xml");
            return List;
        }
        XmlElement xRoot = xDoc.DocumentElement;
        // обход всех узлов в корневом элементе
        foreach (XmlElement xnode in xRoot)
        {
            Translate translate = new Translate();
            
            translate.Name = xnode.Attributes.GetNamedItem("Name").Value;
            foreach (XmlNode childnode in xnode.ChildNodes)
            {
                if ((GameSettings.Player == null && childnode.Name == "eng") || (GameSettings.Player != null && childnode.Name == GameSettings.Player.language.ToString()))
                {
                    translate.Value = childnode.InnerText;
                }
            }
            List.Add(translate);
        }
        return List;
    }

    /// <summary>
    /// One entry of the translation file: the lookup key and its text in the chosen language.
    /// </summary>
    public class Translate
    {
        public string Name;
        public string Value;
    }

    /// <summary>
    /// Returns the twelve language labels for the settings dropdown; each label string has to match
    /// its branch in SetTextByLanguageOptions.
    /// </summary>
    internal static List<Dropdown.OptionData> GetAllLanguage()
    {
        List<Dropdown.OptionData> list = new List<Dropdown.OptionData>();
        Dropdown.OptionData option = new Dropdown.OptionData();
        option.text = "Русский";
        list.Add(option);
        option = new Dropdown.OptionData();
        option.text = "English";
        list.Add(option);
        option = new Dropdown.OptionData();
        option.text = "中国";
        list.Add(option);
        option = new Dropdown.OptionData();
        option.text = "Deutsch";
        list.Add(option);
        option = new Dropdown.OptionData();
        option.text = "Português";
        list.Add(option);
        option = new Dropdown.OptionData();
        option.text = "Le français";
        list.Add(option);
        option = new Dropdown.OptionData();
        option.text = "Polski";
        list.Add(option);
        option = new Dropdown.OptionData();
        option.text = "한국어";
        list.Add(option);
        option = new Dropdown.OptionData();
        option.text = "Türk";
        list.Add(option);
        option = new Dropdown.OptionData();
        option.text = "日本語";
        list.Add(option);
        option = new Dropdown.OptionData();
        option.text = "Svenska";
        list.Add(option);
        option = new Dropdown.OptionData();
        option.text = "Español";
        list.Add(option);
        return list;
    }

    /// <summary>
    /// Maps a dropdown label to the player's language and reapplies all texts. Both Translated and
    /// GameSettings.Player must already exist. An unknown label leaves the language unchanged but
    /// still reloads.
    /// </summary>
    internal static void SetTextByLanguageOptions(string itemText)
    {
        // Emptying the cache makes SetTextByLanguage reload the XML in the newly chosen language.
        Translated.Clear();
        if (itemText == "Русский")
        {
            GameSettings.Player.language = GameSettings.LanguageEnum.rus;
        }
        else if (itemText == "English")
        {
            GameSettings.Player.language = GameSettings.LanguageEnum.eng;
        }
        else if (itemText == "中国")
        {
            GameSettings.Player.language = GameSettings.LanguageEnum.chn;
        }
        else if (itemText == "Deutsch")
        {
            GameSettings.Player.language = GameSettings.LanguageEnum.der;
        }
        else if (itemText == "Português")
        {
            GameSettings.Player.language = GameSettings.LanguageEnum.por;
        }
        else if (itemText == "Le français")
        {
            GameSettings.Player.language = GameSettings.LanguageEnum.fr;
        }
        else if (itemText == "Polski")
        {
            GameSettings.Player.language = GameSettings.LanguageEnum.pl;
        }
        else if (itemText == "한국어")
        {
            GameSettings.Player.language = GameSettings.LanguageEnum.kor;
        }
        else if (itemText == "Türk")
        {
            GameSettings.Player.language = GameSettings.LanguageEnum.turk;
        }
        else if (itemText == "日本語")
        {
            GameSettings.Player.language = GameSettings.LanguageEnum.jap;
        }
        else if (itemText == "Svenska")
        {
            GameSettings.Player.language = GameSettings.LanguageEnum.swe;
        }
        else if (itemText == "Español")
        {
            GameSettings.Player.language = GameSettings.LanguageEnum.esp;
        }
        SetTextByLanguage();
    }

    /// <summary>
    /// Inverse of SetTextByLanguageOptions, used to preselect the dropdown; an unmapped value gives
    /// an empty string.
    /// </summary>
    internal static string GetNameLanguageByEnum(GameSettings.LanguageEnum language)
    {
        if (language == GameSettings.LanguageEnum.rus)
        {
            return "Русский";
        }
        if (language == GameSettings.LanguageEnum.eng)
        {
            return "English";
        }
        if (language == GameSettings.LanguageEnum.chn)
        {
            return "中国";
        }
        if (language == GameSettings.LanguageEnum.der)
        {
            return "Deutsch";
        }
        if (language == GameSettings.LanguageEnum.esp)
        {
            return "Español";
        }
        if (language == GameSettings.LanguageEnum.fr)
        {
            return "Le français";
        }
        if (language == GameSettings.LanguageEnum.jap)
        {
            return "日本語";
        }
        if (language == GameSettings.LanguageEnum.kor)
        {
            return "한국어";
        }
        if (language == GameSettings.LanguageEnum.pl)
        {
            return "Polski";
        }
        if (language == GameSettings.LanguageEnum.por)
        {
            return "Português";
        }
        if (language == GameSettings.LanguageEnum.swe)
        {
            return "Svenska";
        }
        if (language == GameSettings.LanguageEnum.turk)
        {
            return "Türk";
        }
        return string.Empty;
    }

    /// <summary>
    /// Replaces %0%, %1% and so on with the parameters, each one passed through GetTextByLanguage
    /// first. For "Pay %0% to %1%" with {"100", "Bank"}, 100 stays as it is because it is numeric,
    /// and "Bank" is looked up. Replacements run in index order, so a parameter whose text contains
    /// a later placeholder gets replaced too.
    /// </summary>
    internal static string ReplaceParameters(string languageText, string[] parametersText)
    {
        if (parametersText == null)
        {
            return languageText;
        }
        var i = 0;
        foreach (var t in parametersText)
        {
            languageText = languageText.Replace("%" + i + "%", GetTextByLanguage(t));
            i++;
        }
        return languageText;
    }
}
