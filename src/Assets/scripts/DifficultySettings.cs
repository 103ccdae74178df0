/*
 * Maps the current level in LevelSettings.CurrentLvl to the active gameplay checks, per-country
 * rules, timer length, prices and random chances. Levels above 1000 act as a sandbox, where
 * features come from LevelSettings.UsingAtSandBox. Lower levels unlock each feature at the fixed
 * level returned by its Start helper. ItUseInThatLvl is the shared switch that most other methods
 * consult, so changing one start level shifts country rules, timer bonuses and prices together.
 * Chance methods draw from UnityEngine.Random and return true with the stated percent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class DifficultySettings : MonoBehaviour
{
    /// <summary>
    /// проверяет используется ли данные в текущем уровне
    /// </summary>
    internal static bool ItUseInThatLvl(string typeUsing, bool lastLvl = false)
    {
        // Levels above 1000 ignore start levels: a feature is on only if it is listed in
        // LevelSettings.UsingAtSandBox. Other levels turn a feature on once the level reaches its
        // start level. For example, "Products" is true at level 5 because StartProductLvl is 5,
        // and false at level 4. With lastLvl the previous level is tested, so 1001 becomes 1000
        // and falls back to the start-level rule, where every feature is on.
        bool result = false;
        int lvl = LevelSettings.CurrentLvl;
        if (lastLvl)
        {
            lvl--;
        }
        if (typeUsing == "Weight")
        {
            if (lvl > 1000)
            {
                if (UsingAtSandBox(OtherSettings.TypeUsing.Weight))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            if (lvl >= StartWeightLvl())
            {
                result = true;
            }
        }
        else if (typeUsing == "PlusDayToDelivery")
        {
            if (lvl > 1000)
            {
                if (UsingAtSandBox(OtherSettings.TypeUsing.PlusDayToDelivery))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            if (lvl >= StartPlusDayToDelivery())
            {
                result = true;
            }
        }
        else if (typeUsing == "Address")
        {
            if (lvl > 1000)
            {
                if (UsingAtSandBox(OtherSettings.TypeUsing.Address))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            if (lvl >= StartAddressLvl())
            {
                result = true;
            }
        }
        else if (typeUsing == "Documents")
        {
            if (lvl > 1000)
            {
                if (UsingAtSandBox(OtherSettings.TypeUsing.Documents))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            if (lvl >= StartDocumentLvl())
            {
                result = true;
            }
        }
        else if (typeUsing == "Products")
        {
            if (lvl > 1000)
            {
                if (UsingAtSandBox(OtherSettings.TypeUsing.Products))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            if (lvl >= StartProductLvl())
            {
                result = true;
            }
        }
        else if (typeUsing == "Radioactivity")
        {
            if (lvl > 1000)
            {
                if (UsingAtSandBox(OtherSettings.TypeUsing.Radioactivity))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            if (lvl >= StartRadioactivityLvl())
            {
                result = true;
            }
        }
        else if (typeUsing == "GroupPart")
        {
            if (lvl > 1000)
            {
                if (UsingAtSandBox(OtherSettings.TypeUsing.GroupPart))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            if (lvl >= StartGroupPartLvl())
            {
                result = true;
            }
        }
        else if (typeUsing == "WeightStickers")
        {
            if (lvl > 1000)
            {
                if (UsingAtSandBox(OtherSettings.TypeUsing.WeightStickers))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            if (lvl >= StartWeightStickerLvl())
            {
                result = true;
            }
        }
        else if (typeUsing == "Phone")
        {
            if (lvl > 1000)
            {
                if (UsingAtSandBox(OtherSettings.TypeUsing.Phone))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            if (lvl >= StartPhoneLvl())
            {
                result = true;
            }
        }
        else if (typeUsing == "TypeDelivery")
        {
            if (lvl > 1000)
            {
                if (UsingAtSandBox(OtherSettings.TypeUsing.TypeDelivery))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            if (lvl >= StartOnlyTypeDelivery())
            {
                result = true;
            }
        }
        else if (typeUsing == "OnlyTypePackage")
        {
            if (lvl > 1000)
            {
                if (UsingAtSandBox(OtherSettings.TypeUsing.OnlyTypePackage))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            if (lvl >= StartOnlyTypePackage())
            {
                result = true;
            }
        }
        else
        {
            // An unknown key throws NotImplementedException, so every string a caller passes must
            // match one of the branches above exactly, including case.
            throw new NotImplementedException("Не указана проверка на использование в лвл параметра " + typeUsing);
        }

        return result;
    }

    private static bool UsingAtSandBox(OtherSettings.TypeUsing typeUsing)
    {
        // Scans the whole sandbox list and returns true if any element matches;
        // LevelSettings.UsingAtSandBox must be non-null whenever a sandbox level is queried.
        bool result = false;
        foreach (var item in LevelSettings.UsingAtSandBox)
        {
            if (item == typeUsing)
            {
                result = true;
            }
        }
        return result;
    }

    internal static List<CountrySettings.CountryData> GetCountryData()
    {
        // Campaign levels below 1000 get four fixed countries whose restrictions unlock as the
        // level rises. Level 1000 and above get the same four countries with only addresses set,
        // then random restrictions from RandomOptionsToCountries. Each country is a fresh
        // CountryData, so a country's flags never carry over from another.
        List<CountrySettings.CountryData> result = new List<CountrySettings.CountryData>();
        CountrySettings.CountryData CD = new CountrySettings.CountryData();
        if (LevelSettings.CurrentLvl < 1000)
        {
            CD = new CountrySettings.CountryData();
            CD.Country = PropertyPackage.CountryEnum.Country1;
            CD.Addresses = OtherSettings.AddAddress(CD.Country.ToString());
            // Country1 gets 3 extra delivery days from level 27 and 5 from level 37.
            if (ItUseInThatLvl("PlusDayToDelivery"))
            {
                CD.PlusDayToDelivery = 3;
                if (LevelSettings.CurrentLvl >= StartPlusDayToDelivery() + 10)
                {
                    CD.PlusDayToDelivery = 5;
                }
            }
            // From level 5, Country1 excludes Drugs and Weapon.
            if (ItUseInThatLvl("Products"))
            {
                CD.ExceptProducts = new OtherSettings.Product[] { OtherSettings.SearchProduct("Drugs"), OtherSettings.SearchProduct("Weapon") };
            }
            // Box and Mail only from level 34, ten levels after OnlyTypePackage starts at 24.
            if (ItUseInThatLvl("OnlyTypePackage") && LevelSettings.CurrentLvl >= StartOnlyTypePackage() + 10)
            {
                CD.OnlyPackage = new PackageInformation.TypeOfPackage[] { PackageInformation.TypeOfPackage.Box, PackageInformation.TypeOfPackage.Mail };
            }
            result.Add(CD);

            CD = new CountrySettings.CountryData();
            CD.Country = PropertyPackage.CountryEnum.Country2;
            CD.Addresses = OtherSettings.AddAddress(CD.Country.ToString());

            // Country2 gets random excluded products from level 14 and its three allowed delivery
            // types from level 23. Radioactivity is enabled from level 9.
            if (ItUseInThatLvl("Products") && LevelSettings.CurrentLvl >= StartProductLvl() + 9)
            {
                CD.ExceptProducts = OtherSettings.GetRandomProducts();
            }
            if (ItUseInThatLvl("TypeDelivery") && LevelSettings.CurrentLvl >= StartOnlyTypeDelivery() + 3)
            {
                CD.OnlyTypeDelivery = new PropertyPackage.TypeDeliveryEnum[] { PropertyPackage.TypeDeliveryEnum.Air, PropertyPackage.TypeDeliveryEnum.Car, PropertyPackage.TypeDeliveryEnum.PigeonExpress };
            }
            if (ItUseInThatLvl("Radioactivity"))
            {
                CD.canRadiactivity = true;
            }
            result.Add(CD);

            CD = new CountrySettings.CountryData();
            CD.Country = PropertyPackage.CountryEnum.Country3;
            CD.Addresses = OtherSettings.AddAddress(CD.Country.ToString());
            // Country3 gets 2 extra days at levels 30 and 31 and 7 from level 32. Its Air and
            // Railroad restriction starts with the feature at level 20.
            if (ItUseInThatLvl("PlusDayToDelivery") && LevelSettings.CurrentLvl >= StartPlusDayToDelivery() + 3)
            {
                CD.PlusDayToDelivery = 2;
                if (LevelSettings.CurrentLvl >= StartPlusDayToDelivery() + 5)
                {
                    CD.PlusDayToDelivery = 7;
                }
            }
            if (ItUseInThatLvl("TypeDelivery"))
            {
                CD.OnlyTypeDelivery = new PropertyPackage.TypeDeliveryEnum[] { PropertyPackage.TypeDeliveryEnum.Air, PropertyPackage.TypeDeliveryEnum.Railroad };
            }
            result.Add(CD);

            CD = new CountrySettings.CountryData();
            CD.Country = PropertyPackage.CountryEnum.Country4;
            CD.Addresses = OtherSettings.AddAddress(CD.Country.ToString());
            // Country4 allows only PigeonExpress from level 25 and only RoundBox from level 24.
            if (ItUseInThatLvl("TypeDelivery") && LevelSettings.CurrentLvl >= StartOnlyTypeDelivery() + 5)
            {
                CD.OnlyTypeDelivery = new PropertyPackage.TypeDeliveryEnum[] { PropertyPackage.TypeDeliveryEnum.PigeonExpress };
            }
            if (ItUseInThatLvl("OnlyTypePackage"))
            {
                CD.OnlyPackage = new PackageInformation.TypeOfPackage[] { PackageInformation.TypeOfPackage.RoundBox };
            }
            result.Add(CD);
        }
        else
        {
            CD = new CountrySettings.CountryData();
            CD.Country = PropertyPackage.CountryEnum.Country1;
            CD.Addresses = OtherSettings.AddAddress(CD.Country.ToString());
            result.Add(CD);

            CD = new CountrySettings.CountryData();
            CD.Country = PropertyPackage.CountryEnum.Country2;
            CD.Addresses = OtherSettings.AddAddress(CD.Country.ToString());
            result.Add(CD);

            CD = new CountrySettings.CountryData();
            CD.Country = PropertyPackage.CountryEnum.Country3;
            CD.Addresses = OtherSettings.AddAddress(CD.Country.ToString());
            result.Add(CD);

            CD = new CountrySettings.CountryData();
            CD.Country = PropertyPackage.CountryEnum.Country4;
            CD.Addresses = OtherSettings.AddAddress(CD.Country.ToString());
            result.Add(CD);

            // Sandbox countries start without restrictions; every rule comes from this random
            // pass.
            result = RandomOptionsToCountries(result);
        }
        return result;
    }
    /// <summary>
    /// Добавляет рандом к странам
    /// </summary>
    private static List<CountrySettings.CountryData> RandomOptionsToCountries(List<CountrySettings.CountryData> result)
    {
        // Countries are picked with Random.Range(0, count), whose integer upper bound is
        // exclusive, so any of the four can be chosen. The same country can be picked twice, and a
        // later pick overwrites that field. The list is changed in place and returned.
        int count = result.Count;
        int currentLvl = LevelSettings.CurrentLvl;
        if (ItUseInThatLvl("PlusDayToDelivery"))
        {
            // Random.Range(1, 5) gives one random country 1 to 4 extra days.
            result[Random.Range(0, count)].PlusDayToDelivery = Random.Range(1, 5);
        }
        CountrySettings.CountryData Country;


        if (ItUseInThatLvl("Products"))
        {
            Country = result[Random.Range(0, count)];
            // Half the time a fixed set is used, chosen by a cascade of coin flips within that
            // half: Drugs and Weapon 1/2, Drugs 1/4, Weapon 1/8, Fruits and Fish 1/16, Candies
            // 1/16. Otherwise OtherSettings.GetRandomProducts supplies the set.
            if (Random.Range(0, 2) == 0)
            {
                if (Random.Range(0, 2) == 0)
                {
                    Country.ExceptProducts = new OtherSettings.Product[] { OtherSettings.SearchProduct("Drugs"), OtherSettings.SearchProduct("Weapon") };
                }
                else if (Random.Range(0, 2) == 0)
                {
                    Country.ExceptProducts = new OtherSettings.Product[] { OtherSettings.SearchProduct("Drugs") };
                }
                else if (Random.Range(0, 2) == 0)
                {
                    Country.ExceptProducts = new OtherSettings.Product[] { OtherSettings.SearchProduct("Weapon") };

                }
                else if (Random.Range(0, 2) == 0)
                {
                    Country.ExceptProducts = new OtherSettings.Product[] { OtherSettings.SearchProduct("Fruits"), OtherSettings.SearchProduct("Fish") };

                }
                else
                {
                    Country.ExceptProducts = new OtherSettings.Product[] { OtherSettings.SearchProduct("Candies") };

                }
            }
            else
            {
                Country.ExceptProducts = OtherSettings.GetRandomProducts();
            }
            // A second pick, possibly the same country, gets a product rule drawn the same way.
            Country = result[Random.Range(0, count)];
            if (Random.Range(0, 2) == 0)
            {
                if (Random.Range(0, 2) == 0)
                {
                    Country.ExceptProducts = new OtherSettings.Product[] { OtherSettings.SearchProduct("Drugs"), OtherSettings.SearchProduct("Weapon") };
                }
                else if (Random.Range(0, 2) == 0)
                {
                    Country.ExceptProducts = new OtherSettings.Product[] { OtherSettings.SearchProduct("Drugs") };
                }
                else if (Random.Range(0, 2) == 0)
                {
                    Country.ExceptProducts = new OtherSettings.Product[] { OtherSettings.SearchProduct("Weapon") };

                }
                else if (Random.Range(0, 2) == 0)
                {
                    Country.ExceptProducts = new OtherSettings.Product[] { OtherSettings.SearchProduct("Fruits"), OtherSettings.SearchProduct("Fish") };

                }
                else
                {
                    Country.ExceptProducts = new OtherSettings.Product[] { OtherSettings.SearchProduct("Candies") };

                }
            }
            else
            {
                Country.ExceptProducts = OtherSettings.GetRandomProducts();
            }


        }
        if (ItUseInThatLvl("OnlyTypePackage"))
        {
            Country = result[Random.Range(0, count)];
            // Package rule odds: RoundBox 1/4, a one-element array holding the enum's zero value
            // 1/4, Box and Mail 1/2.
            if (Random.Range(0, 2) == 0)
            {
                if (Random.Range(0, 2) == 0)
                {
                    Country.OnlyPackage = new PackageInformation.TypeOfPackage[] { PackageInformation.TypeOfPackage.RoundBox };
                }
                else
                {
                    Country.OnlyPackage = new PackageInformation.TypeOfPackage[1];
                }
            }
            else
            {
                Country.OnlyPackage = new PackageInformation.TypeOfPackage[] { PackageInformation.TypeOfPackage.Box, PackageInformation.TypeOfPackage.Mail };
            }
            // Above level 1002, a second package rule is applied with 50% chance to another random
            // pick.
            if (currentLvl > 1002 && Random.Range(0, 2) == 0)
            {
                Country = result[Random.Range(0, count)];
                if (Random.Range(0, 2) == 0)
                {
                    if (Random.Range(0, 2) == 0)
                    {
                        Country.OnlyPackage = new PackageInformation.TypeOfPackage[] { PackageInformation.TypeOfPackage.RoundBox };
                    }
                    else
                    {
                        Country.OnlyPackage = new PackageInformation.TypeOfPackage[1];
                    }
                }
                else
                {
                    Country.OnlyPackage = new PackageInformation.TypeOfPackage[] { PackageInformation.TypeOfPackage.Box, PackageInformation.TypeOfPackage.Mail };
                }
            }
        }

        if (ItUseInThatLvl("TypeDelivery"))
        {
            Country = result[Random.Range(0, count)];
            // Delivery rule odds: Air and Car 1/4, a one-element array holding the enum's zero
            // value 1/4, Railroad and Car 1/2. Above level 1002, a second rule may follow with 50%
            // chance.
            if (Random.Range(0, 2) == 0)
            {
                if (Random.Range(0, 2) == 0)
                {
                    Country.OnlyTypeDelivery = new PropertyPackage.TypeDeliveryEnum[] { PropertyPackage.TypeDeliveryEnum.Air, PropertyPackage.TypeDeliveryEnum.Car };
                }
                else
                {
                    Country.OnlyTypeDelivery = new PropertyPackage.TypeDeliveryEnum[1];
                }
            }
            else
            {
                Country.OnlyTypeDelivery = new PropertyPackage.TypeDeliveryEnum[] { PropertyPackage.TypeDeliveryEnum.Railroad, PropertyPackage.TypeDeliveryEnum.Car };
            }
            if (currentLvl > 1002 && Random.Range(0, 2) == 0)
            {
                Country = result[Random.Range(0, count)];
                if (Random.Range(0, 2) == 0)
                {
                    if (Random.Range(0, 2) == 0)
                    {
                        Country.OnlyTypeDelivery = new PropertyPackage.TypeDeliveryEnum[] { PropertyPackage.TypeDeliveryEnum.Air, PropertyPackage.TypeDeliveryEnum.Car };
                    }
                    else
                    {
                        Country.OnlyTypeDelivery = new PropertyPackage.TypeDeliveryEnum[1];
                    }
                }
                else
                {
                    Country.OnlyTypeDelivery = new PropertyPackage.TypeDeliveryEnum[] { PropertyPackage.TypeDeliveryEnum.Railroad, PropertyPackage.TypeDeliveryEnum.Car };
                }
            }
        }
        if (ItUseInThatLvl("Radioactivity"))
        {
            // Sandbox countries start with canRadiactivity false, so exactly one country ends up
            // marked.
            Country = result[Random.Range(0, count)];
            Country.canRadiactivity = true;
        }
        return result;
    }

    /// <summary>
    /// Start levels feed ItUseInThatLvl and the per-level formulas below. The campaign unlock order
    /// is Weight 3, Products 5, Address 7, Radioactivity 9, Documents 12, GroupPart 14, Phone 16,
    /// WeightStickers 18, TypeDelivery 20, OnlyTypePackage 24, PlusDayToDelivery 27.
    /// </summary>
    private static int StartGroupPartLvl()
    {
        return 14;
    }

    private static int StartDocumentLvl()
    {
        return 12;
    }
    private static int StartPhoneLvl()
    {
        return 16;
    }

    private static int StartWeightStickerLvl()
    {
        return 18;
    }
    private static int StartWeightLvl()
    {
        return 3;
    }

    private static int StartRadioactivityLvl()
    {
        return 9;
    }

    private static int StartProductLvl()
    {
        return 5;
    }

    private static int StartAddressLvl()
    {
        return 7;
    }
    private static int StartPlusDayToDelivery()
    {
        return 27;
    }

    private static int StartOnlyTypePackage()
    {
        return 24;
    }
    private static int StartOnlyTypeDelivery()
    {
        return 20;
    }

    internal static int GetCountLvl()
    {
        return 30;
    }
    internal static int GetCountExceptProductsByLvl()
    {
        // Returns 0 below level 5, 1 for levels 5 to 24 and 2 from level 25.
        int result = 0;
        int lvl = LevelSettings.CurrentLvl;
        if (lvl < StartProductLvl())
        {
            return result;
        }
        if (lvl >= StartProductLvl() + 20)
        {
            result = 2;
        }
        else if (lvl >= StartProductLvl())
        {
            result = 1;
        }
        return result;
    }
    internal static int GetCountNeedTypeUsingInSandBox()
    {
        int result = 0;
        int lvl = LevelSettings.CurrentLvl;
        // Only sandbox levels 1001 to 1005 have a required count (2, 3, 5, 6, 7). Every other
        // level, including 1000 and 1006 upward, gets 0.
        if (lvl == 1001)
        {
            return 2;
        }

        if (lvl == 1002)
        {
            return 3;
        }

        if (lvl == 1003)
        {
            return 5;
        }

        if (lvl == 1004)
        {
            return 6;
        }

        if (lvl == 1005)
        {
            return 7;
        }
        return result;
    }
    internal static int GetCountPackageInGroupByLvl()
    {
        // Parts per group: 0 below level 14, 2 for levels 14 to 18, 3 from level 19.
        int result = 0;
        int lvl = LevelSettings.CurrentLvl;
        if (lvl < StartGroupPartLvl())
        {
            return result;
        }
        if (lvl >= StartGroupPartLvl() + 5)
        {
            result = 3;
        }
        else if (lvl >= StartGroupPartLvl())
        {
            result = 2;
        }
        return result;
    }
    internal static int GetCountPackageGroupsByLvl()
    {
        // Group count: 0 below level 14, 1 at level 14 only, 2 from level 15.
        int result = 0;
        int lvl = LevelSettings.CurrentLvl;
        if (lvl < StartGroupPartLvl())
        {
            return result;
        }
        if (lvl >= StartGroupPartLvl() + 1)
        {
            result = 2;
        }
        else if (lvl >= StartGroupPartLvl())
        {
            result = 1;
        }
        return result;
    }

    internal static int GetCountUncheckedWithoutPenalty()
    {
        return 10;
    }
    internal static int GetCountWithoutPenalty()
    {
        // One allowance in the campaign, none above level 1000.
        int lvl = LevelSettings.CurrentLvl;
        if (lvl > 1000)
        {
            return 0;
        }
        return 1;
    }
    internal static float GetTimerByLvl()
    {
        // The campaign timer is 165 plus 5 per level, capped at 20 levels, plus a bonus for each
        // active feature. Level 12 gives 165 + 60 + 30 (Products) + 25 (Documents) + 15 (Address)
        // + 30 (Weight) + 15 (Radioactivity) = 340. From level 20 it reaches its maximum of 455.
        // Sandbox levels get 99999.
        float result = 165;
        int currentLvl = LevelSettings.CurrentLvl;
        if (currentLvl > 1000)
        {
            return 99999;
        }

        int count = Mathf.Min(currentLvl, 20);
        result += (count) * 5;
        if (ItUseInThatLvl("Products")) { result += 30; }
        if (ItUseInThatLvl("Documents")) { result += 25; }
        if (ItUseInThatLvl("GroupPart")) { result += 60; }
        if (ItUseInThatLvl("Address")) { result += 15; }
        if (ItUseInThatLvl("Weight")) { result += 30; }
        if (ItUseInThatLvl("WeightStickers")) { result += 15; }
        if (ItUseInThatLvl("Radioactivity")) { result += 15; }

        return result;
    }

    internal static int GetPriceLvl()
    {
        int lvl = LevelSettings.CurrentLvl;
        int result = 500;
        // Levels 2 and below use 400, and all others use 500, sandbox included.
        if (lvl <= 2)
        {
            result = 400;
        }
        return result;
    }

    internal static int GetPriceForAcceptPackage()
    {
        // 35 base, plus 10 once Documents is active at level 12 and 10 more once GroupPart is
        // active at level 14, so 55 from level 14.
        int result = 35;
        if (ItUseInThatLvl("Documents")) { result += 10; }
        if (ItUseInThatLvl("GroupPart")) { result += 10; }
        return result;
    }
    internal static int GetPriceForErrorPackage()
    {
        // 150, or 180 once GroupPart is active from level 14.
        int result = 150;
        if (ItUseInThatLvl("GroupPart")) { result += 30; }
        return result;
    }

    internal static int GetPriceForUncheckedPackage()
    {
        return 50;
    }

    internal static int GetStartMoney()
    {
        return 400;
    }

    internal static bool ChanceToBox()
    {
        bool result = false;

        int percent = 0;
        int currentLvl = LevelSettings.CurrentLvl;

        percent = 70;

        // Random.Range(0, 100) returns 0 to 99, so comparing with < 70 is true for exactly 70 of
        // the 100 outcomes, at every level.
        result = Random.Range(0, 100) < percent;
        return result;
    }

    internal static bool ChanceErrorInPackage()
    {
        bool result = false;

        int percent = 0;
        int currentLvl = LevelSettings.CurrentLvl;
        // Any non-negative level gives 35%. A negative level leaves percent at 0, and the draw can
        // then never succeed.
        if (currentLvl >= 0)
        {
            percent = 35;
        }

        result = Random.Range(0, 100) < percent;

        return result;
    }

    internal static bool ChanceErrorDateClear()
    {
        bool result = false;

        int percent = 0;
        int currentLvl = LevelSettings.CurrentLvl;
        // 40% for any non-negative level, 0% otherwise.
        if (currentLvl >= 0)
        {
            percent = 40;
        }

        result = Random.Range(0, 100) < percent;
        return result;
    }

    internal static bool ChanceErrorCountryClear()
    {
        bool result = false;

        int percent = 0;
        int currentLvl = LevelSettings.CurrentLvl;
        if (currentLvl >= 0)
        {
            // 40% for any non-negative level, 0% otherwise.
            percent = 40;
        }

        result = Random.Range(0, 100) < percent;
        return result;
    }

    internal static bool ChanceErrorTypeDeliveryClear()
    {
        bool result = false;

        int percent = 0;
        int currentLvl = LevelSettings.CurrentLvl;
        if (currentLvl >= 0)
        {
            // 50% for any non-negative level, 0% otherwise.
            percent = 50;
        }

        result = Random.Range(0, 100) < percent;
        return result;
    }

    internal static bool ChanceErrorDateByAddData()
    {
        bool result = false;

        int percent = 0;
        int currentLvl = LevelSettings.CurrentLvl;
        if (currentLvl >= 0)
        {
            // 65% for any non-negative level, 0% otherwise.
            percent = 65;
        }

        result = Random.Range(0, 100) < percent;
        return result;
    }

    /// <summary>
    /// Возвращает проценты ошибки генерации документов при открытии
    /// </summary>
    internal static int GetLvlErrorDocumentNumber()
    {
        // Returns a percent rather than a draw: 0 below level 12, 10 at 12 and 13, 20 at 14, 30 at
        // 15 and 16, 40 at 17 and 18, 50 from 19. The branches run from the highest threshold
        // down, so the first match wins.
        int result = 0;
        int currentLvl = LevelSettings.CurrentLvl;
        if (currentLvl < StartDocumentLvl())
        {
            return result;
        }
        if (currentLvl >= StartDocumentLvl() + 7)
        {
            result = 50;
        }
        else if (currentLvl >= StartDocumentLvl() + 5)
        {
            result = 40;
        }
        else if (currentLvl >= StartDocumentLvl() + 3)
        {
            result = 30;
        }
        else if (currentLvl >= StartDocumentLvl() + 2)
        {
            result = 20;
        }
        else if (currentLvl >= StartDocumentLvl())
        {
            result = 10;
        }
        return result;
    }

    internal static bool ChancePhoneNumber()
    {
        bool result = false;
        int percent = 0;
        int currentLvl = LevelSettings.CurrentLvl;

        // False below level 16. The chance then falls as levels rise: 60% at 16 to 20, 40% at 21
        // to 25, 30% from 26.
        if (currentLvl < StartPhoneLvl())
        {
            return result;
        }

        if (currentLvl >= StartPhoneLvl() + 10)
        {
            percent = 30;
        }
        else if (currentLvl >= StartPhoneLvl() + 5)
        {
            percent = 40;
        }
        else if (currentLvl >= StartPhoneLvl())
        {
            percent = 60;
        }
        result = Random.Range(0, 100) < percent;
        return result;
    }

    internal static bool ChanceBarcode()
    {
        bool result = false;
        int percent = 0;

        int currentLvl = LevelSettings.CurrentLvl;

        // Keyed to the Documents start level: false below 12, then 60% at 12 and 13, 55% at 14 and
        // 15, 50% from 16.
        if (currentLvl < StartDocumentLvl())
        {
            return result;
        }

        if (currentLvl <= StartDocumentLvl() + 1)
        {
            percent = 60;
        }
        else if (currentLvl <= StartDocumentLvl() + 3)
        {
            percent = 55;
        }
        else
        {
            percent = 50;
        }
        result = Random.Range(0, 100) < percent;
        return result;
    }

    /// <summary>
    /// Возвращает проценты для ошибки на стикерах при весе
    /// </summary>
    internal static int LvlErrorStickersWeight()
    {
        // Returns a percent: 0 below level 18, 10 at levels 18 to 22, 20 from level 23.
        int result = 0;
        int currentLvl = LevelSettings.CurrentLvl;
        if (currentLvl < StartWeightStickerLvl())
        {
            return result;
        }
        if (currentLvl >= StartWeightStickerLvl() + 5)
        {
            result = 20;
        }
        else if (currentLvl >= StartDocumentLvl())
        {
            result = 10;
        }
        return result;
    }
}
