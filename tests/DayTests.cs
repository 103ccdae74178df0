/*
 * Drives the day scene with the GameTest and Scenes helpers (StartDay, Hold, Played, Run, Throw)
 * and checks the outcome on LevelSettings, on the UI texts and on the recorded Steam achievements.
 * The local helpers make parcels the way the spawner does, strip their planned faults so that each
 * test sets only the one it needs, press and release the throw key, read the notifications once
 * they have had time to appear, and end a day by running its clock out. Results only appear after
 * frames, so each action is followed by Scenes.Run before anything is checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Error = PackageInformation.Error;

/// <summary>A day at the station (scene 1): parcels, the sorting verdict, the clock and the end of the day,
/// training, achievements, instruments by day and music.</summary>
public class DayTests : GameTest
{
    static Scenes.DayScene Day => Scenes.Day;

    /// <summary>
    /// A destroyed parcel stays in AllPackages but compares equal to null, so the Where drops it.
    /// </summary>
    static CreateNFillText[] Parcels() => LevelSettings.AllPackages.Where(p => p != null).ToArray();

    /// <summary>A parcel made as the spawner makes it, in front of the player; its labels are filled on the next frame.</summary>
    static CreateNFillText Make(GameObject prefab = null)
    {
        GameObject go = UnityEngine.Object.Instantiate(prefab ?? Day.Helper.Box);
        go.transform.position = new Vector3(0, 1.6f, 2);
        Scenes.Run(0.02f);
        return go.GetComponent<CreateNFillText>();
    }

    /// <summary>A parcel without its planned errors and group, for the test to give it the one it needs.</summary>
    static CreateNFillText Clean(CreateNFillText parcel)
    {
        PackageInformation.Data d = parcel.Data;
        // Chained assignment: each of these flags becomes false.
        d.Number.Error = d.Date.Error = d.Country.Error = d.Country.ErrorByNonText = d.TypeDelivery.Error = false;
        d.Address.Error = d.Weight.Error = d.Weight.ErrorStickers = d.Radioactivity.Error = false;
        // The ?. assignment is skipped when that part of the data is null, as it can be on days
        // whose rules leave the part out.
        d.Products?.Error = false;
        d.Call?.Error = false;
        d.Part?.Active = false;
        d.Documents?.Number?.Error = false;
        d.Documents?.Country?.Error = false;
        d.Documents?.DateDelivery?.Error = false;
        d.Documents?.TypeDelivery?.Error = false;
        return parcel;
    }

    static CreateNFillText NewParcel() => Clean(Make());

    /// <summary>
    /// The throw key is held for 0.06 s and then released. The pick-up key is released too, because
    /// Hold leaves it down (the training test also releases it after Hold). The last 0.04 s lets
    /// the release frames pass.
    /// </summary>
    static void ThrowKey()
    {
        Host.SetKey(GameSettings.Player.settings.Throw, true);
        Scenes.Run(0.06f);
        Host.SetKey(GameSettings.Player.settings.Throw, false);
        Host.SetKey(GameSettings.Player.settings.PickUp, false);
        Scenes.Run(0.04f);
    }

    /// <summary>The notifications shown (each without its penalty part).</summary>
    static string[] Notifications()
    {
        Scenes.Run(3.1f);
        // Cuts the text at the last " (", so "The parcel had no problems (-150$)" gives "The
        // parcel had no problems". Because it is the last one, an earlier parenthesised reason
        // stays, as in the group notification.
        return Day.UI.NotificationWindow.GetComponentsInChildren<Text>().Select(t => t.text.Substring(0, t.text.LastIndexOf(" ("))).ToArray();
    }

    /// <summary>Lets the clock run out (from 0 s left) so that the day stops and the end-of-day window opens.</summary>
    static EndLvl EndDay()
    {
        // With the clock started and 0 s left, 3 s of frames are enough to stop the day and open
        // the end-of-day window.
        LevelSettings.GameStart = true;
        LevelSettings.GameSecond = 0;
        Scenes.Run(3f);
        return Day.EndLvl;
    }

    static bool Achieved(string name) => Steamworks.SteamUserStats.GetAchievement(name, out bool achieved) && achieved;

    /// <summary>
    /// Builds the expected label texts in a fixed order: the number (left out when it is wrong),
    /// date, country, then sender, address, barcode and part when they are active. The comparison
    /// is ordered, so the parcel's Text children must come in this order.
    /// </summary>
    static void AssertLabels(CreateNFillText p)
    {
        PackageInformation.Data d = p.Data;
        var texts = new List<string>();
        if (!d.Number.Error)
            texts.Add(d.Number.Text);
        texts.Add(d.Date.Text);
        texts.Add(d.Country.Text);
        if (d.CountrySender.Active)
            texts.Add(d.CountrySender.Text);
        if (d.Address.Active)
            texts.Add(d.Address.Text);
        if (d.Barcode?.Active == true)
            texts.Add(d.Barcode.Text);
        if (d.Part?.Active == true)
            texts.Add(d.Part.Text);
        Assert.Equal(texts, p.GetComponentsInChildren<Text>().Select(t => t.text));
        // A type-delivery label that is cleared must show no sprite at all; otherwise it must show
        // the sprite from the data.
        Assert.Equal(d.TypeDelivery.ErrorClearType ? null : d.TypeDelivery.texture, p.ImageTypeDelivery.GetComponentInChildren<SpriteRenderer>()?.sprite);
        if (p.ImageCall != null)
            Assert.Equal(d.Call.Active, p.ImageCall.GetComponentInChildren<SpriteRenderer>() != null);
        if (d.Products?.Active == true)
            Assert.Equal(p.transform, d.Products.ProductObject.transform.parent);
        if (p.WeightSticker != null && d.Weight.Stickers?.Count > 0)
        {
            Assert.All(d.Weight.Stickers, s => Assert.Equal(p.WeightSticker, s.transform.parent.parent));
            // Wrong stickers must be flagged exactly when their kg do not add up to the rounded
            // weight; for example, stickers of 2 and 1 kg on a 3 kg parcel give false.
            Assert.Equal(d.Weight.ErrorStickers, d.Weight.Stickers.Sum(s => s.kg) != d.Weight.RoundWeight);
        }
    }

    // ---- Parcels and labels ----

    [Fact]
    public void SpawnerFillsItsPointsWithLabelledParcelsAndAgainWhenTheyAreGone()
    {
        StartDay(1);
        CreateNFillText[] first = Parcels();

        // Each spawn point holds one parcel, in the order of dotSpawns, under the "Packages"
        // parent.
        Assert.Equal(Day.Spawner.dotSpawns.Select(t => t.position), first.Select(p => p.transform.position));
        Assert.All(first, p => Assert.Equal("Packages", p.transform.parent.name));
        Assert.All(first, AssertLabels);
        // After two parcels are thrown away, no refill comes while one parcel is still left. Only
        // after the third is gone, and 1.2 s have passed, are all the points filled again.
        Scenes.Throw(first[0], Day.AcceptTube);
        Scenes.Throw(first[1], Day.RejectTube);
        Scenes.Run(2f);
        Assert.Single(Parcels());

        Scenes.Throw(first[2], Day.AcceptTube);
        Scenes.Run(1.2f);
        CreateNFillText[] next = Parcels();
        Assert.Equal(Day.Spawner.dotSpawns.Select(t => t.position), next.Select(p => p.transform.position));
        Assert.All(next, AssertLabels);
    }

    [Fact]
    public void LaterDaysLabelsShowAddressBarcodeGroupPartCallSignProductAndWeightStickers()
    {
        StartDay(30);
        // 40 more parcels are made, so that rare labels, stickers and random places are likely to
        // appear at least once.
        CreateNFillText[] parcels = Parcels().Concat(Enumerable.Range(0, 40).Select(_ => Make())).ToArray();

        Assert.All(parcels, AssertLabels);
        Assert.All(parcels, p => Assert.True(p.Data.Address.Active && p.Data.CountrySender.Active && p.Data.Weight.Active));
        Assert.Contains(parcels, p => p.Data.Barcode.Active && p.Data.Call.Active);
        Assert.Contains(parcels, p => p.Data.Part.Active);
        Assert.Contains(parcels, p => p.Data.Products.Active);
        Assert.Contains(parcels, p => p.Data.Weight.Stickers.Count > 0);
        // a label may take any of its places, the last one too
        foreach (Func<CreateNFillText, Transform> places in new Func<CreateNFillText, Transform>[] { p => p.TextsNumber, p => p.TextsDateDelivery,
            p => p.TextsCountry, p => p.TextsAddress, p => p.TextsBarcode, p => p.TextsPart, p => p.ImageTypeDelivery, p => p.ImageCall })
            Assert.Contains(parcels, p => places(p).GetChild(places(p).childCount - 1).gameObject.activeSelf);
        Assert.Contains(parcels, p => p.WeightSticker.GetChild(p.WeightSticker.childCount - 1).childCount > 0);
    }

    [Fact]
    public void PlannedErrorsShowOnTheLabels()
    {
        StartDay(9);
        CreateNFillText[] parcels = Enumerable.Range(0, 30).Select(_ => Make()).ToArray();

        Assert.All(parcels, AssertLabels);
        // The day-9 parcels whose planned faults include a wrong number, date, address or product.
        CreateNFillText[] faulty = parcels.Where(p => p.Data.Number.Error || p.Data.Date.Error || p.Data.Address.Error || p.Data.Products.Error).ToArray();
        Assert.NotEmpty(faulty);
        foreach (CreateNFillText p in faulty)
        {
            PackageInformation.Data d = p.Data;
            // Single also requires exactly one country entry for the parcel's country.
            CountrySettings.CountryData country = LevelSettings.CountryData.Single(c => c.Country == d.Country.Country);
            if (d.Date.Error)
                Assert.True(d.Date.Data < LevelSettings.CurrentDate);
            if (d.Address.Error)
                Assert.DoesNotContain(d.Address.Address, country.Addresses);
            if (d.Products.Error)
                Assert.Contains(d.Products.Product, country.ExceptProducts);
        }
    }

    // ---- Sorting verdict ----

    [Fact]
    public void CleanParcelPickedUpAndThrownIntoTheAcceptTubeIsAccepted()
    {
        StartDay(1);
        CreateNFillText parcel = NewParcel();

        Hold(parcel);
        Assert.Equal(parcel.gameObject, LevelSettings.GameObjectInHand);
        ThrowKey();
        Assert.Null(LevelSettings.GameObjectInHand);
        Scenes.Throw(parcel, Day.AcceptTube);

        Assert.Equal(1, LevelSettings.CountAcceptPackage);
        Assert.Equal(0, LevelSettings.CountErrorPackage);
        Assert.Empty(LevelSettings.Queue);
        // Unity-style equality: the accepted parcel has been destroyed, so it compares equal to
        // null.
        Assert.True(parcel == null);
    }

    [Fact]
    public void WrongChoicesAreErrorsTheFirstFreeOfPenaltyAndTheNotificationSaysWhy()
    {
        StartDay(1);
        CreateNFillText faulty = NewParcel(), clean = NewParcel();
        // On day 1 the wrong accept only uses up the free error (the count stays 0 and the tickets
        // go to 0), while the later wrong reject counts as an error; the notifications mark the
        // first as without penalty and the second as -150$.
        faulty.Data.Number.Error = true;

        Scenes.Throw(faulty, Day.AcceptTube);
        Assert.Equal(0, LevelSettings.CountErrorPackage);
        Assert.Equal(0, LevelSettings.TicketsToCanError);
        Scenes.Throw(clean, Day.RejectTube);

        Assert.Equal(0, LevelSettings.CountAcceptPackage);
        Assert.Equal(1, LevelSettings.CountErrorPackage);
        Scenes.Run(3.1f);
        Assert.Equal(new[] { "Problem with the number of the parcel (without penalty - 0)", "The parcel had no problems (-150$)" },
            Day.UI.NotificationWindow.GetComponentsInChildren<Text>().Select(t => t.text));
    }

    [Fact]
    public void NotificationNamesEachKindOfProblem()
    {
        StartDay(30);
        // Makes a plan that turns on the barcode and attaches shipping documents holding just the
        // one given error.
        Action<PackageInformation.Data> docs(Error error) => d => { d.Barcode.Active = true; d.Documents = new PropertyPackage.PackageShippingDocuments(d, new List<Error> { error }); };
        // One plan per kind of fault, each with the notification text it must produce. A country
        // error alone reads as a type-of-package problem; adding ErrorByNonText turns it into a
        // country problem.
        var kinds = new (Action<PackageInformation.Data> plan, string text)[] {
            (d => d.Address.Error = true, "Problem with the address of the package"),
            (d => d.Call.Active = d.Call.Error = true, "Customer could refuse by phone"),
            (d => d.Country.Error = true, "Problem with the type of package"),
            (d => d.Country.Error = d.Country.ErrorByNonText = true, "Problem with the country"),
            (d => d.Date.Error = true, "Problem with delivery date"),
            (docs(Error.CountryDoc), "The country does not match the accompanying documents"),
            (docs(Error.DateDoc), "The date delivery does not match the accompanying documents"),
            (docs(Error.NumberDoc), "The parcel number does not match the accompanying documents"),
            (docs(Error.TypeDeliveryDoc), "The type of delivery does not match the accompanying documents"),
            (d => d.Number.Error = true, "Problem with the number of the parcel"),
            (d => d.Products.Error = true, "Prohibited contents of the parcel"),
            (d => d.Radioactivity.Active = d.Radioactivity.Error = true, "Sending is radioactive"),
            (d => d.TypeDelivery.Error = true, "Problem with the type of delivery"),
            (d => d.Weight.Error = true, "The problem with weight"),
            (d => d.Weight.ErrorStickers = true, "Stickers do not match weight")
        };
        // Each parcel gets exactly one planned fault and is wrongly accepted.
        foreach (var kind in kinds)
        {
            CreateNFillText parcel = NewParcel();
            kind.plan(parcel.Data);
            Scenes.Throw(parcel, Day.AcceptTube);
        }

        // 15 faulty parcels give 14 counted errors; as in the day-1 test, the first wrong choice
        // uses the free error. The notifications must still list all 15 kinds, in the order they
        // were thrown.
        Assert.Equal(kinds.Length - 1, LevelSettings.CountErrorPackage);
        Assert.Equal(kinds.Select(k => k.text), Notifications());
    }

    [Fact]
    public void WrongWeightStickersAreTheOneProblemToFixNotToReject()
    {
        // On day 18, rejecting a parcel whose only fault is its stickers is wrong: nothing is
        // accepted, the free error is used, and the notification says the stickers should have
        // been replaced.
        StartDay(18);
        CreateNFillText parcel = NewParcel();
        parcel.Data.Weight.ErrorStickers = true;

        Scenes.Throw(parcel, Day.RejectTube);

        Assert.Equal(0, LevelSettings.CountAcceptPackage);
        Assert.Equal(0, LevelSettings.TicketsToCanError);
        Assert.Equal(new[] { "There was only one problem with the parcel that you had to fix - the weight stickers had to be replaced" }, Notifications());
    }

    [Fact]
    public void GroupIsJudgedWhenAllItsParcelsAreInAndOneWrongParcelFailsIt()
    {
        StartDay(14);
        CreateNFillText clean = NewParcel(), faulty = NewParcel();
        faulty.Data.Number.Error = true;
        PackageGroup.Group group = new PackageGroup.Group(3);
        group.allPackagesData = new[] { clean, faulty };
        foreach (CreateNFillText parcel in group.allPackagesData)
        {
            parcel.Data.Part.Active = true;
            parcel.Data.Part.Group = group;
        }

        // A grouped parcel is not judged on its own. It is queued and hidden, and nothing is
        // counted until its last group member arrives.
        Scenes.Throw(clean, Day.AcceptTube);
        Assert.Single(LevelSettings.Queue);
        Assert.False(clean.gameObject.activeSelf);
        Assert.Equal(0, LevelSettings.CountAcceptPackage);
        // The faulty parcel completes the group. One parcel is counted as accepted, the group's
        // failure uses the free error, and the notification names the faulty parcel's problem.
        Scenes.Throw(faulty, Day.RejectTube);

        Assert.Empty(LevelSettings.Queue);
        Assert.Equal(1, LevelSettings.CountAcceptPackage);
        Assert.Equal(0, LevelSettings.TicketsToCanError);
        Assert.Equal(new[] { "The package is included in the group in which there is an erroneous premise (Problem with the number of the parcel)" }, Notifications());
    }

    [Fact]
    public void InstrumentThrownIntoATubeGoesBackToItsPlaceAndOtherThingsAreRemoved()
    {
        StartDay(12);
        Vector3 place = Day.Scanner.transform.position;
        GameObject sticker = UnityEngine.Object.Instantiate(Day.Helper.weightStickers[0].Sticker.gameObject);

        // The scanner is moved into the tube, and both objects are pushed through the tube's
        // trigger by hand. After 0.1 s the scanner is back in place and active, the sticker is
        // destroyed, and nothing is queued.
        Day.Scanner.transform.position = Day.RejectTube.transform.position;
        Day.RejectTube.SendMessage("OnTriggerEnter", Day.Scanner.GetComponent<Collider>());
        Day.RejectTube.SendMessage("OnTriggerEnter", sticker.GetComponent<Collider>());
        Scenes.Run(0.1f);

        Assert.Equal(place, Day.Scanner.transform.position);
        Assert.True(Day.Scanner.gameObject.activeSelf);
        Assert.True(sticker == null);
        Assert.Empty(LevelSettings.Queue);
    }

    [Fact]
    public void ParcelsTakenIntoTheWarehouseAreCountedOnceAndLeaveTheCountWhenProcessed()
    {
        StartDay(1);
        CreateNFillText[] parcels = Enumerable.Range(0, 12).Select(_ => NewParcel()).ToArray();
        // parcels[0] enters twice and the Book once; the in-work list must hold each parcel once,
        // in the order they entered, and leave the Book out.
        foreach (CreateNFillText parcel in parcels.Append(parcels[0]))
            Day.Warehouse.SendMessage("OnTriggerEnter", parcel.GetComponent<Collider>());
        Day.Warehouse.SendMessage("OnTriggerEnter", Day.Book.GetComponent<Collider>());
        Assert.Equal(parcels, LevelSettings.AllPackagesInWork);

        // With one parcel processed, 11 remain in work. The window must show the count text "1"
        // and -50$, the same charge as in the earnings test, where 15 were taken in and 4
        // processed.
        Scenes.Throw(parcels[0], Day.AcceptTube);
        EndLvl end = EndDay();

        Assert.Equal("1 - count of unchecked packages: ", end.CashMinusNonCheckedText.text);
        Assert.Equal("-50$", end.CashMinusNonChecked.text);
    }

    // ---- Clock and end of day ----

    [Fact]
    public void ClockStartsWithTheFirstParcelPickedUpAndItsEndStopsTheDay()
    {
        StartDay(1);
        // The clock does not run before a parcel is picked up; after that, 2 s of play leave 168
        // s, shown as 02:48.
        Scenes.Run(2f);
        Assert.Equal(170f, LevelSettings.GameSecond);

        Hold(Parcels()[1]);
        Scenes.Run(2f);
        Assert.Equal(168f, LevelSettings.GameSecond);
        Assert.Equal("02:48", Day.Clock.TimeText.text);
        // Runs 1 s at a time, with a 0.1 s step, until the day stops, and then one more frame so
        // the window can open.
        while (!LevelSettings.GameStop)
            Scenes.Run(1f, 0.1f);
        Scenes.Run(0.1f);

        Assert.Equal(0f, Time.timeScale);
        Assert.True(Cursor.visible);
        Assert.True(Day.UI.EndLvlWindow.activeSelf);
        // 400$ earned, minus the 400$ shown on the main toggle, leaves 0$.
        Assert.Equal(new[] { "400$", "-400$", "0$" }, new[] { Day.EndLvl.Cash, Day.EndLvl.MainToogle.PriceText, Day.EndLvl.CashCount }.Select(t => t.text));
        Assert.True(Day.EndLvl.nextButton.gameObject.activeSelf);
        Assert.True(Achieved("1_level_complite"));
    }

    [Fact]
    public void EndOfDayCountsEarningsRentAndUpgradesBoughtWithinTheCash()
    {
        // Two correct accepts and two wrong rejects, with 11 parcels left in work: 800 + 70 − 150
        // − 50 − 500 gives 170$.
        Played(5, 800);
        StartDay(5);
        CreateNFillText[] parcels = Enumerable.Range(0, 15).Select(_ => NewParcel()).ToArray();
        foreach (CreateNFillText parcel in parcels)
            Day.Warehouse.SendMessage("OnTriggerEnter", parcel.GetComponent<Collider>());
        Scenes.Throw(parcels[0], Day.AcceptTube);
        Scenes.Throw(parcels[1], Day.AcceptTube);
        Scenes.Throw(parcels[2], Day.RejectTube);
        Scenes.Throw(parcels[3], Day.RejectTube);
        EndLvl end = EndDay();

        Assert.Equal(new[] { "800$", "+70$", "-150$", "-50$", "-500$", "170$" },
            new[] { end.Cash, end.CashPlus, end.CashMinus, end.CashMinusNonChecked, end.MainToogle.PriceText, end.CashCount }.Select(t => t.text));
        ToogleEnd[] updates = end.AvailableToogleList.GetComponentsInChildren<ToogleEnd>().OrderBy(u => u.UpdateType).ToArray();
        Assert.Equal(new[] { ToogleEnd.Type.ThrowPower, ToogleEnd.Type.ConveyorSpeed }, updates.Select(u => u.UpdateType));
        // Both upgrades are ticked, but only ThrowPower is kept, taking the cash from 170$ to 20$.
        // The conveyor upgrade's toggle is switched back off, because the upgrades must fit within
        // the cash.
        foreach (ToogleEnd update in updates)
        {
            update.GetComponentInChildren<Toggle>().isOn = true;
            update.AddToResult();
        }

        Assert.Equal(new[] { updates[0] }, LevelSettings.EndLvlAnswers);
        Assert.False(updates[1].GetComponentInChildren<Toggle>().isOn);
        Assert.Equal("20$", end.CashCount.text);
    }

    [Fact]
    public void SavingStoresTheDayWithItsUpgradesAndOpensTheNextDayWhereTheyWork()
    {
        Played(5, 1000, ToogleEnd.Type.Monitor);
        StartDay(5);
        EndLvl end = EndDay();
        ToogleEnd throwPower = end.AvailableToogleList.GetComponentsInChildren<ToogleEnd>().Single(u => u.UpdateType == ToogleEnd.Type.ThrowPower);
        throwPower.GetComponentInChildren<Toggle>().isOn = true;
        throwPower.AddToResult();

        // Saving stores day 5 as Lvl 4 with 1000 − 500 − 150 = 350$. Its upgrades are the earlier
        // Monitor followed by the new ThrowPower. Day 6 is then loaded with time running again,
        // and the bought upgrade gives a throw speed of 20.
        Day.UI.SaveAndNextLvl(end);
        Scenes.Run(0.5f);

        SaveLoad.LevelsData saved = SaveLoad.LoadPlayersArray()[0].levelsData.Last();
        Assert.Equal((4, 350), (saved.Lvl, saved.Cash));
        Assert.Equal(new[] { ToogleEnd.Type.Monitor, ToogleEnd.Type.ThrowPower }, saved.updates);
        Assert.Equal(6, LevelSettings.CurrentLvl);
        Assert.Equal(1f, Time.timeScale);
        CreateNFillText parcel = Parcels()[1];
        Hold(parcel);
        ThrowKey();
        Assert.Equal(20f, parcel.GetComponent<Rigidbody>().velocity.magnitude, 3);
    }

    [Fact]
    public void RetryRestartsTheDayWithoutSavingIt()
    {
        StartDay(1);
        Scenes.Throw(NewParcel(), Day.AcceptTube);
        EndLvl end = EndDay();

        // Retry reloads the same day. The counters and the clock start again, a new end window
        // object is used, and nothing is added to the saved days.
        Day.UI.Retry();
        Scenes.Run(0.5f);

        Assert.Equal(1, LevelSettings.CurrentLvl);
        Assert.Equal((0, false, 170f), (LevelSettings.CountAcceptPackage, LevelSettings.GameStop, LevelSettings.GameSecond));
        Assert.NotSame(end, Day.EndLvl);
        Assert.False(Day.UI.EndLvlWindow.activeSelf);
        Assert.Empty(GameSettings.Player.levelsData);
    }

    [Fact]
    public void NegativeBalanceOffersNoNextDayAndIsNotSaved()
    {
        StartDay(1);
        // One clean parcel rejected uses the free error, and the second costs 150$, so the balance
        // ends at −150.
        Scenes.Throw(NewParcel(), Day.RejectTube);
        Scenes.Throw(NewParcel(), Day.RejectTube);
        EndLvl end = EndDay();

        Assert.Equal(-150, end.CashCurrentInt);
        Assert.False(end.nextButton.gameObject.activeSelf);
        Assert.False(end.Total.activeSelf);
        Assert.True(end.FXIfLose.activeSelf);
        Assert.False(Achieved("1_level_complite"));

        // Going to the menu loads scene 0 and saves no day, because the balance is negative.
        Day.UI.SaveAndMainMenu(end);
        Host.Frame();
        Assert.Equal(0, Host.LoadedScene);
        Assert.Empty(SaveLoad.LoadPlayersArray()[0].levelsData);
    }

    [Fact]
    public void LastDayEndsTheGame()
    {
        Played(DifficultySettings.GetCountLvl(), 1000);
        StartDay(DifficultySettings.GetCountLvl());
        // Ten correct accepts on the last day give 1050$. The test expects money_500 and not
        // money_650, along with the last-day achievement and the last-day panel in place of the
        // cash list.
        for (int i = 0; i < 10; i++)
            Scenes.Throw(NewParcel(), Day.AcceptTube);
        EndLvl end = EndDay();

        Assert.Equal("1050$", end.CashCount.text);
        Assert.False(end.nextButton.gameObject.activeSelf);
        Assert.False(end.cashList.activeSelf);
        Assert.True(end.LastLvl.activeSelf);
        Assert.True(Achieved("last_level_complite"));
        Assert.True(Achieved("money_500"));
        Assert.False(Achieved("money_650"));
    }

    // ---- Training ----

    [Fact]
    public void TrainingShowsOneHintAtATimeAndMovesOnAfterTheAskedAction()
    {
        StartDay(1);
        Func<bool[]> shown = () => Day.Trainings.Select(t => t.gameObject.activeSelf).ToArray();
        Assert.Equal(new[] { true, false, false }, shown());
        // A click on the conveyor button while the first hint is shown must add no error messages.
        int errors = Errors.Count;
        Hold(Day.ConveyorStart); // a click on a button during the first hint
        Host.SetKey(GameSettings.Player.settings.PickUp, false);
        Scenes.Run(0.1f);
        Assert.Equal(errors, Errors.Count);

        CreateNFillText parcel = Parcels()[1];
        // Picking up and throwing a parcel moves on to the second hint, pressing the conveyor
        // button moves on to the third, and a parcel in a tube closes the training. Day 2 shows no
        // hints.
        Hold(parcel);
        ThrowKey();
        Scenes.Run(1.1f);
        Assert.Equal(new[] { false, true, false }, shown());
        Hold(Day.ConveyorStart);
        Host.SetKey(GameSettings.Player.settings.PickUp, false);
        Scenes.Run(1.1f);
        Assert.Equal(new[] { false, false, true }, shown());
        Scenes.Throw(parcel, Day.AcceptTube);
        Scenes.Run(1.1f);
        Assert.Equal(new[] { false, false, false }, shown());

        LoadManager.LoadAndPrepareLevel(1, 2);
        Scenes.Run(0.5f);
        Assert.Equal(new[] { false, false, false }, shown());
    }

    // ---- Achievements ----

    [Fact]
    public void AchievementsForProcessedAndWrongParcelsAndTenWithinAMinute()
    {
        StartDay(1);
        // Ten correct rejects within a minute of play must give the first four achievements, and
        // none of the larger counts or the throw ones.
        for (int i = 0; i < 10; i++)
        {
            CreateNFillText parcel = NewParcel();
            parcel.Data.Date.Error = true;
            Scenes.Throw(parcel, Day.RejectTube);
        }
        Scenes.Run(1.1f);

        Assert.All(new[] { "1_box", "10_box", "processed_package_with_error_10", "60_sec_10" }, name => Assert.True(Achieved(name), name));
        Assert.All(new[] { "100_box", "60_sec_20", "throw_small" }, name => Assert.False(Achieved(name), name));
    }

    [Fact]
    public void LongThrowAchievement()
    {
        StartDay(1);
        // The player stands 14 units back from the accept tube and 1 unit lower. The throw from
        // there must earn the small throw achievement and not the medium one.
        Day.Move.transform.position = Day.AcceptTube.transform.position + new Vector3(0, -1, -14);
        CreateNFillText parcel = NewParcel();
        parcel.transform.position = Day.Camera.position + new Vector3(0, 0, 2);

        Hold(parcel);
        ThrowKey();
        Scenes.Throw(parcel, Day.AcceptTube);

        Assert.True(Achieved("throw_small"));
        Assert.False(Achieved("throw_medium"));
    }

    // ---- Instruments by day, music ----

    [Fact]
    public void InstrumentsArePresentFromTheirDayAndTheMonitorReplacesThePrinterOnceBought()
    {
        // Names of the instruments that are active, in a fixed order, so each day's expected list
        // is compared in order.
        Func<string[]> present = () => new Component[] { Day.Book, Day.Scale, Day.XRayButton, Day.Dosimeter, Day.Scanner, Day.Printer, Day.Monitor, Day.Phone, Day.StickerMachine }
            .Where(c => c.gameObject.activeSelf).Select(c => c.name).ToArray();
        StartDay(1);
        Assert.Equal(new[] { "Book" }, present());
        StartDay(12);
        Assert.Equal(new[] { "Book", "Scales", "XRayToggle", "Dosimeter", "Scaner", "Printer" }, present());
        // Saved days 0 to 28 all carry the Monitor upgrade, so on day 30 the Monitor is present
        // and the Printer is not.
        GameSettings.Player.levelsData.AddRange(Enumerable.Range(0, 29).Select(lvl => new SaveLoad.LevelsData { Lvl = lvl, updates = { ToogleEnd.Type.Monitor } }));
        StartDay(30);
        Assert.Equal(new[] { "Book", "Scales", "XRayToggle", "Dosimeter", "Scaner", "Monitor", "Phone", "StickerMachine" }, present());
    }

    [Fact]
    public void MusicPlaysAtThePlayersMusicVolume()
    {
        NewPlayer(1, "Ann");
        // A music volume setting of 40 is saved, and the menu is expected to play Music1 at 0.08
        // on its audio source.
        GameSettings.Player.settings.musicVolume = 40;
        SaveLoad.SavePlayerData();
        Menu.PlayerMenu();
        Menu.PlayerSwap(1);
        Scenes.Run(0.2f);

        Assert.Equal("Music1", Scenes.Menu.Music.Music.clip.name);
        Assert.Equal(0.08f, Scenes.Menu.Music.Music.volume, 5);
        Assert.Contains(Scenes.Menu.Packages.go, p => !p.activeSelf); // a random part of the menu's parcels is hidden
        Assert.Contains(Scenes.Menu.Packages.go, p => p.activeSelf);
    }
}
