/*
 * Checks that each language produces the expected menu and game texts, compared directly with the
 * entries in Translate.xml. It also checks that a day using every rule logs no missing translation
 * while preparing its rule book and parcels.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TranslationTests : GameTest
{
    /// <summary>
    /// Index i must match the language dropdown's order, and each code must match a LanguageEnum
    /// name. The last entry, esp, is the language left saved after the loop.
    /// </summary>
    static readonly string[] Languages = { "rus", "eng", "chn", "der", "por", "fr", "pl", "kor", "turk", "jap", "swe", "esp" };

    /// <summary>
    /// Finds the single Text element whose Name attribute equals the key and returns its child for
    /// the given language code. Single throws if the key is missing or listed twice.
    /// </summary>
    static string Entry(string key, string language) =>
        XDocument.Load("Data/Translate.xml").Root.Elements("Text")
            .Single(t => (string)t.Attribute("Name") == key).Element(language).Value;

    [Fact]
    public void OptionsWindowSwitchesTheMenuAndTheGameTextsToEachLanguage()
    {
        NewPlayer(1, "Ann");
        Text play = Menu.MainWindow.GetComponentsInChildren<Text>(true).Single(t => t.name == "Play");

        for (int i = 0; i < Languages.Length; i++)
        {
            Menu.OptionsMenu();
            Menu.LanguageChange.value = i;
            // A frame is run after accepting so the Play label can pick up the new language before
            // it is compared.
            Menu.AcceptOptionsChange();
            Host.Frame();

            Assert.Equal(Languages[i], GameSettings.Player.language.ToString());
            Assert.Equal(Entry("Play", Languages[i]), play.text);
            Assert.Equal(Entry("Cash", Languages[i]), LanguageScript.GetTextByLanguage("Cash"));
            Assert.True(Menu.MainWindow.activeSelf);
            Assert.False(Menu.OptionsWindow.activeSelf);
        }
        Assert.Equal(GameSettings.LanguageEnum.esp, SaveLoad.LoadPlayersArray()[0].language);
    }

    [Fact]
    public void DayWithEveryRuleHasATranslationForEachTextOfItsPreparationRuleBookAndParcels()
    {
        var missing = new List<string>();
        // Every log line with the Russian missing-translation prefix is collected during the day
        // and asserted empty at the end.
        Application.LogCallback log = (message, stack, type) => { if (message.StartsWith("Нет перевода")) missing.Add(message); };
        Application.logMessageReceived += log;
        try
        {
            NewPlayer(1, "Ann");
            Menu.OptionsMenu();
            Menu.LanguageChange.value = 0;
            Menu.AcceptOptionsChange();
            // Day 30 is expected to use every TypeUsing rule, which lets one run reach all of the
            // rule book and parcel texts.
            Scenes.DayScene day = StartDay(30);
            Scenes.Run(10f);

            foreach (OtherSettings.TypeUsing rule in System.Enum.GetValues(typeof(OtherSettings.TypeUsing)))
                Assert.True(DifficultySettings.ItUseInThatLvl(rule.ToString()), rule.ToString());
            Book.Information book = LevelSettings.BookInformation;
            Assert.True(book.WeightStickers && book.GroupPart && book.Documents && book.Phone);
            Assert.NotEmpty(book.MinMaxWeightData);
            Assert.NotEmpty(book.PlusDateDataCountry);
            Assert.NotEmpty(book.OnlyPackageDataCountry);
            Assert.NotEmpty(book.OnlyTypeDeliveryDataCountry);
            Assert.NotEmpty(book.CanRadiactivityDataCountry);
            Assert.NotEmpty(book.ExceptProductsDataCountry);
            Assert.True(day.Book.Sheets.Count > 4);
            Assert.NotEmpty(LevelSettings.AllPackages);
            // The book must contain the country-delay sentence with %0% replaced by the Russian
            // name of Country1 and %1% by 3.
            Assert.Contains(day.Book.GetComponentsInChildren<Text>(true),
                t => t.text == Entry("Country %0% needs %1% additional days. ", "rus").Replace("%0%", Entry("Country1", "rus")).Replace("%1%", "3"));
        }
        finally
        {
            // The handler is removed in finally so it can't collect messages from later tests,
            // even if an assert above fails.
            Application.logMessageReceived -= log;
        }
        Assert.Empty(missing);
    }
}
