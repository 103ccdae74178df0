/*
 * Generates the randomized contents of one package and its shipping papers. Each nested class's
 * constructor reads the list of errors planned for the package, sets Active and Error, picks a
 * value through LevelSettings, DifficultySettings, CountrySettings and the scene's GameHelper, and
 * builds a localized Text line. Construction order matters because later parts read earlier ones:
 * the country feeds the date, sender, delivery type, product and address; the delivery type feeds
 * the weight; the sender feeds the radioactivity; and the call and documents read the finished
 * Data box, including its barcode. The TextObject and ImageObject fields are not assigned here,
 * and ThereIsError at the end is the shared membership test for the error list.
 */
using System.Collections.Generic;
using cakeslice;
using System.Linq;
using System;
using static Phone;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Holds only nested serializable part types, two enums and a static helper; it defines no Unity
/// message methods of its own.
/// </summary>
public class PropertyPackage : MonoBehaviour
{
    [Serializable]
    public class PackageNumber
    {
        public string Number;
        public bool Active;
        public bool Error;
        public string Text;
        public Text TextObject;

        public PackageNumber(List<PackageInformation.Error> Errors)
        {
            // Int Range excludes its upper bound, so the value lies in 1000000..999999998.
            int number = UnityEngine.Random.Range(1000000, 999999999);
            Active = true;

            if (ThereIsError(PackageInformation.Error.Number, Errors))
                Error = true;
            else Error = false;

            // Base 16 gives 5 to 8 digits, for example 1000000 becomes "f4240". ToUpper follows
            // because Convert emits lowercase letters, and GetRandomSimillar later expects each
            // character to be found in its uppercase table.
            Number = Convert.ToString(number, 16);
            Number = Number.ToUpper();

            Text = LanguageScript.GetTextByLanguage("Number") + ": " + Number;
        }
    }

    [Serializable]
    public class PackageDateDelivery
    {
        public DateTime Data;
        public bool Active;
        public bool Error;
        public string Text;
        public Text TextObject;

        /// <summary>
        /// Needs the already built PackageCountry, since that country's PlusDayToDelivery sets the
        /// baseline date.
        /// </summary>
        public PackageDateDelivery(PackageCountry Country, List<PackageInformation.Error> Errors)
        {
            Active = true;
            Data = LevelSettings.CurrentDate;
            Data = SetMinimumDataByCountry(Country, Data);

            if (ThereIsError(PackageInformation.Error.Date, Errors))
                Error = true;
            else Error = false;

            if (Error)
                GetMinusData();
            else GetPlusData();

            // With an error, a difficulty roll can hide the date instead: the text becomes either
            // the bare label or empty, chosen 50/50, while Data still keeps the shifted value.
            if (Error && DifficultySettings.ChanceErrorDateClear())
            {
                if (UnityEngine.Random.Range(0, 2) == 1)
                {
                    Text = LanguageScript.GetTextByLanguage("DeliveryDate") + ": ";
                }
                else Text = string.Empty;
            }
            else Text = LanguageScript.GetTextByLanguage("DeliveryDate") + ": " + LanguageScript.TextFormatData(Data);
        }

        /// <summary>
        /// Moves Data forward. A 1-in-2 roll adds 1–29 days, an independent 1-in-3 roll adds 1–11
        /// months, and if neither fired 1–29 days are added, so the result is always later than the
        /// baseline. Example: baseline 10 March, both rolls fire with 5 days and 2 months, giving
        /// 15 May.
        /// </summary>
        private void GetPlusData()
        {
            int randDay = 0;
            bool activ = false;
            if (UnityEngine.Random.Range(0, 2) == 1)
            {
                randDay = UnityEngine.Random.Range(1, 30);
                Data = Data.AddDays(randDay);
                activ = true;
            }

            if (UnityEngine.Random.Range(0, 3) == 1)
            {
                randDay = UnityEngine.Random.Range(1, 12);
                Data = Data.AddMonths(randDay);
                activ = true;
            }

            if (!activ)
            {
                randDay = UnityEngine.Random.Range(1, 30);
                Data = Data.AddDays(randDay);
                activ = true;
            }
        }

        /// <summary>
        /// Moves Data before the country's minimum date, mirroring GetPlusData with negative
        /// amounts unless the first branch returns early.
        /// </summary>
        private void GetMinusData()
        {
            // When the country offset moved the baseline away from today, a difficulty roll may
            // instead pick a random point between CurrentDate and that baseline rather than
            // subtracting days or months.
            if(Data != LevelSettings.CurrentDate && DifficultySettings.ChanceErrorDateByAddData())
            {
                Data = GetRandomDate(LevelSettings.CurrentDate, Data);
                return;
            }

            int randDay = 0;
            bool activ = false;
            if (UnityEngine.Random.Range(0, 2) == 1)
            {
                randDay = UnityEngine.Random.Range(1, 30);
                Data = Data.AddDays(-randDay);
                activ = true;
            }

            if (UnityEngine.Random.Range(0, 3) == 1)
            {
                randDay = UnityEngine.Random.Range(1, 12);
                Data = Data.AddMonths(-randDay);
                activ = true;
            }

            // Guarantees at least one step back when both earlier rolls missed.
            if (!activ)
            {
                randDay = UnityEngine.Random.Range(1, 30);
                Data = Data.AddDays(-randDay);
                activ = true;
            }
        }

        /// <summary>
        /// Returns from plus a random fraction of the span, so the result lies in [from, to).
        /// Example: from 1 January to 11 January with NextDouble 0.25 adds 2.5 days, giving 3
        /// January 12:00, so the result can fall part way through a day. Uses System.Random rather
        /// than UnityEngine.Random.
        /// </summary>
        public DateTime GetRandomDate(DateTime from, DateTime to)
        {
            var range = to - from;

            var random = new System.Random();
            var randTimeSpan = new TimeSpan((long)(random.NextDouble() * range.Ticks));

            return from + randTimeSpan ;
        }

        /// <summary>
        /// Adds the country's PlusDayToDelivery days; when CountrySettings has no entry the date is
        /// returned unchanged.
        /// </summary>
        private DateTime SetMinimumDataByCountry(PackageCountry country, DateTime data)
        {
            CountrySettings.CountryData countryData = CountrySettings.GetCountryData(country);
            if (countryData == null) return data;

            data = data.AddDays(countryData.PlusDayToDelivery);
            return data;
        }
    }

    [Serializable]
    public class PackageCountry
    {
        public CountryEnum Country;
        public bool Active;
        public bool Error;
        public string Text;
        public Text TextObject;
        /// <summary>
        /// ErrorByNonText marks an error shown by a blank or label-only country line rather than by
        /// naming a wrong country.
        /// </summary>
        public bool ErrorByNonText;

        public PackageCountry(PackageInformation.TypeOfPackage typeOfPackage, List<PackageInformation.Error> Errors)
        {
            if (LevelSettings.CountryData == null) return;

            Active = true;
            if (ThereIsError(PackageInformation.Error.Country, Errors))
                Error = true;
            else Error = false;

            GetCountryByTypeOfPackage(typeOfPackage);
        }

        private void GetCountryByTypeOfPackage(PackageInformation.TypeOfPackage typeOfPackage)
        {
            if (Error) GetErrorCountry(typeOfPackage);
            else GetCountry(typeOfPackage);
        }

        /// <summary>
        /// A wrong country is one whose OnlyPackage list exists and does not contain this package
        /// type. Countries with a null OnlyPackage are skipped, since GetCountry treats them as
        /// accepting every type.
        /// </summary>
        private void GetErrorCountry(PackageInformation.TypeOfPackage typeOfPackage)
        {
            List<CountryEnum> listCountry = new List<CountryEnum>();

            foreach (var country in LevelSettings.CountryData)
            {
                bool add = true;
                if (country.OnlyPackage == null) continue;

                foreach (var type in country.OnlyPackage)
                {
                    if (type == typeOfPackage)
                        add = false;
                }

                if (add) listCountry.Add(country.Country);
            }

            // If no country can be wrong, the error is expressed by a label-only or empty line,
            // 50/50, with Country left at its default.
            if (listCountry.Count() == 0)
            {
                ErrorByNonText = true;
                if (UnityEngine.Random.Range(0, 2) == 1)
                {
                    Text = LanguageScript.GetTextByLanguage("Country") + ": ";
                }
                else Text = string.Empty;

                return;
            }

            Country = listCountry[UnityEngine.Random.Range(0, listCountry.Count())];

            // Error is always true on this path, so this only tests the difficulty roll for hiding
            // the name.
            if(Error && DifficultySettings.ChanceErrorCountryClear())
            {
                ErrorByNonText = true;
                if (UnityEngine.Random.Range(0, 2) == 1)
                {
                    Text = LanguageScript.GetTextByLanguage("Country") + ": ";
                }
                else Text = string.Empty;
            }
            else Text = LanguageScript.GetTextByLanguage("Country") + ": " + LanguageScript.GetTextByLanguage(Country.ToString());
        }

        /// <summary>
        /// Picks a country that accepts this package type, retrying up to 1000 times; a country
        /// with a null or empty OnlyPackage accepts any type. If every try fails, Country keeps its
        /// default and Text stays null.
        /// </summary>
        private void GetCountry(PackageInformation.TypeOfPackage typeOfPackage)
        {
            for (int i = 1; i <= 1000; i++)
            {
                // Maps a 0–99 roll onto an index: chance is the percent width of each slot. With
                // four countries chance is 25, and roll 37 gives 37/25 − 0.5 = 0.98, rounding to
                // index 1. Roll 0 gives −0.5, which Math.Round sends to 0 by rounding to even, so
                // the index is never negative.
                float countCountry = LevelSettings.CountryData.Count() - 1;
                float number = UnityEngine.Random.Range(0,100);
                float chance = 100 / (countCountry + 1);

                number /= chance;
                number -= 0.5f;

                // Both clamps keep the index within the list even if rounding overshoots.
                if (number > countCountry) number = countCountry;
                int countryNumber = (int)Math.Round(number);

                if (countryNumber > countCountry) countryNumber = LevelSettings.CountryData.Count() - 1;

                var country = LevelSettings.CountryData[countryNumber];

                if(country.OnlyPackage == null || country.OnlyPackage.Length == 0)
                {
                    Country = country.Country;
                    Text = LanguageScript.GetTextByLanguage("Country") + ": " + LanguageScript.GetTextByLanguage(Country.ToString());
                    return;
                }
                else
                {
                    if (country.OnlyPackage != null)
                    {
                        foreach (var type in country.OnlyPackage)
                        {
                            if (type == typeOfPackage)
                            {
                                Country = country.Country;
                                Text = LanguageScript.GetTextByLanguage("Country") + ": " + LanguageScript.GetTextByLanguage(Country.ToString());
                                return;
                            }
                        }
                    }
                }
            }
        }
    }

    [Serializable]
    public class PackageCountrySender
    {
        public CountryEnum Country;
        public bool Active;
        public string Text;
        public Text TextObject;

        public PackageCountrySender(PackageCountry packageCountry, List<PackageInformation.Error> Errors)
        {
            if (!DifficultySettings.ItUseInThatLvl("Radioactivity")) return;
            if (LevelSettings.CountryData == null) return;

            Active = true;
            
            // A planned radioactivity error restricts senders to countries flagged
            // canRadiactivity, so PackageRadioactivity can then produce a high reading.
            bool needRadiactive = false;
            if (ThereIsError(PackageInformation.Error.Radioactivity, Errors))
                needRadiactive = true;

            GetRandomCountry(packageCountry, needRadiactive);
            Text = LanguageScript.GetTextByLanguage("Country sender") + ": " + LanguageScript.GetTextByLanguage(Country.ToString());
        }

        private void GetRandomCountry(PackageCountry packageCountry, bool needRadiactive)
        {
            List<CountryEnum> listCountry = new List<CountryEnum>();
            foreach (var country in LevelSettings.CountryData)
            {
                if (country.Country == packageCountry.Country) continue;

                if(needRadiactive)
                {
                    if (country.canRadiactivity)
                        listCountry.Add(country.Country);
                }
                else
                {
                    listCountry.Add(country.Country);
                }

            }

            // When no candidate remains, Country keeps its default Country1 and the text is still
            // built from it.
            if (listCountry.Count() != 0)
            {
                int countryNumber = UnityEngine.Random.Range(0, listCountry.Count());
                Country = listCountry[countryNumber];
            }
            
        }
    }

    [Serializable]
    public class PackageTypeDelivery
    {
        public TypeDeliveryEnum TypeDelivery;
        public bool Active;
        public bool Error;
        public Sprite texture;
        public SpriteRenderer ImageObject;
        /// <summary>
        /// ErrorClearType marks a type error that is not expressed through a disallowed type.
        /// </summary>
        public bool ErrorClearType;

        public PackageTypeDelivery(PackageCountry country, List<PackageInformation.Error> Errors)
        {
            Active = true;

            if (ThereIsError(PackageInformation.Error.TypeDelivery, Errors))
                Error = true;
            else Error = false;

            GetTypeDelivery(country, Errors);

            texture = GetTextureByTypeDelivery(TypeDelivery);
        }

        /// <summary>
        /// Finds the GameHelper scene object by name on every call and throws if it or a matching
        /// image is missing; when several images share the type, one is chosen at random.
        /// </summary>
        private Sprite GetTextureByTypeDelivery(TypeDeliveryEnum typeDelivery)
        {
            var gObject = GameObject.Find("GameHelper");
            if (gObject == null) throw new NotImplementedException("Не найден объект на карте GameHelper");

            var gameHelper = gObject.GetComponent<GameHelper>();

            IEnumerable<GameHelper.TypeDeliveryImage> deliveryImages = gameHelper.typeDeliveryImages.Where(cust => cust.typeDelivery == typeDelivery);

            if (deliveryImages.Count() > 0)
            {
                var indexRandomImage = UnityEngine.Random.Range(0, deliveryImages.Count());
                return deliveryImages.ElementAtOrDefault(indexRandomImage).texture;
            }
            else throw new NotImplementedException("Не найдена картинка для типа доcтавки " + typeDelivery.ToString());
        }

        /// <summary>
        /// Returns without choosing when the country has no CountrySettings entry, leaving Air.
        /// With an error, a difficulty roll can set ErrorClearType and keep the default type
        /// instead of picking a disallowed one.
        /// </summary>
        private void GetTypeDelivery(PackageCountry country, List<PackageInformation.Error> Errors)
        {
            CountrySettings.CountryData countryData = CountrySettings.GetCountryData(country);
            if (countryData == null) return;

            if (Error)
            {
                if(DifficultySettings.ChanceErrorTypeDeliveryClear())
                {
                    ErrorClearType = true;
                    return;
                }

                GetErrorTypeDelivery(countryData, Errors);
            }
            else GetTypeDelivery(countryData, Errors);
        }

        /// <summary>
        /// A planned weight or weight-sticker error forces Air when the country allows it, because
        /// PackageWeight clears both weight errors for every other delivery type.
        /// </summary>
        private void GetTypeDelivery(CountrySettings.CountryData data, List<PackageInformation.Error> Errors)
        {
            bool anybugWeight = ThereIsError(PackageInformation.Error.Weight, Errors);
            if (!anybugWeight) anybugWeight = ThereIsError(PackageInformation.Error.WeightStickers, Errors);
            

            if (data != null && data.OnlyTypeDelivery != null)
            {
                if (anybugWeight)
                {
                    foreach (var type in data.OnlyTypeDelivery)
                        if (type == TypeDeliveryEnum.Air)
                        {
                            TypeDelivery = TypeDeliveryEnum.Air;
                            return;
                        }
                }

                // With a restriction list, picks uniformly from it; Air is forced above only when
                // it is listed.
                var indexTypeRand = UnityEngine.Random.Range(0, data.OnlyTypeDelivery.Count());
                TypeDelivery = data.OnlyTypeDelivery.ElementAtOrDefault(indexTypeRand);
            }
            else
            {
                if (anybugWeight)
                    TypeDelivery = TypeDeliveryEnum.Air;
                else TypeDelivery = (TypeDeliveryEnum)UnityEngine.Random.Range(0, 3);
            }
        }

        /// <summary>
        /// Collects delivery types missing from the country's OnlyTypeDelivery list. A country with
        /// no list allows everything, so nothing is collected; then ErrorClearType is set and a
        /// valid type is chosen instead.
        /// </summary>
        private void GetErrorTypeDelivery(CountrySettings.CountryData data, List<PackageInformation.Error> Errors)
        {
            bool anybugWeight = ThereIsError(PackageInformation.Error.Weight, Errors);

            var allTypes = Enum.GetValues(typeof(TypeDeliveryEnum));
            List<TypeDeliveryEnum> exceptTypes = new List<TypeDeliveryEnum>();

            foreach (TypeDeliveryEnum type in allTypes)
            {
                bool add = true;

                if (data.OnlyTypeDelivery == null) continue;

                foreach (var allowedType in data.OnlyTypeDelivery)
                {
                    if(type == allowedType)
                    {
                        add = false;
                    }
                }

                if (add) exceptTypes.Add(type);
            }

            if(exceptTypes.Count() == 0)
            {
                ErrorClearType = true;
                GetTypeDelivery(data, Errors);
                return;
            }

            TypeDelivery = exceptTypes[UnityEngine.Random.Range(0, exceptTypes.Count())];
        }
    }

    [Serializable]
    public class PackageWeight
    {
        public float Weight;
        public float RoundWeight;
        public bool Active;
        public bool Error;
        public bool ErrorStickers;
        public string Text;
        public Text TextObject;
        public List<Sticker> Stickers;

        /// <summary>
        /// Must run after PackageTypeDelivery, since only Air packages get checked weights and
        /// stickers.
        /// </summary>
        public PackageWeight(PackageTypeDelivery typeDelivery, PackageInformation.TypeOfPackage typeOfPackage, List<PackageInformation.Error> Errors)
        {
            if (!DifficultySettings.ItUseInThatLvl("Weight"))
            {
                Active = false;
                return;
            }
            Active = true;

            if (ThereIsError(PackageInformation.Error.Weight, Errors))
                Error = true;
            else Error = false;
            if (ThereIsError(PackageInformation.Error.WeightStickers, Errors))
                ErrorStickers = true;
            else ErrorStickers = false;

            Stickers = new List<Sticker>();

            GetWeight(typeDelivery, typeOfPackage);
            Text = LanguageScript.GetTextByLanguage("Weight") + ": " + Weight;
        }

        private void GetWeight(PackageTypeDelivery typeDelivery, PackageInformation.TypeOfPackage typeOfPackage)
        {
            // Defaults to 1..10 unless LevelSettings.MinMaxWeightData has an entry for this
            // package type; if several match, the last one wins.
            float MinWeight = 1, MaxWeight = 10;

            foreach (var item in LevelSettings.MinMaxWeightData)
            {
                if (item.Package == typeOfPackage)
                {
                    MinWeight = item.min;
                    MaxWeight = item.max;
                }
            }

            // Non-air packages never carry a weight error: both flags are cleared and the weight
            // is drawn from a widened band, e.g. about 0.67..15 for the default 1..10. It is left
            // unrounded and gets no stickers.
            if(typeDelivery.TypeDelivery != TypeDeliveryEnum.Air)
            {
                Error = false;
                ErrorStickers = false;
                Weight = UnityEngine.Random.Range(MinWeight / 1.5f, MaxWeight * 1.5f);
                return;
            }

            // An error weight exceeds the maximum by at least 1, so with max 10 it lies in 11..20.
            // A valid weight stays in min..max.
            if (Error)
                Weight = UnityEngine.Random.Range(MaxWeight + 1, MaxWeight * 2);
            else Weight = UnityEngine.Random.Range(MinWeight, MaxWeight);

            // Rounded to two decimals before RoundWeight is derived from it.
            TakeClearWeight();

            // Stickers are added whenever a sticker error is planned, or when the level uses
            // "WeightStickers" and the package is not Mail.
            if(ErrorStickers)
            {
                SetRoundWeight();
                SetStickers();
            }
            else if(DifficultySettings.ItUseInThatLvl("WeightStickers") && typeOfPackage != PackageInformation.TypeOfPackage.Mail)
            {
                SetRoundWeight();
                SetStickers();
            }
        }

        private void TakeClearWeight()
        {
            Weight = (float)Math.Round(Weight, 2);
        }

        /// <summary>
        /// A sticker error builds the set for a wrong total from GetErrorRoundWeight; otherwise the
        /// stickers add up to RoundWeight.
        /// </summary>
        private void SetStickers()
        {
            if (ErrorStickers)
            {
                GetStickersForWeight(GetErrorRoundWeight());
            }
            else GetStickersForWeight(RoundWeight);
        }

        /// <summary>
        /// Draws chance from 0..lvl−1. Below 10 gives a large deviation, 10..20 a small one, and
        /// anything above 20 returns 0, which GetStickersForWeight turns into no stickers at all.
        /// </summary>
        private float GetErrorRoundWeight()
        {
            int lvl = DifficultySettings.LvlErrorStickersWeight();
            var chance = UnityEngine.Random.Range(0, lvl);

            // Upward case adds 0.5, 1 or 1.5. Downward case subtracts RoundWeight divided by 1 or
            // 2 (rounded to even) plus 0, 0.5, 1 or 1.5. With RoundWeight 8, divisor 2 and extra
            // 0.5 the result is 8 − 4 − 0.5 = 3.5; divisor 1 drops to 0 or below and is clamped to
            // 0.5.
            if (chance < 10)
            {
                if (UnityEngine.Random.Range(0, 2) == 1)
                {
                    float roundNumber = 0;

                    chance = UnityEngine.Random.Range(1, 4);
                    if (chance == 1) roundNumber = 0.5f;
                    if (chance == 2) roundNumber = 1f;
                    if (chance == 3) roundNumber = 1.5f;


                    return RoundWeight + roundNumber;
                }
                else
                {
                    float roundNumber = 0;

                    chance = UnityEngine.Random.Range(0, 4);
                    if (chance == 1) roundNumber = 0.5f;
                    if (chance == 2) roundNumber = 1f;
                    if (chance == 3) roundNumber = 1.5f;

                    float round = RoundWeight - (float)Math.Round(RoundWeight / UnityEngine.Random.Range(1, 3), 0) - roundNumber;
                    // The clamps keep the target positive and different from RoundWeight, which is
                    // a whole number.
                    if (round <= 0) round = 0.5f;
                    if (round == RoundWeight) round = RoundWeight + 0.5f;

                    return round;
                }
            }
            else if(chance <= 20)
            {
                // Small deviation: ±0.5 or ±1, with the same clamps on the downward side.
                if (UnityEngine.Random.Range(0, 2) == 1)
                {
                    float roundNumber = 0;

                    chance = UnityEngine.Random.Range(0, 2);
                    if (chance == 0) roundNumber = 0.5f;
                    else roundNumber = 1f;

                    return RoundWeight + roundNumber;
                }
                else
                {
                    float roundNumber = 0;

                    chance = UnityEngine.Random.Range(0, 2);
                    if (chance == 1) roundNumber = 0.5f;
                    else roundNumber = 1f;

                    float round = RoundWeight - roundNumber;
                    if (round <= 0) round = 0.5f;
                    if (round == RoundWeight) round = RoundWeight + 0.5f;

                    return round;
                }
            }

            return 0;
        }

        /// <summary>
        /// Builds a sticker set that sums exactly to roundWeight. Each round picks among the
        /// stickers not heavier than the remainder with probability proportional to their Weight,
        /// subtracts it and drops stickers now too heavy. Example with stickers 0.5, 1 and 2 and
        /// target 3.5: the total is 3.5, a roll of 2.0 passes the cumulative sums 0.5 and 1.5 and
        /// stops at 2, leaving 1.5 with 0.5 and 1 still available.
        /// </summary>
        private void GetStickersForWeight(float roundWeight)
        {
            List<GameHelper.WeightStickers> availableWeightStickers = SetWeightStickers(roundWeight);

            // The loop ends only when the remainder reaches exactly 0; if it stays positive but no
            // sticker fits, the list is empty, nothing is added and the exception below is thrown.
            while (roundWeight != 0)
            {
                bool add = false;
                float maxWeight = GetMaxWeightsStickers(availableWeightStickers);
                float weight = 0;

                float randomWeight = UnityEngine.Random.Range(0f, maxWeight);

                foreach (var weightSticker in availableWeightStickers)
                {
                    weight += weightSticker.Weight;

                    if (weight >= randomWeight)
                    {
                        // Takes a free pooled instance of the sticker's prefab from PoolObject
                        // rather than the prefab itself.
                        Stickers.Add(PoolObject.GetFreeGameObject(weightSticker.Sticker.gameObject).GetComponent<Sticker>());

                        roundWeight -= weightSticker.Weight;
                        add = true;

                        DeleteOverflowWeightStickers(availableWeightStickers, roundWeight);

                        break;
                    }
                }


                if (!add)
                {
                    throw new NotImplementedException("Не найден стикер на вес");
                }
            }
        }

        /// <summary>
        /// Collects first and removes afterwards, because removing from a List while enumerating it
        /// with foreach throws.
        /// </summary>
        private void DeleteOverflowWeightStickers(List<GameHelper.WeightStickers> weightStickers, float roundWeight)
        {
            List<GameHelper.WeightStickers> startDeleteStickers = new List<GameHelper.WeightStickers>();
            foreach (var weightSticker in weightStickers)
            {
                if (weightSticker.Weight > roundWeight) startDeleteStickers.Add(weightSticker);
            }

            foreach (var weightSticker in startDeleteStickers)
            {
                weightStickers.Remove(weightSticker);
            }
        }

        private float GetMaxWeightsStickers(List<GameHelper.WeightStickers> weightStickers)
        {
            float totalWeight = 0;
            foreach (var weightSticker in weightStickers)
            {
                totalWeight += weightSticker.Weight;
            }

            return totalWeight;
        }

        /// <summary>
        /// Returns a new list, so later removals leave gameHelper.weightStickers untouched. Looks
        /// up GameHelper by name and throws if it is absent.
        /// </summary>
        private List<GameHelper.WeightStickers> SetWeightStickers(float roundWeight)
        {
            List<GameHelper.WeightStickers> availableWeightStickers = new List<GameHelper.WeightStickers>();

            var gObject = GameObject.Find("GameHelper");
            if (gObject == null) throw new NotImplementedException("Не найден объект на карте GameHelper");

            var gameHelper = gObject.GetComponent<GameHelper>();

            foreach (var weight in gameHelper.weightStickers)
            {
                if (weight.Weight <= roundWeight)
                {
                    availableWeightStickers.Add(weight);
                }
            }

            return availableWeightStickers;
        }

        /// <summary>
        /// Ceiling of the rounded weight, e.g. 3.27 becomes 4; this is the total the correct
        /// stickers show.
        /// </summary>
        public void SetRoundWeight()
        {
            RoundWeight = (float)Math.Ceiling(Weight);
        }

        /// <summary>
        /// Recomputes the sum of every attached sticker's kg, rounded to two decimals, and sets
        /// ErrorStickers whenever it differs from RoundWeight, so the flag follows the current
        /// stickers rather than the planned error. Expects Stickers to exist, which holds only for
        /// an active weight.
        /// </summary>
        public void AddSticker(Sticker sticker)
        {
            float newWeight = 0;

            Stickers.Add(sticker);

            foreach (var s in Stickers)
            {
                newWeight += s.kg;
            }

            newWeight = (float)Math.Round(newWeight, 2);

            if (newWeight == RoundWeight)
                ErrorStickers = false;
            else ErrorStickers = true;
        }

        /// <summary>
        /// Same check as AddSticker after the removal; returns without change when Stickers was
        /// never created.
        /// </summary>
        public void DeleteSticker(Sticker sticker)
        {
            float newWeight = 0;

            if (Stickers == null) return;

            Stickers.Remove(sticker);

            foreach (var s in Stickers)
            {
                newWeight += s.kg;
            }

            newWeight = (float)Math.Round(newWeight, 2);

            if (newWeight == RoundWeight)
                ErrorStickers = false;
            else ErrorStickers = true;
        }
    }

    [Serializable]
    public class PackageBarcode
    {
        public string Barcode;
        public bool Active;
        public string Text;
        public Text TextObject;

        public PackageBarcode(List<PackageInformation.Error> Errors, bool needBarcode)
        {
            Barcode = string.Empty;
            Active = true;

            if(!needBarcode)
            {
                Active = false;
                return;
            }

            char[] allBarcodeChar = new char[] { '▎', '▍', '▋', '▊' };
            int countToCreate = 20;
            int randBarcodeNymber = 0;

            // The loop bound is inclusive, so 21 glyphs are produced, each uniformly one of four.
            for (int i = 0; i <= countToCreate; i++)
            {
                randBarcodeNymber = UnityEngine.Random.Range(0, allBarcodeChar.Length);
                Barcode += allBarcodeChar[randBarcodeNymber];
            }

            Text = Barcode;
        }
    }

    [Serializable]
    public class PackageProducts
    {
        public OtherSettings.Product Product;
        public bool Active;
        public bool Error;
        public string Text;
        public Text TextObject;
        public GameObject ProductObject;

        public PackageProducts(PackageCountry country, List<PackageInformation.Error> Errors)
        {
            if(!DifficultySettings.ItUseInThatLvl("Products"))
            {
                Active = false;
                return;
            }

            Active = true;
            if (ThereIsError(PackageInformation.Error.Product, Errors))
                Error = true;
            else Error = false;

            GetProductByCountry(country);

            SetProductObject();
            Text = LanguageScript.GetTextByLanguage("Product") + ": " + LanguageScript.GetTextByLanguage(Product.Name.ToString());
        }

        private void SetProductObject()
        {
            ProductObject = PoolObject.GetFreeGameObject(Product.gameObject);
        }

        private void GetProductByCountry(PackageCountry country)
        {
            CountrySettings.CountryData countryData = CountrySettings.GetCountryData(country);
            if (Error) GetErrorProduct(countryData);
            else GetProduct(countryData);
        }

        /// <summary>
        /// Copies LevelSettings.Products so that removing the country's ExceptProducts leaves the
        /// level list intact, then picks uniformly from what remains. Expects the country to have
        /// CountrySettings data.
        /// </summary>
        private void GetProduct(CountrySettings.CountryData data)
        {
            List<OtherSettings.Product> allProduct = LevelSettings.Products.ToList();

            if(data.ExceptProducts != null)
            {
                foreach (var pr in data.ExceptProducts)
                {
                    allProduct.Remove(pr);
                }
            }

            Product = allProduct.ToArray()[UnityEngine.Random.Range(0, allProduct.Count)];
        }

        /// <summary>
        /// A wrong product is one on the country's ExceptProducts list; when the country excludes
        /// nothing, Error is cleared and an allowed product is picked.
        /// </summary>
        private void GetErrorProduct(CountrySettings.CountryData data)
        {
            List<OtherSettings.Product> exceptProducts = new List<OtherSettings.Product>();
            if(data.ExceptProducts != null)
            {
                foreach (var pr in data.ExceptProducts)
                {
                    exceptProducts.Add(pr);
                }
            }

            if(exceptProducts.Count == 0)
            {
                Error = false;
                GetProduct(data);
                return;
            }

            Product = exceptProducts.ToArray()[UnityEngine.Random.Range(0, exceptProducts.Count)];
        }
    }

    [Serializable]
    public class PackageRadioactivity
    {
        public float Radioactivity;
        public bool Active;
        public bool Error;
        public string Text;
        public Text TextObject;

        public PackageRadioactivity(PackageCountrySender country, List<PackageInformation.Error> Errors)
        {

            CountrySettings.CountryData countryData = CountrySettings.GetCountryData(country);
            if (countryData == null) return;

            // A sender that cannot be radioactive gets a reading in 0..1 with Error false and Text
            // left null, whatever errors were planned.
            if (!countryData.canRadiactivity)
            {
                Active = true;
                Radioactivity = UnityEngine.Random.Range(0, 1f);
                return;
            }

            if (ThereIsError(PackageInformation.Error.Radioactivity, Errors))
                Error = true;
            else Error = false;

            Active = true;
            // Error readings lie in 20..500 and normal ones in 0..3; the text shows the raw float.
            if (Error)
            {
                Radioactivity = UnityEngine.Random.Range(20f, 500f);
            }
            else
            {
                Radioactivity = UnityEngine.Random.Range(0f, 3f);
            }

            Text = LanguageScript.GetTextByLanguage("Radioactivity") + ": " + Radioactivity;
        }
    }

    [Serializable]
    public class PackagePart
    {
        public PackageGroup.Group Group;
        public bool Active;
        public string Text;
        public Text TextObject;

        public PackagePart(CreateNFillText PackageData)
        {
            if(!DifficultySettings.ItUseInThatLvl("GroupPart"))
            {
                Active = false;
                return;
            }

            if(!PackageGroup.NeedAddToPackage())
            {
                Active = false;
                return;
            }


            Active = true;
            Group = PackageGroup.GetRandomPackage();
            if(Group == null)
            {
                Active = false;
                return;
            }

            // The returned slot number is 1-based, hence the −1 when storing this part and its
            // CreateNFillText data in the group's two arrays. For group id "ab" in slot 2 of 4 the
            // text ends in "AB-2/4".
            int indexPackage = PackageGroup.GetFreeNumberFromGroup(Group);
            Group.allPackages[indexPackage - 1] = this;
            Group.allPackagesData[indexPackage - 1] = PackageData;

            Text = LanguageScript.GetTextByLanguage("Part") + ": " + Group.id.ToUpper() + "-" + indexPackage.ToString() + "/" + Group.allPackages.Count();
        }
    }

    [Serializable]
    public class PackageCall
    {
        public string Number;
        public bool Active;
        public bool Error;
        public SpriteRenderer ImageObject;
        public PhoneText[] PhoneTexts;
        public float Pitch;

        public PackageCall(PackageInformation.Data box, PackageProducts Product, List<PackageInformation.Error> Errors)
        {
            if (!box.Barcode.Active)
            {
                Active = false;
                return;
            }

            if(!DifficultySettings.ChancePhoneNumber())
            {
                Active = false;
                return;
            }

            if (!DifficultySettings.ItUseInThatLvl("Phone"))
            {
                Active = false;
                return;
            }

            if (ThereIsError(PackageInformation.Error.Phone, Errors))
                Error = true;
            else Error = false;

            // Int Range excludes the top, so the number has six digits, 777000..999998, and "G"
            // formats it as plain digits.
            int num = UnityEngine.Random.Range(777000, 999999);
            Number = num.ToString("G");
            Active = true;

            GetPhoneTexts(Product);
        }

        /// <summary>
        /// Chooses among LevelSettings.PhoneTexts entries that have no product or match this
        /// product, then uses the No lines for an error call and the Yes lines otherwise. With no
        /// candidate, PhoneTexts stays an empty array and Pitch stays 0.
        /// </summary>
        private void GetPhoneTexts(PackageProducts product)
        {
            PhoneTexts = new PhoneText[0];

            IEnumerable<PhoneTexts> phoneTexts = LevelSettings.PhoneTexts.Where(cust => cust.Product == null || cust.Product == product.Product);
            if(phoneTexts.Count() > 0)
            {
                var indexRand = UnityEngine.Random.Range(0, phoneTexts.Count());
                var randText = phoneTexts.ElementAtOrDefault(indexRand);

                Pitch = randText.Pitch;

                if (Error) PhoneTexts = randText.No.ToArray();
                else PhoneTexts = randText.Yes.ToArray();
            }
        }
    }

    [Serializable]
    public class PackageAddress
    {
        public OtherSettings.Address Address;
        public bool Active;
        public bool Error;
        public string Text;
        public Text TextObject;

        public PackageAddress(PackageCountry country, List<PackageInformation.Error> Errors)
        {
            if(!DifficultySettings.ItUseInThatLvl("Address"))
            {
                Active = false;
                return;
            }

            Active = true;

            if (ThereIsError(PackageInformation.Error.Address, Errors))
                Error = true;
            else Error = false;

            GetAddressByCountry(country);

            Text = LanguageScript.GetTextByLanguage("Address") + ": " + LanguageScript.GetTextByLanguage(Address.Area) + ", " + LanguageScript.GetTextByLanguage(Address.Street) + ", " + UnityEngine.Random.Range(1, 300) + ", " + UnityEngine.Random.Range(1, 300);
        }

        private void GetAddressByCountry(PackageCountry country)
        {
            CountrySettings.CountryData countryData = CountrySettings.GetCountryData(country);

            if (Error) GetErrorAddress(countryData);
            else GetAddress(countryData);
        }

        /// <summary>
        /// A wrong address is any address of another country in LevelSettings.CountryData; if there
        /// are none, Error is cleared and a correct address is used.
        /// </summary>
        private void GetErrorAddress(CountrySettings.CountryData data)
        {
            List<OtherSettings.Address> allAddress = new List<OtherSettings.Address>();

            foreach (var country in LevelSettings.CountryData)
            {
                if(country.Country != data.Country)
                {
                    foreach (var address in country.Addresses)
                    {
                        allAddress.Add(address);
                    }
                }
            }

            if(allAddress.Count() == 0)
            {
                Error = false;
                GetAddress(data);
                return;
            }

            Address = allAddress[UnityEngine.Random.Range(0, allAddress.Count())];
        }

        /// <summary>
        /// Picks uniformly from the country's own addresses and expects that list to exist.
        /// </summary>
        private void GetAddress(CountrySettings.CountryData data)
        {
            Address = data.Addresses[UnityEngine.Random.Range(0, data.Addresses.Count())];
        }
    }

    [Serializable]
    public class PackageShippingDocuments
    {
        public DocumentsNumber Number;
        public DocumentsDateDelivery DateDelivery;
        public DocumentsCountry Country;
        public DocumentsTypeDelivery TypeDelivery;
        public DocumentsPhone Phone;

        public PackageShippingDocuments(PackageInformation.Data box, List<PackageInformation.Error> Errors)
        {
            if(!DifficultySettings.ItUseInThatLvl("Documents"))
            {
                return;
            }

            if(!box.Barcode.Active)
            {
                return;
            }

            // Each document part reads the matching package part; DocumentsPhone receives the
            // whole call so it can copy its Active state.
            Number = new DocumentsNumber(box.Number.Number, Errors);
            DateDelivery = new DocumentsDateDelivery(box.Date.Data, Errors);
            Country = new DocumentsCountry(box.Country, Errors);
            TypeDelivery = new DocumentsTypeDelivery(box.TypeDelivery, Errors);
            Phone = new DocumentsPhone(box.Call);
        }

        [Serializable]
        public class DocumentsNumber
        {
            public string Number;
            public bool Active;
            public bool Error;

            public DocumentsNumber(string PackageNumber, List<PackageInformation.Error> Errors)
            {
                Active = true;

                if (ThereIsError(PackageInformation.Error.NumberDoc, Errors))
                    Error = true;
                else Error = false;

                if (Error) Number = GetErrorNumber(PackageNumber);
                else Number = PackageNumber;
            }

            /// <summary>
            /// randNumber falls in 0..countLvl+9, so countLvl decides how many distortion bands
            /// below can be reached; with countLvl 20 only the first three can occur. Values of 60
            /// or more return the package number unchanged.
            /// </summary>
            private string GetErrorNumber(string packageNumber)
            {
                int countLvl = DifficultySettings.GetLvlErrorDocumentNumber();
                string result = packageNumber;

                int randNumber = UnityEngine.Random.Range(0, countLvl + 10);

                // Band 0–9 gives a completely new hexadecimal number. The writes to the Number
                // field in these branches are overwritten by the constructor.
                if(randNumber < 10)
                {
                    int number = UnityEngine.Random.Range(1000000, 999999999);
                    Number = Convert.ToString(number, 16);
                    result = Number.ToUpper();
                }
                else if(randNumber < 20)
                {
                    // Band 10–19 keeps the first half of the number and adds half-length random
                    // hex before or after it; a 5-digit number has half length 2, giving 4
                    // characters.
                    result = packageNumber.Substring(0, packageNumber.Length / 2);
                    int number = UnityEngine.Random.Range(1000000, 999999999);

                    if(UnityEngine.Random.Range(0,2) == 0)
                    {
                        Number = result + Convert.ToString(number, 16).Substring(0, packageNumber.Length / 2);
                    }
                    else
                    {
                        Number = Convert.ToString(number, 16).Substring(0, packageNumber.Length / 2) + result;
                    }
                    result = Number.ToUpper();
                }
                else if(randNumber < 30)
                {
                    // Bands 20–39 apply three or four character swaps, since count is 2 or 3 and
                    // the loop bound is inclusive.
                    int count = UnityEngine.Random.Range(2, 4);
                    for (int i = 0; i <= count; i++)
                    {
                        result = GetRandomUnsimillar(result, packageNumber);
                    }
                }
                else if(randNumber < 40)
                {
                    int count = UnityEngine.Random.Range(2, 4);
                    for (int i = 0; i <= count; i++)
                    {
                        result = GetRandomSimillar(result, packageNumber);
                    }
                }
                else if(randNumber < 50)
                {
                    // Band 40–49 is a single swap like GetRandomUnsimillar, and band 50–59 is one
                    // GetRandomSimillar call.
                    int numbAlph = UnityEngine.Random.Range(0, packageNumber.Length);
                    string punc = packageNumber.ToCharArray()[numbAlph].ToString();
                    string[] alph = new string[] { "Q", "W", "E", "R", "T", "Y", "U", "I", "O", "P",
                                                    "A", "S", "D", "F", "G", "H", "J", "K", "L",
                                                    "Z", "X", "C", "V", "B", "N", "M",
                                                    "1","2","3","4","5","6","7","8","9","0"};
                    string change = alph[UnityEngine.Random.Range(0, alph.Length)];
                    result = result.Replace(punc, change);
                }
                else if(randNumber < 60)
                {
                    result = GetRandomSimillar(result, packageNumber);
                }

                return result;
            }

            /// <summary>
            /// Picks a character of the original package number and replaces every occurrence of it
            /// in result with a random letter or digit. The pick can equal its replacement, or be
            /// absent from result after earlier swaps, so a call may leave result unchanged.
            /// </summary>
            private string GetRandomUnsimillar(string result, string packageNumber)
            {
                int numbAlph = UnityEngine.Random.Range(0, packageNumber.Length);
                string punc = packageNumber.ToCharArray()[numbAlph].ToString();

                string[] alph = new string[] { "Q", "W", "E", "R", "T", "Y", "U", "I", "O", "P",
                                                    "A", "S", "D", "F", "G", "H", "J", "K", "L",
                                                    "Z", "X", "C", "V", "B", "N", "M",
                                                    "1","2","3","4","5","6","7","8","9","0"};

                string change = alph[UnityEngine.Random.Range(0, alph.Length)];
                result = result.Replace(punc, change);
                return result;
            }

            /// <summary>
            /// Finds the chosen character's position in alph and replaces it using the same
            /// position in alph1 or alph2, chosen 50/50. The three tables each hold 36 entries in
            /// parallel, and the lookup relies on the package number being uppercase hex so the
            /// character is always found.
            /// </summary>
            private string GetRandomSimillar(string result, string packageNumber)
            {
                int numbAlph = UnityEngine.Random.Range(0, packageNumber.Length);
                string punc = packageNumber.ToCharArray()[numbAlph].ToString();

                string[] alph = new string[] { "Q", "W", "E", "R", "T", "Y", "U", "I", "O", "P",
                                                    "A", "S", "D", "F", "G", "H", "J", "K", "L",
                                                    "Z", "X", "C", "V", "B", "N", "M",
                                                    "1","2","3","4","5","6","7","8","9","0"};

                string[] alph1 = new string[] { "O", "V", "3", "P", "I", "V", "N", "T", "0", "R", "4", "5", "O", "P", "C", "N", "I", "Y", "I", "N", "Y"
                                                                    , "O", "W", "P", "M", "N", "L", "Z", "8", "A", "S", "8", "T", "H", "0", "O" };

                string[] alph2 = new string[] { "0", "U", "K", "B", "1", "W", "H", "1", "Q", "B", "X", "C", "0", "E", "Q", "K", "1", "X", "1", "I", "K"
                                                                    , "G", "U", "8", "H", "H", "I", "S", "E", "A", "6", "G", "1", "3", "Q", "Q" };

                int i = 0;
                foreach (string a in alph)
                {
                    if (a == punc) break;
                    i++;
                }

                if (UnityEngine.Random.Range(0, 2) == 0) result = result.Replace(punc, alph1[i]);
                else result = result.Replace(punc, alph2[i]);

                return result;
            }
        }

        [Serializable]
        public class DocumentsCountry
        {
            public string Country;
            public bool Active;
            public bool Error;

            public DocumentsCountry(PackageCountry PackageCountry, List<PackageInformation.Error> Errors)
            {
                Active = true;

                if (ThereIsError(PackageInformation.Error.CountryDoc, Errors))
                    Error = true;
                else Error = false;

                if (Error) Country = LanguageScript.GetTextByLanguage("Country") + ": " + LanguageScript.GetTextByLanguage(GetErrorCountry(PackageCountry).ToString());
                else Country = LanguageScript.GetTextByLanguage("Country") + ": " + LanguageScript.GetTextByLanguage(PackageCountry.Country.ToString());
            }

            /// <summary>
            /// Chooses from every CountryEnum value except the package's, not only the countries in
            /// the level: with Country2 it is one of Country1, Country3 or Country4.
            /// </summary>
            private CountryEnum GetErrorCountry(PackageCountry packageCountry)
            {
                List<CountryEnum> errorCountry = new List<CountryEnum>();

                foreach (int country in Enum.GetValues(typeof(CountryEnum)))
                {
                    if (country != (int)packageCountry.Country) errorCountry.Add((CountryEnum)country);
                }

                return errorCountry[UnityEngine.Random.Range(0, errorCountry.Count())];
            }
        }

        [Serializable]
        public class DocumentsTypeDelivery
        {
            public Sprite TypeDelivery;
            public bool Active;
            public bool Error;

            public DocumentsTypeDelivery(PackageTypeDelivery PackageTypeDelivery, List<PackageInformation.Error> Errors)
            {
                Active = true;

                if (ThereIsError(PackageInformation.Error.TypeDeliveryDoc, Errors))
                    Error = true;
                else Error = false;

                // An error picks any GameHelper image whose type differs from the package's type.
                if (Error)
                {
                    List<Sprite> types = new List<Sprite>();

                    var gObject = GameObject.Find("GameHelper");
                    if (gObject == null) throw new NotImplementedException("Не найден объект на карте GameHelper");

                    var gameHelper = gObject.GetComponent<GameHelper>();
                    foreach (var type in gameHelper.typeDeliveryImages)
                    {
                        if (type.typeDelivery != PackageTypeDelivery.TypeDelivery)
                            types.Add(type.texture);
                    }

                    TypeDelivery = types[UnityEngine.Random.Range(0, types.Count())];
                }
                else TypeDelivery = PackageTypeDelivery.texture;
            }
        }

        [Serializable]
        public class DocumentsDateDelivery
        {
            public string Date;
            public bool Active;
            public bool Error;

            public DocumentsDateDelivery(DateTime PackageDateDelivery, List<PackageInformation.Error> Errors)
            {
                Active = true;

                if (ThereIsError(PackageInformation.Error.DateDoc, Errors))
                    Error = true;
                else Error = false;

                if (Error)
                {
                    GetErrorDate(PackageDateDelivery);
                }
                else Date = LanguageScript.GetTextByLanguage("DeliveryDate") + ": " + LanguageScript.TextFormatData(PackageDateDelivery);
            }

            /// <summary>
            /// Shifts the package date, half the time later by 1–30 days, 1–11 months or both, and
            /// otherwise earlier in the same pattern, so the printed date differs from the
            /// package's.
            /// </summary>
            private void GetErrorDate(DateTime packageDateDelivery)
            {
                DateTime date = packageDateDelivery;

                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        date = date.AddDays(UnityEngine.Random.Range(1, 31));
                    }
                    else if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        date = date.AddMonths(UnityEngine.Random.Range(1, 12));
                    }
                    else
                    {
                        date = date.AddDays(UnityEngine.Random.Range(1, 31));
                        date = date.AddMonths(UnityEngine.Random.Range(1, 12));
                    }
                }
                else
                {
                    if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        date = date.AddDays(UnityEngine.Random.Range(-1, -31));
                    }
                    else if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        date = date.AddMonths(UnityEngine.Random.Range(-1, -12));
                    }
                    else
                    {
                        date = date.AddDays(UnityEngine.Random.Range(-1, -31));
                        date = date.AddMonths(UnityEngine.Random.Range(-1, -12));
                    }
                }

                Date = LanguageScript.GetTextByLanguage("DeliveryDate") + ": " + LanguageScript.TextFormatData(date);
            }
        }

        [Serializable]
        public class DocumentsPhone
        {
            public string Number;
            public bool Active;

            public DocumentsPhone(PackageCall packageCall)
            {
                if (packageCall.Active)
                {
                    Active = true;
                }
                else
                {
                    Active = false;
                    return;
                }

                Number = LanguageScript.GetTextByLanguage("Mobile number") + ": " + packageCall.Number;
            }
        }
    }

    /// <summary>
    /// Destination and sender countries; Country1, the first value, is what an unassigned Country
    /// field holds.
    /// </summary>
    public enum CountryEnum
    {
        Country1,
        Country2,
        Country3,
        Country4
    }

    /// <summary>
    /// Air is the first value, so an unassigned TypeDelivery reads as Air.
    /// </summary>
    public enum TypeDeliveryEnum
    {
        Air,
        Car,
        Railroad,
        PigeonExpress
    }

    /// <summary>
    /// True when the list holds error at least once, so duplicates make no difference. A null list
    /// throws when enumerated.
    /// </summary>
    private static bool ThereIsError(PackageInformation.Error error, List<PackageInformation.Error> errors)
    {
        bool result = false;

        foreach (var err in errors)
        {
            if (err == error)
                result = true;
        }

        return result;
    }
}
