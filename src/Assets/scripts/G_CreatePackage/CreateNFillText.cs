/*
 * Sets up a spawned package object and fills in its visible labels. On Start it moves itself under
 * the scene object named "Packages" and adds itself to LevelSettings.AllPackages. It then builds
 * its PackageInformation.Data and fills its label slots. For each label kind, ClearText caches the
 * Text or SpriteRenderer children of an inspector-assigned Transform, blanks them and hides them.
 * The matching Set method then shows one cached slot at random with the value from Data, stores
 * that slot back into Data, and drops the cache. Weight stickers from Data are moved onto random
 * child transforms, and an active product object is attached to the package.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CreateNFillText : MonoBehaviour {

    #region Initialization
    public PackageInformation.TypeOfPackage TypeOfPackage;
    public bool ItWillBeRadiactivity;
    public bool ItWillBeWithDoc;

    [Header("Numbers")]
	public Transform TextsNumber;

    [Header("Date")]
    public Transform TextsDateDelivery;

    [Header("Countries")]
    public Transform TextsCountry;
    public Transform TextsCountrySender;

    [Header("Barcodes")]
    public Transform TextsBarcode;

    [Header("ImageTypes")]
    public Transform ImageTypeDelivery;

    [Header("WeightSticker")]
    public Transform WeightSticker;

    [Header("Parts")]
    public Transform TextsPart;

    [Header("Call")]
    public Transform ImageCall;

    [Header("Address")]
    public Transform TextsAddress;

    /// <summary>
    /// Per-category caches filled by ClearText and set to null by the matching Set method once
    /// read, so they only hold values during ApplyProperyToScreens.
    /// </summary>
    private Text[] TextsNumber_var;
    private Text[] TextsDateDelivery_var;
    private Text[] TextsCountry_var;
    private Text[] TextsCountrySender_var;
    private Text[] TextsBarcode_var;
    private SpriteRenderer[] ImageTypeDelivery_var;
    /// <summary>
    /// Filled with GetComponentsInChildren&lt;Transform&gt;, which puts the WeightSticker transform
    /// itself at index 0 ahead of its children, so SetStickersWeights never uses index 0 as a slot.
    /// </summary>
    private Transform[] WeightSticker_var;
    private Text[] TextsPart_var;
    private SpriteRenderer[] ImageCall_var;
    private Text[] TextsAddress_var;

    public Vector3 lastPositionWhenDrop;
    #endregion

    #region Start
    void Start() {
        // GameObject.Find returns null when no object has that name, and the package then keeps
        // its current parent.
        var obj = GameObject.Find("Packages");

        if (obj != null)
            transform.SetParent(obj.transform);

        // Data must exist before ApplyProperyToScreens, because every Set method reads it.
        SetPropertyPackage();

        ApplyProperyToScreens();
    }

    void ApplyProperyToScreens() {
        // Must run first, because every Set method reads the caches that ClearText fills.
        ClearText();
        SetNumber();
        SetDate();
        SetCountry();
        SetBarcode();
        SetParts();
        SetAddress();
        SetDelivery();
        SetCall();
        SetStickersWeights();
        SetProducts();
    }

    /// <summary>
    /// Makes the product object a child of the package and snaps it to the package's position and
    /// rotation. It is skipped when Products is missing, inactive or has no object.
    /// </summary>
    void SetProducts() {
        if ((Data.Products == null) || (!Data.Products.Active) || (Data.Products.ProductObject == null))
            return;

        Data.Products.ProductObject.transform.SetParent(this.transform);

        Data.Products.ProductObject.transform.position = this.transform.position;
        Data.Products.ProductObject.transform.rotation = this.transform.rotation;
    }

    /// <summary>
    /// Shows one call image picked at random and records it in Data.Call. Random.Range with int
    /// bounds excludes the upper bound, so with 3 images the index is 0, 1 or 2. Unlike the other
    /// slots, no text or sprite is set here.
    /// </summary>
    void SetCall() {
        int counter = 0;
        var array = ImageCall_var;

        if (Data.Call != null && array.Length > 0) {
            if (Data.Call.Active) {
                counter = Random.Range(0, array.Length);
                array[counter].gameObject.SetActive(true);

                Data.Call.ImageObject = array[counter];
            }
        }

        ImageCall_var = null;
    }

    /// <summary>
    /// When ErrorClearType is set, no delivery image is shown at all. Otherwise the chosen
    /// renderer's sprite is replaced by Data.TypeDelivery.texture.
    /// </summary>
    void SetDelivery() {
        int counter = 0;
        var array = ImageTypeDelivery_var;

        if (Data.TypeDelivery != null && array.Length > 0) {
            if ((Data.TypeDelivery.Active) && (!Data.TypeDelivery.ErrorClearType)) {
                counter = Random.Range(0, array.Length);
                array[counter].gameObject.SetActive(true);
                array[counter].sprite = Data.TypeDelivery.texture;

                Data.TypeDelivery.ImageObject = array[counter];
            }
        }

        ImageTypeDelivery_var = null;
    }

    /// <summary>
    /// Pattern shared by the text Set methods: when the entry exists, is active and has slots, one
    /// random slot is shown with the entry's Text, and the chosen slot is kept in the entry's
    /// TextObject.
    /// </summary>
    void SetAddress() {
        int counter = 0;
        var array = TextsAddress_var;

        if (Data.Address != null && array.Length > 0) {
            if (Data.Address.Active) {
                counter = Random.Range(0, array.Length);
                array[counter].gameObject.SetActive(true);
                array[counter].text = Data.Address.Text;

                Data.Address.TextObject = array[counter];
            }
        }

        TextsAddress_var = null;
    }

    void SetParts() {
        int counter = 0;
        var array = TextsPart_var;

        if (Data.Part != null && array.Length > 0) {
            if (Data.Part.Active) {
                counter = Random.Range(0, array.Length);
                array[counter].gameObject.SetActive(true);
                array[counter].text = Data.Part.Text;

                Data.Part.TextObject = array[counter];
            }
        }

        TextsPart_var = null;
    }

    void SetBarcode() {
        int counter = 0;
        var array = TextsBarcode_var;

        if (Data.Barcode != null && array.Length > 0) {
            if (Data.Barcode.Active) {
                counter = Random.Range(0, array.Length);
                array[counter].gameObject.SetActive(true);
                array[counter].text = Data.Barcode.Text;

                Data.Barcode.TextObject = array[counter];
            }
        }

        TextsBarcode_var = null;
    }

    /// <summary>
    /// Recipient and sender countries are two independent categories, each with its own slot set
    /// and its own random pick.
    /// </summary>
    void SetCountry() {
        int counter = 0;
        var array = TextsCountry_var;

        if (Data.Country != null && array.Length > 0) {
            if (Data.Country.Active) {
                counter = Random.Range(0, array.Length);
                array[counter].gameObject.SetActive(true);
                array[counter].text = Data.Country.Text;
                Data.Country.TextObject = array[counter];
            }
        }

        TextsCountry_var = null;

        counter = 0;
        array = TextsCountrySender_var;

        if (Data.CountrySender != null && array.Length > 0) {
            if (Data.CountrySender.Active) {
                counter = Random.Range(0, array.Length);
                array[counter].gameObject.SetActive(true);
				array[counter].text = Data.CountrySender.Text;
                Data.CountrySender.TextObject = array[counter];
            }
        }

        TextsCountrySender_var = null;
    }

    void SetDate() {
        int counter = 0;
        var array = TextsDateDelivery_var;

        if (Data.Date != null && array.Length > 0) {
            if (Data.Date.Active) {
                counter = Random.Range(0, array.Length);
                array[counter].gameObject.SetActive(true);
                array[counter].text = Data.Date.Text;

                Data.Date.TextObject = array[counter];
            }
        }

        TextsDateDelivery_var = null;
    }

    /// <summary>
    /// Beyond Active, a set Data.Number.Error also leaves every number slot empty and hidden.
    /// </summary>
    void SetNumber() {
        int counter = 0;
        var array = TextsNumber_var;

        if ((Data.Number != null) && (array.Length > 0)) {
            if ((Data.Number.Active) && (!Data.Number.Error)) {
                counter = Random.Range(0, array.Length);
                array[counter].gameObject.SetActive(true);
                array[counter].text = Data.Number.Text;

                Data.Number.TextObject = array[counter];
            }
        }

        TextsNumber_var = null;
    }

    /// <summary>
    /// Places each sticker from Data.Weight on a distinct random child slot of WeightSticker.
    /// </summary>
    void SetStickersWeights() {
        if (WeightSticker_var == null)
            return;

        // Copies the slots into a list so a used slot can be removed without changing the cached
        // array.
        List<Transform> stickerPlaces = new List<Transform>();

        foreach (var item in WeightSticker_var) {
            stickerPlaces.Add(item);
        }

        if (Data.Weight == null || Data.Weight.Stickers == null || Data.Weight.Stickers.Count == 0)
            return;

        foreach (var sticker in Data.Weight.Stickers) {
            // With 4 cached transforms (root plus 3 slots), Random.Range(1, 4) yields 1 to 3. Once
            // only the root is left, Count is 1 and any remaining stickers stay where they are.
            if (stickerPlaces.Count > 1) {
                int random = Random.Range(1, stickerPlaces.Count);
                Transform pos = stickerPlaces[random];

                // Removing the chosen slot keeps two stickers from sharing one place.
                stickerPlaces.Remove(stickerPlaces[random]);

                // Removes the sticker's Rigidbody so physics stops acting on it once it is
                // parented to the slot.
                var rb = sticker.transform.GetComponent<Rigidbody>();
                Destroy(rb);

                // Marks the sticker as stuck before it is moved onto the slot.
                sticker.InStick = true;
                sticker.gameObject.transform.SetParent(pos);

                sticker.transform.position = pos.position;
                sticker.transform.rotation = pos.rotation;
            }
        }

        WeightSticker_var = null;
    }

    /// <summary>
    /// Gathers the GameObjects of every Sticker under WeightSticker, then passes each one to
    /// PoolObject.Delete with zero delay.
    /// </summary>
    void DeleteTestStickers() {
        Sticker[] stickers = WeightSticker.GetComponentsInChildren<Sticker>();
        List<GameObject> stickerObjects = new List<GameObject>();

        foreach (var sticker in stickers) {
            stickerObjects.Add(sticker.gameObject);
        }

        foreach (var sticker in stickerObjects) {
            PoolObject.Delete(sticker, 0f);
        }
    }

    /// <summary>
    /// For each assigned Transform, this caches its components and resets them. Text slots are
    /// blanked and hidden, while image slots are only hidden. Weight sticker places are cached but
    /// left as they are. An unassigned Transform leaves its cache null.
    /// </summary>
    void ClearText() {
        if (TextsNumber != null) {
            TextsNumber_var = TextsNumber.GetComponentsInChildren<Text>();

            foreach (var item in TextsNumber_var) {
                item.text = string.Empty;
                item.gameObject.SetActive(false);
            }
        }

        if (TextsDateDelivery != null)
        {
            TextsDateDelivery_var = TextsDateDelivery.GetComponentsInChildren<Text>();

            foreach (var item in TextsDateDelivery_var)
            {
                item.text = string.Empty;
                item.gameObject.SetActive(false);
            }
        }

        if (TextsCountry != null)
        {
            TextsCountry_var = TextsCountry.GetComponentsInChildren<Text>();

            foreach (var item in TextsCountry_var)
            {
                item.text = string.Empty;
                item.gameObject.SetActive(false);
            }
        }

        if (TextsCountrySender != null) {
            TextsCountrySender_var = TextsCountrySender.GetComponentsInChildren<Text>();

            foreach (var item in TextsCountrySender_var) {
                item.text = string.Empty;
                item.gameObject.SetActive(false);
            }
        }

        if (TextsBarcode != null) {
            TextsBarcode_var = TextsBarcode.GetComponentsInChildren<Text>();

            foreach (var item in TextsBarcode_var) {
                item.text = string.Empty;
                item.gameObject.SetActive(false);
            }
        }

        if (TextsPart != null) {
            TextsPart_var = TextsPart.GetComponentsInChildren<Text>();

            foreach (var item in TextsPart_var) {
                item.text = string.Empty;
                item.gameObject.SetActive(false);
            }
        }

        if (TextsAddress != null) {
            TextsAddress_var = TextsAddress.GetComponentsInChildren<Text>();

            foreach (var item in TextsAddress_var) {
                item.text = string.Empty;
                item.gameObject.SetActive(false);
            }
        }

        if (ImageTypeDelivery != null) {
            ImageTypeDelivery_var = ImageTypeDelivery.GetComponentsInChildren<SpriteRenderer>();

            foreach (var item in ImageTypeDelivery_var) {
                item.gameObject.SetActive(false);
            }
        }

        if (ImageCall != null) {
            ImageCall_var = ImageCall.GetComponentsInChildren<SpriteRenderer>();

            foreach (var item in ImageCall_var) {
                item.gameObject.SetActive(false);
            }
        }

        if (WeightSticker != null) {
            WeightSticker_var = WeightSticker.GetComponentsInChildren<Transform>();
        }
    }

    #endregion

    /// <summary>
    /// Box and RoundBox packages pass the sticker on to Data.Weight. Mail ignores it, and any other
    /// type also does nothing.
    /// </summary>
    internal void AddStick(Sticker sticker) {
        switch (TypeOfPackage) {
            case PackageInformation.TypeOfPackage.Box:
                Data.Weight.AddSticker(sticker);
                break;
            case PackageInformation.TypeOfPackage.RoundBox:
                Data.Weight.AddSticker(sticker);
                break;
            case PackageInformation.TypeOfPackage.Mail:
                break;
        }
    }

    /// <summary>
    /// Adds the package to the level-wide list only when that list exists, then builds Data from
    /// this package and its TypeOfPackage.
    /// </summary>
    private void SetPropertyPackage() {
        if (LevelSettings.AllPackages != null) {
            LevelSettings.AllPackages.Add(this);
        }

        Data = new PackageInformation.Data(this, TypeOfPackage);
    }

    /// <summary>
    /// Stays null until Start runs SetPropertyPackage.
    /// </summary>
    public PackageInformation.Data Data;
}
