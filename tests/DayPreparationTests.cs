using System.Linq;
using UnityEngine;
using Xunit;

public class DayPreparationTests : GameTest
{
    [Fact]
    public void FirstDayGetsTheBasicRulesAndLoadsTheDayScene()
    {
        NewPlayer(1, "Ann");
        LoadManager.LoadAndPrepareLevel(1, 1);
        Host.Frame();

        Assert.Equal(1, Host.LoadedScene);
        Assert.Equal(1, LevelSettings.CurrentLvl);
        Assert.Equal(LevelSettings.GetStartData(), LevelSettings.CurrentDate);
        Assert.Empty(LevelSettings.UsingAtSandBox);
        Assert.Equal(8, LevelSettings.Products.Count);
        Assert.Equal(4, LevelSettings.CountryData.Count);
        Assert.All(LevelSettings.CountryData, country => Assert.NotEmpty(country.Addresses));
        Assert.Empty(LevelSettings.MinMaxWeightData);
        Assert.Empty(LevelSettings.PackageGroups);
        Assert.NotEmpty(LevelSettings.PhoneTexts);
        Assert.False(LevelSettings.BookInformation.Documents);
        Assert.Equal(9, LevelSettings.KeyImages.Count);
        Assert.Equal(170f, LevelSettings.GameSecond);
        Assert.Equal(1, LevelSettings.TicketsToCanError);
    }

    [Fact]
    public void DayFourteenHasGroupsDocumentsWeightsAndCountryRules()
    {
        NewPlayer(1, "Ann");
        LoadManager.LoadAndPrepareLevel(1, 14);
        Host.Frame();

        Assert.Equal(LevelSettings.GetStartData().AddDays(13), LevelSettings.CurrentDate);
        Assert.Equal(new[] { PackageInformation.TypeOfPackage.Box, PackageInformation.TypeOfPackage.Mail },
            LevelSettings.MinMaxWeightData.Select(w => w.Package));
        Assert.Single(LevelSettings.CurrentPackageGroups);
        Assert.Equal(99, LevelSettings.PackageGroups.Count);
        Assert.True(LevelSettings.BookInformation.Documents);
        Assert.True(LevelSettings.BookInformation.GroupPart);
        Assert.False(LevelSettings.BookInformation.Phone);
        Assert.Equal(new[] { "Drugs", "Weapon" }, LevelSettings.CountryData[0].ExceptProducts.Select(p => p.Name));
        Assert.True(LevelSettings.CountryData[1].canRadiactivity);
        Assert.Equal(410f, LevelSettings.GameSecond);
    }

    [Fact]
    public void SandboxDayTakesItsRulesFromTheSandboxChoiceWithoutClockOrFreeErrors()
    {
        NewPlayer(1, "Ann");
        LoadManager.LoadAndPrepareLevel(1, 1003);
        Host.Frame();

        Assert.True(LevelSettings.UsingAtSandBox.Count >= 5);
        foreach (OtherSettings.TypeUsing rule in System.Enum.GetValues(typeof(OtherSettings.TypeUsing)))
            Assert.Equal(LevelSettings.UsingAtSandBox.Contains(rule), DifficultySettings.ItUseInThatLvl(rule.ToString()));
        Assert.Equal(99999f, LevelSettings.GameSecond);
        Assert.Equal(0, LevelSettings.TicketsToCanError);
        Assert.Empty(LevelSettings.UnlockInstruments);
    }
}
