/*
 * Holds one day's state as static fields that every script shares: counters, timers, flags, the
 * parcels in play and the level's rule data. PrepareLevel resets all of it for a given day.
 * LoadManager.LoadAndPrepareLevel calls it before loading the scene, so scene scripts such as
 * GameHelper.Start refill the emptied lists afterwards. Before any PrepareLevel call, CurrentLvl
 * is 0 while CurrentDate already holds the first day's date.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelSettings : MonoBehaviour
{
    public static int CurrentLvl = 0;
    public static DateTime CurrentDate = GetStartData();
    public static float GameSecond = 0f;
    public static bool GameStart = false;
    public static bool GameStop = false;
    public static bool MessageOnline = false;

    public static int CountAcceptPackage = 0;
    public static int CountErrorPackage = 0;
    public static int TicketsToCanError = 0;

    public static List<PackageInTubeGlobal.Queue> Queue = new List<PackageInTubeGlobal.Queue>();
    public static List<string> Notifications = new List<string>();
    public static List<CreateNFillText> AllPackages = new List<CreateNFillText>();
    public static List<CreateNFillText> AllPackagesInWork = new List<CreateNFillText>();
    public static List<GameHelper.AvailablePackages> AvailablePackages = new List<GameHelper.AvailablePackages>();
    public static List<PackageGroup.Group> PackageGroups = new List<PackageGroup.Group>();
    public static List<PackageGroup.Group> CurrentPackageGroups = new List<PackageGroup.Group>();

    public static List<CountrySettings.CountryData> CountryData = new List<CountrySettings.CountryData>();
    public static List<OtherSettings.Product> Products = new List<OtherSettings.Product>();
    public static List<Phone.PhoneTexts> PhoneTexts = new List<Phone.PhoneTexts>();
    public static List<OtherSettings.TypePackageInformationMinMaxWeight> MinMaxWeightData = new List<OtherSettings.TypePackageInformationMinMaxWeight>();
    public static List<OtherSettings.TypeUsing> UsingAtSandBox = new List<OtherSettings.TypeUsing>();
    public static List<ToogleEnd.Type> UnlockInstruments = new List<ToogleEnd.Type>();
    public static List<ToogleEnd> EndLvlAnswers = new List<ToogleEnd>();

    public static List<Settings.KeyImage> KeyImages = new List<Settings.KeyImage>();
    public static List<Settings.KeyImage> CurrentKeyImages = new List<Settings.KeyImage>();
    public static Book.Information BookInformation;
    public static TrainingWindows CurrentHelpWindow;
    public static GameObject GameObjectInHand;
    public static List<GameHelper.InstrumentTransforms> instrumentTransforms = new List<GameHelper.InstrumentTransforms>();

    /// <summary>
    /// дата первого дня
    /// </summary>
    internal static DateTime GetStartData()
    {
        return new DateTime(1985, 9, 2);
    }

    /// <summary>
    /// готовит правила дня lvl
    /// </summary>
    internal static void PrepareLevel(int lvl)
    {
        CurrentLvl = lvl;
        // Day 1 gets the start date and each later day adds one: lvl 3 gives the start date plus 2
        // days.
        CurrentDate = GetStartData().AddDays(lvl - 1);

        // The level and date are set before these builders, which take no level argument.
        UsingAtSandBox = OtherSettings.SetUsingAtSandBox();
        UnlockInstruments = OtherSettings.GetUnlockInstruments();
        Products = OtherSettings.SetDataProducts();
        CountryData = CountrySettings.SetData();
        MinMaxWeightData = OtherSettings.SetDataPackageInformationMinMaxWeight();
        PhoneTexts = OtherSettings.SetDataPhoneTexts();
        PackageGroups = PackageGroup.SetPackageGroups();
        CurrentPackageGroups = PackageGroup.AddFromPackageGroups();
        BookInformation = new Book.Information();
        KeyImages = Settings.KeyImage.GetAllKeysWithImage();
        CurrentKeyImages = new List<Settings.KeyImage>();

        // The timer and the error allowance come from DifficultySettings for the level set above.
        // The flags and counters restart from false and zero.
        GameSecond = DifficultySettings.GetTimerByLvl();
        TicketsToCanError = DifficultySettings.GetCountWithoutPenalty();
        GameStart = false;
        GameStop = false;
        MessageOnline = false;
        CountAcceptPackage = 0;
        CountErrorPackage = 0;

        // New lists replace the old ones instead of being cleared, so a reference kept from the
        // previous day still sees that day's contents. AvailablePackages and instrumentTransforms
        // stay empty until GameHelper.Start fills them in the new scene.
        Queue = new List<PackageInTubeGlobal.Queue>();
        Notifications = new List<string>();
        AllPackages = new List<CreateNFillText>();
        AllPackagesInWork = new List<CreateNFillText>();
        AvailablePackages = new List<GameHelper.AvailablePackages>();
        EndLvlAnswers = new List<ToogleEnd>();
        instrumentTransforms = new List<GameHelper.InstrumentTransforms>();
        CurrentHelpWindow = null;
        GameObjectInHand = null;
    }
}
