/*
 * Tests that LoadManager.LoadAndPrepareLevel(slot, day), followed by one Host.Frame, fills
 * LevelSettings with the rules of the requested day and switches to scene 1. Each test first makes
 * a player with NewPlayer from GameTest. The sandbox test also calls LevelSettings.PrepareLevel
 * many times, because its country rules are random. The last test plays a day through to its end,
 * leaves state behind, and checks that the next day starts from empty counters and lists and
 * unlocks the upgrades saved in the player's levels data.
 */
using System.Collections.Generic;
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
        // The scene change requested by LoadAndPrepareLevel only happens at the end of a host
        // frame, so LoadedScene would still read 0 without this frame.
        Host.Frame();

        Assert.Equal(1, Host.LoadedScene);
        Assert.Equal(1, LevelSettings.CurrentLvl);
        // Day 1 starts on the start date, and the day-14 test expects 13 days later, so the date
        // is the start date plus the day minus one.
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
        // 170 seconds on the day-1 clock; DayTests expects this to show as "02:48" after 2 s of
        // play.
        Assert.Equal(170f, LevelSettings.GameSecond);
        // One free error on day 1; DayTests shows that the first wrong choice uses it and costs no
        // money.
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
        // All 99 groups are prepared for the day, but only one of them is current.
        Assert.Equal(99, LevelSettings.PackageGroups.Count);
        Assert.True(LevelSettings.BookInformation.Documents);
        Assert.True(LevelSettings.BookInformation.GroupPart);
        Assert.False(LevelSettings.BookInformation.Phone);
        // The order is checked as well: the first country excludes Drugs, then Weapon.
        Assert.Equal(new[] { "Drugs", "Weapon" }, LevelSettings.CountryData[0].ExceptProducts.Select(p => p.Name));
        Assert.True(LevelSettings.CountryData[1].canRadiactivity);
        Assert.Equal(410f, LevelSettings.GameSecond);
    }

    [Fact]
    public void SandboxDayTakesItsRulesFromTheSandboxChoiceWithoutClockOrFreeErrors()
    {
        NewPlayer(1, "Ann");
        // For every TypeUsing value, the rules picked for this sandbox day must agree in both
        // directions with DifficultySettings.ItUseInThatLvl: a rule in UsingAtSandBox counts as in
        // use, and a rule absent from it does not.
        LoadManager.LoadAndPrepareLevel(1, 1003);
        Host.Frame();

        Assert.True(LevelSettings.UsingAtSandBox.Count >= 5);
        foreach (OtherSettings.TypeUsing rule in System.Enum.GetValues(typeof(OtherSettings.TypeUsing)))
            Assert.Equal(LevelSettings.UsingAtSandBox.Contains(rule), DifficultySettings.ItUseInThatLvl(rule.ToString()));
        // The test name says the sandbox day has no clock and no free errors; these are the values
        // it expects for that.
        Assert.Equal(99999f, LevelSettings.GameSecond);
        Assert.Equal(0, LevelSettings.TicketsToCanError);
        Assert.Empty(LevelSettings.UnlockInstruments);

        // the random rules reach every country and each of their variants
        var countries = new List<CountrySettings.CountryData>();
        // One preparation may not show every random variant, so 40 preparations are pooled before
        // looking for a Country4 with extra delivery days and for more than two distinct variants
        // of each kind of rule.
        for (int i = 0; i < 40; i++)
        {
            LevelSettings.PrepareLevel(1005);
            countries.AddRange(LevelSettings.CountryData);
        }
        Assert.Contains(countries, c => c.Country == PropertyPackage.CountryEnum.Country4 && c.PlusDayToDelivery > 0);
        // The product names of each rule are joined into one string, so that Distinct compares
        // rules by their content rather than by reference.
        Assert.True(countries.Where(c => c.ExceptProducts != null).Select(c => string.Join(",", c.ExceptProducts.Select(p => p.Name))).Distinct().Count() > 2);
        Assert.True(countries.Where(c => c.OnlyPackage != null).Select(c => string.Join(",", c.OnlyPackage)).Distinct().Count() > 2);
        Assert.True(countries.Where(c => c.OnlyTypeDelivery != null).Select(c => string.Join(",", c.OnlyTypeDelivery)).Distinct().Count() > 2);
    }

    [Fact]
    public void DayAfterAnotherUnlocksTheUpgradesBoughtBeforeAndStartsWithEmptyCountersAndLists()
    {
        Scenes.DayScene day = StartDay(1);
        CreateNFillText[] parcels = LevelSettings.AllPackages.ToArray();
        // An extra parcel is made from the helper's Box prefab; the short run that follows lets
        // its labels be filled.
        CreateNFillText waiting = Object.Instantiate(day.Helper.Box).GetComponent<CreateNFillText>();
        Scenes.Run(0.02f);
        waiting.Data.Part.Active = true;
        // The parcel is put in a two-parcel group, and only this parcel of the group is thrown, so
        // the group stays waiting and the queue is not empty when the day stops.
        waiting.Data.Part.Group = new PackageGroup.Group(3) { allPackagesData = new[] { waiting, parcels[0] } };
        // Sends parcels[1] into the warehouse trigger, so the in-work list is not empty before the
        // next day.
        day.Warehouse.SendMessage("OnTriggerEnter", parcels[1].GetComponent<Collider>());
        Scenes.Throw(waiting, day.AcceptTube);
        Scenes.Throw(parcels[1], day.AcceptTube);
        Scenes.Throw(parcels[2], day.RejectTube);
        // With the clock started and set to 0, the 3 s run ends the day, which gives GameStop.
        LevelSettings.GameStart = true;
        LevelSettings.GameSecond = 0;
        Scenes.Run(3f);
        Assert.True(LevelSettings.GameStop);
        Assert.NotEmpty(LevelSettings.Queue);
        // Saved days 0 and 1 stand for days 1 and 2 before day 3. The expected unlocks equal the
        // updates of the later entry, with ThrowPower once although both entries hold it.
        GameSettings.Player.levelsData.Add(new SaveLoad.LevelsData { Lvl = 0, Cash = 500, updates = { ToogleEnd.Type.ThrowPower } });
        GameSettings.Player.levelsData.Add(new SaveLoad.LevelsData { Lvl = 1, Cash = 500, updates = { ToogleEnd.Type.ThrowPower, ToogleEnd.Type.Monitor } });

        LoadManager.LoadAndPrepareLevel(1, 3);
        Host.Frame();

        Assert.Equal(new[] { ToogleEnd.Type.ThrowPower, ToogleEnd.Type.Monitor }, LevelSettings.UnlockInstruments);
        // Compares the three counters as a single tuple: no accepted parcels, no errors, and the
        // free error back at 1.
        Assert.Equal((0, 0, 1), (LevelSettings.CountAcceptPackage, LevelSettings.CountErrorPackage, LevelSettings.TicketsToCanError));
        Assert.False(LevelSettings.GameStart || LevelSettings.GameStop);
        Assert.Empty(LevelSettings.Queue);
        Assert.Empty(LevelSettings.Notifications);
        Assert.Empty(LevelSettings.AllPackages);
        Assert.Empty(LevelSettings.AllPackagesInWork);
    }
}
