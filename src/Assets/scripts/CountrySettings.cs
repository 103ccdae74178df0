/*
 * Builds and looks up per-country delivery rules. SetData gets the country list from
 * DifficultySettings.GetCountryData. The two GetCountryData overloads scan
 * LevelSettings.CountryData and return the first entry whose Country matches the given recipient
 * or sender country. They return null when the list is unset or has no match.
 */
using System.Collections.Generic;
using UnityEngine;

public class CountrySettings : MonoBehaviour
{
    internal static List<CountryData> SetData()
    {
        return DifficultySettings.GetCountryData();
    }
    static void AddCountry(List<CountryData> result, PropertyPackage.CountryEnum country, int plusDayToDelivery, PropertyPackage.TypeDeliveryEnum[] typesOfDelivery, PackageInformation.TypeOfPackage[] typesOfPackage)
    {
        CountryData CD = new CountryData();
        CD.Country = country;
        CD.PlusDayToDelivery = plusDayToDelivery;
        CD.OnlyPackage = typesOfPackage;
        CD.OnlyTypeDelivery = typesOfDelivery;
    }
    static void AddCountry(List<CountryData> result, PropertyPackage.CountryEnum country, int plusDayToDelivery, PropertyPackage.TypeDeliveryEnum[] typesOfDelivery)
    {
        CountryData CD = new CountryData();
        CD.Country = country;
        CD.PlusDayToDelivery = plusDayToDelivery;
        CD.OnlyTypeDelivery = typesOfDelivery;
    }
    internal static CountryData GetCountryData(PropertyPackage.PackageCountry country)
    {
        if (LevelSettings.CountryData == null)
        {
            return null;
        }
        // Linear search; if two entries share a country, the first one wins.
        foreach (var item in LevelSettings.CountryData)
        {
            if (item.Country == country.Country)
            {
                return item;
            }
        }
        return null;
    }

    internal static CountryData GetCountryData(PropertyPackage.PackageCountrySender country)
    {
        if (LevelSettings.CountryData == null)
        {
            return null;
        }
        foreach (var item in LevelSettings.CountryData)
        {
            if (item.Country == country.Country)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Holds one country's rules. Fields that DifficultySettings.GetCountryData leaves unset keep
    /// their defaults: null arrays, 0 extra days and false.
    /// </summary>
    public class CountryData
    {
        public PropertyPackage.CountryEnum Country;
        // к каждой стране добавляет дней для доставки
        public int PlusDayToDelivery;
        /// <summary>
        /// Allowed package types; set only once the OnlyTypePackage feature is active for the
        /// level.
        /// </summary>
        public PackageInformation.TypeOfPackage[] OnlyPackage;
        /// <summary>
        /// Allowed delivery types; set only once the TypeDelivery feature is active for the level.
        /// </summary>
        public PropertyPackage.TypeDeliveryEnum[] OnlyTypeDelivery;
        // список запрещённых продуктов к доставке
        public OtherSettings.Product[] ExceptProducts;
        public OtherSettings.Address[] Addresses;
        /// <summary>
        /// Set true for Country2 from the Radioactivity start level in the campaign, or for one
        /// random country in the sandbox.
        /// </summary>
        public bool canRadiactivity;
    }
}
