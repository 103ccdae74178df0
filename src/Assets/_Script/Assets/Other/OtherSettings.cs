/*
 * Builds per-level data: package weight ranges, a product catalogue loaded from Resources prefabs,
 * addresses and phone dialogues read from XML files under Data/, the tools a player has unlocked,
 * and a random rule set for sandbox levels. Every entry point is static and reads shared state
 * from LevelSettings, DifficultySettings and GameSettings rather than from the component instance.
 * SearchProduct and the phone-text loader look products up in LevelSettings.Products, so that list
 * must be filled before phone texts are built. Levels below 1000 take unlocks from saved progress,
 * while 1000 and above get a random rule set instead.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Globalization;
using System.Xml;

public class OtherSettings : MonoBehaviour {
    /// <summary>
    /// Rule kinds that SetUsingAtSandBox picks from for a sandbox level.
    /// </summary>
    public enum TypeUsing {
        Weight,
        Products,
        Address,
        Radioactivity,
        TypeDelivery,
        OnlyTypePackage,
        Documents,
        GroupPart,
        Phone,
        WeightStickers,
        PlusDayToDelivery
    }

    /// <summary>
    /// Pairs a delivery type with a weight ceiling, filled through AddMaxWeight.
    /// </summary>
    public class TypeDeliveryMaxWeight
    {
        public float maxWeight;
        public PropertyPackage.TypeDeliveryEnum typeDelivery;
    }
    private static void AddMaxWeight(List<TypeDeliveryMaxWeight> result, PropertyPackage.TypeDeliveryEnum type, float maxWeight)
    {
        TypeDeliveryMaxWeight data = new TypeDeliveryMaxWeight();
        data.typeDelivery = type;
        data.maxWeight = maxWeight;
        result.Add(data);
    }

    public class TypePackageInformationMinMaxWeight
    {
        public PackageInformation.TypeOfPackage Package;
        public float min;
        public float max;
    }
    /// <summary>
    /// Returns ranges only when the Weight rule is active at this level, otherwise an empty list.
    /// Box gets 1 to 10 and Mail 0.05 to 0.9, and RoundBox (1 to 5) is added only when
    /// OnlyTypePackage is also active, so RoundBox has no entry otherwise.
    /// </summary>
    internal static List<TypePackageInformationMinMaxWeight> SetDataPackageInformationMinMaxWeight()
    {
        List<TypePackageInformationMinMaxWeight> result = new List<TypePackageInformationMinMaxWeight>();
        
        if (DifficultySettings.ItUseInThatLvl("Weight", false))
        {
            AddMinMaxWeight(result, PackageInformation.TypeOfPackage.Box, 1, 10);
            AddMinMaxWeight(result, PackageInformation.TypeOfPackage.Mail, 0.05f, 0.9f);
            if (DifficultySettings.ItUseInThatLvl("OnlyTypePackage", false))
            {
                AddMinMaxWeight(result, PackageInformation.TypeOfPackage.RoundBox, 1, 5);
            }
        }
        return result;
    }
    private static void AddMinMaxWeight(List<TypePackageInformationMinMaxWeight> result, PackageInformation.TypeOfPackage type, float min, float max)
    {
        TypePackageInformationMinMaxWeight data = new TypePackageInformationMinMaxWeight();
        data.Package = type;
        data.min = min;
        data.max = max;
        result.Add(data);
    }

    public class Product
    {
        public string Name;
        public GameObject gameObject;
    }
    /// <summary>
    /// Copies LevelSettings.Products with ToList and removes random entries until exactly the count
    /// from DifficultySettings remains, so survivors keep catalogue order. With 8 products and a
    /// count of 5, three random removals are made. The loop ends only on reaching that count, so
    /// the count must not exceed the catalogue size.
    /// </summary>
    internal static Product[] GetRandomProducts()
    {
        int count = DifficultySettings.GetCountExceptProductsByLvl();
        List < Product > result = LevelSettings.Products.ToList();
        while (result.Count() != count)
        {
            result.RemoveAt( Random.Range(0, result.Count()) );
        }

        return result.ToArray();
    }
    /// <summary>
    /// Builds the catalogue of eight named products. A name without a prefab is logged and left
    /// out, so the result can be shorter.
    /// </summary>
    internal static List<Product> SetDataProducts()
    {
        List<Product> result = new List<Product>();
        AddProduct(result, "Book");
        AddProduct(result, "Alcohol");
        AddProduct(result, "Candies");
        AddProduct(result, "Fish");
        AddProduct(result, "Drugs");
        AddProduct(result, "Weapon");
        AddProduct(result, "Fruits");
        AddProduct(result, "Toys");
        return result;
    }

    /// <summary>
    /// Below level 1000 returns every distinct update recorded across all of the player's saved
    /// level data, in first-seen order. At 1000 and above, or with no player or no saved levels,
    /// the list is empty.
    /// </summary>
    internal static List<ToogleEnd.Type> GetUnlockInstruments()
    {
        List<ToogleEnd.Type> result = new List<ToogleEnd.Type>();
        if (LevelSettings.CurrentLvl < 1000)
        {
            if (GameSettings.Player != null && GameSettings.Player.levelsData.Count > 0)
            {
                foreach (var levelData in GameSettings.Player.levelsData)
                {
                    foreach (var update in levelData.updates)
                    {
                        // Linear duplicate check keeps each update type once even when several
                        // levels recorded it.
                        bool toAdd = true;
                        foreach(var item in result)
                        {
                            if(item == update)
                            {
                                toAdd = false;
                            }
                        }
                        if (toAdd)
                        {
                            result.Add(update);
                        }
                    }
                }
            }
        }
        return result;
    }
    private static void AddProduct(List<Product> result, string name)
    {
        Product data = new Product();
        data.Name = name;
        // The prefab path is Prefab/Products/ plus the exact product name, so resource file names
        // must match these strings.
        GameObject go = Resources.Load<GameObject>("Prefab/Products/" + name);
        if(go == null)
        {
            ErrorToClient.Write("Нет объекта на продукт Prefab/Products/" + name);
            return;
        }
        data.gameObject = go;
        result.Add(data);
    }
    /// <summary>
    /// Matches names case-insensitively by lowering both sides and returns the first hit, or null
    /// when the catalogue is empty or has no match.
    /// </summary>
    public static Product SearchProduct(string name)
    {
        if (LevelSettings.Products == null || LevelSettings.Products.Count() == 0)
        {
            return null;
        }
        var result = LevelSettings.Products.Where(cust => cust.Name.ToLower() == name.ToLower());
        if (result.Count() > 0)
        {
            return result.FirstOrDefault();
        }
        return null;
    }

    public class Address
    {
        public string Area;
        public string Street;
    }
    /// <summary>
    /// Reads Data/Addresses.xml and, for each top-level element whose Country attribute equals
    /// nameCountry, pairs each street with each area collected so far. Two areas and three streets
    /// give six addresses.
    /// </summary>
    internal static Address[] AddAddress(string nameCountry)
    {
        List<Address> result = new List<Address>();
        // Areas lives outside the element loop, so areas from one matching element also pair with
        // streets of later matching ones.
        List<string> Areas = new List<string>();

        XmlDocument doc = new XmlDocument();
        // A null resolver keeps the document from fetching external resources while loading.
        doc.XmlResolver = null;
        doc.Load("Data/Addresses.xml");
        XmlElement root = doc.DocumentElement;
        foreach (XmlElement xnode in root)
        {
            // Each top-level element needs a Country attribute: GetNamedItem returns null without
            // one, and reading Value then throws.
            if (xnode.Attributes.GetNamedItem("Country").Value == nameCountry)
            {
                foreach (XmlNode node in xnode.ChildNodes)
                {
                    if (node.Name == "Areas")
                    {
                        foreach (XmlNode locText in node.ChildNodes)
                        {
                            Areas.Add(locText.InnerText);
                        }
                    }
                    // Streets combine only with areas already read, so within an element the Areas
                    // node must come before Streets to have any effect.
                    if (node.Name == "Streets")
                    {
                        foreach (XmlNode locText in node.ChildNodes)
                        {
                            foreach (string locArea in Areas)
                            {
                                Address data = new Address();
                                data.Area = locArea;
                                data.Street = locText.InnerText;
                                result.Add(data);
                            }
                        }
                    }
                }
            }
        }
        return result.ToArray();
    }

    /// <summary>
    /// Returns no rules below level 1000. Otherwise it starts with eight candidate rules and adds
    /// Phone from level 1003. From 1004 it moves Weight out of the pool into the fixed result along
    /// with WeightStickers, and from 1005 PlusDayToDelivery is fixed too. Fixed rules don't count
    /// toward countUsing. The loop then draws that many distinct rules from the pool and stops
    /// early if the pool runs dry.
    /// </summary>
    internal static List<TypeUsing> SetUsingAtSandBox()
    {
        int lvl = LevelSettings.CurrentLvl;

        List<TypeUsing> result = new List<TypeUsing>();
        if (lvl < 1000)
        {
            return result;
        }

        int countUsing = DifficultySettings.GetCountNeedTypeUsingInSandBox();
        List<TypeUsing> tempResult = new List<TypeUsing>();
        tempResult.Add(TypeUsing.Weight);
        tempResult.Add(TypeUsing.Products);
        tempResult.Add(TypeUsing.Address);
        tempResult.Add(TypeUsing.Radioactivity);
        tempResult.Add(TypeUsing.TypeDelivery);
        tempResult.Add(TypeUsing.OnlyTypePackage);
        tempResult.Add(TypeUsing.Documents);
        tempResult.Add(TypeUsing.GroupPart);

        if (lvl >= 1003)
        {
            tempResult.Add(TypeUsing.Phone);
        }
        if (lvl >= 1004)
        {
            tempResult.Remove(TypeUsing.Weight);
            result.Add(TypeUsing.Weight);
            result.Add(TypeUsing.WeightStickers);
        }
        if (lvl >= 1005)
        {
            result.Add(TypeUsing.PlusDayToDelivery);
        }

        for (int i = 0; i < countUsing; i++)
        {
            if(tempResult.Count == 0)
            {
                break;
            }
            int numRandom = RandomM(0, tempResult.Count - 1);
            TypeUsing item = tempResult[numRandom];
            // Phone is only taken together with Documents. If Documents is still in the pool,
            // Phone is stored here and Documents becomes the item added below, so one draw yields
            // both rules. If Documents was already taken, Phone goes in alone.
            if (item == TypeUsing.Phone)
            {
                foreach(TypeUsing itemDocument in tempResult)
                {
                    if(itemDocument == TypeUsing.Documents)
                    {
                        result.Add(item);
                        tempResult.Remove(item);
                        item = itemDocument;
                        // Breaking right after Remove keeps the foreach from advancing over the
                        // changed list, which would throw.
                        break;
                    }
                }
            }
            result.Add(item);
            tempResult.Remove(item);
        }

        return result;
    }
    /// <summary>
    /// Returns an int in [min, max] by mapping a whole-number roll of 0 to 99 onto bands.
    /// percentPerValue uses integer division, so for min 0 and max 7 it is 12. Rolls 0 to 11 give
    /// 0, and 84 to 95 give 7. Rolls 96 to 99 compute 8, which the clamp turns back into 7.
    /// </summary>
    private static int RandomM(int min, int max)
    {
        if(min == max)
        {
            return min;
        }
        int result = min;
        int length = max - min + 1;
        float r = Random.Range(0, 100);
        float percentPerValue = 100 / length;
        int offset = (int)Mathf.Floor(r / percentPerValue);

        result += offset;

        if (result < min)
        {
            result = min;
        }
        if(result > max)
        {
            result = max;
        }

        return result;
    }

    /// <summary>
    /// Builds one dialogue per top-level element of Data/PhoneTexts.xml. Product is resolved
    /// through SearchProduct and stays null if the catalogue isn't loaded yet, and Pitch defaults
    /// to 0. Every line under Yes or No needs Mine and Sound attributes. Mine of 1 marks the line
    /// as the player's own, and Sound names a clip or is empty for none.
    /// </summary>
    internal static List<Phone.PhoneTexts> SetDataPhoneTexts()
    {
        List<Phone.PhoneTexts> result = new List<Phone.PhoneTexts>();
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.Load("Data/PhoneTexts.xml");
        XmlElement root = doc.DocumentElement;
        foreach (XmlElement xnode in root)
        {
            Phone.PhoneTexts data = new Phone.PhoneTexts();
            string type = string.Empty;
            if (xnode.Attributes.GetNamedItem("Type") != null)
            {
                type = xnode.Attributes.GetNamedItem("Type").Value;
            }
            Product Product = null;
            if (xnode.Attributes.GetNamedItem("Product") != null)
            {
                Product = SearchProduct(xnode.Attributes.GetNamedItem("Product").Value);
            }
            float Pitch = 0f;
            if (xnode.Attributes.GetNamedItem("Pitch") != null)
            {
                // InvariantCulture makes a value like 1.5 parse the same on systems whose locale
                // uses a decimal comma.
                Pitch = float.Parse(xnode.Attributes.GetNamedItem("Pitch").Value, CultureInfo.InvariantCulture.NumberFormat);
            }
            data.Product = Product;
            data.Pitch = Pitch;
            foreach (XmlNode node in xnode.ChildNodes)
            {
                if (node.Name == "Yes")
                {
                    foreach (XmlNode locText in node.ChildNodes)
                    {
                        Phone.PhoneText subData = new Phone.PhoneText();
                        subData.Text = LanguageScript.GetTextByLanguage(locText.InnerText);
                        subData.ItsMyText = locText.Attributes.GetNamedItem("Mine").Value == "1" ? true : false;
                        subData.Audio = GetAudio(locText.Attributes.GetNamedItem("Sound").Value);
                        data.Yes.Add(subData);
                    }
                }
                if (node.Name == "No")
                {
                    foreach (XmlNode locText in node.ChildNodes)
                    {
                        Phone.PhoneText subData = new Phone.PhoneText();
                        subData.Text = LanguageScript.GetTextByLanguage(locText.InnerText);
                        subData.ItsMyText = locText.Attributes.GetNamedItem("Mine").Value == "1" ? true : false;
                        subData.Audio = GetAudio(locText.Attributes.GetNamedItem("Sound").Value);
                        data.No.Add(subData);
                    }
                }
            }
            result.Add(data);
        }
        return result;
    }
    /// <summary>
    /// An empty name returns null without touching Resources. A name that doesn't load is logged,
    /// and null is still returned.
    /// </summary>
    private static AudioClip GetAudio(string sound)
    {
        if(sound == string.Empty)
        {
            return null;
        }
        AudioClip result = Resources.Load<AudioClip>("Sounds/PhonePlayersSounds/" + sound);
        if(result == null)
        {
            ErrorToClient.Write("Нет звука на пути: Sounds/PhonePlayersSounds/" + sound);
        }
        return result;
    }
}
