/*
 * Builds a paged rulebook at runtime from UI prefabs and animates its cover and sheets turning.
 * FillBook reads the level's Book.Information and makes a fixed sequence of FillPage calls, each
 * passing on the page returned by the call before. FillPage measures every element, and
 * TestFreePageOrGetNew uses the shared PageFilling counter to decide when a page is full.
 * CreateNewPage then alternates between the front face of a new sheet and the back face of the
 * current one. Every created sheet is recorded in Sheets, and OpenBook, CloseBook and ChangePage
 * start coroutines that step angles by up to 20 degrees per tick, guarded by ItsOpen and
 * rightNowPageChange.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Page content depends on LevelSettings.BookInformation as it stands when Start runs. The
/// animation code moves the transforms stored in the Sheet entries.
/// </summary>
public class Book : MonoBehaviour
{
    /// <summary>
    /// Clips from which LetsSound plays one at random on each open, close and page turn; an empty
    /// array means no sound.
    /// </summary>
    [Header("Звуки открытия")]
    public AudioSource[] audios;

    /// <summary>
    /// Prefab of one sheet. GetPage expects two children, a front and a back face, and the first
    /// child of each face is the page whose VerticalLayoutGroup receives content.
    /// </summary>
    [Header("Типовая страница в книжке")]
    public GameObject TypicalPage;
    /// <summary>
    /// Local position of the first created sheet; each later sheet is placed 0.001 lower on y for
    /// every sheet already in Sheets.
    /// </summary>
    public Vector3 newPagePosition;
    /// <summary>
    /// Local euler angles applied to every created sheet.
    /// </summary>
    public Vector3 newPageRotation;
    /// <summary>
    /// Usable height of one page, in the same units GetHeightTextElement returns;
    /// TestFreePageOrGetNew starts a new page when the accumulated height plus the caller's margin
    /// exceeds it.
    /// </summary>
    public float HeightPage;

    /// <summary>
    /// Text prefabs chosen by TextVariations. CreateTextElement writes to the first Text found in
    /// children, and GetHeightTextElement needs a ContentSizeFitter on the root.
    /// </summary>
    [Header("Текстовые вариации")]
    public GameObject Caption;
    public GameObject MiniCaption;
    public GameObject EvenNumber;
    public GameObject OddNumber;
    public GameObject HorizontalSpriteText;
    public GameObject HorizontalText;
    /// <summary>
    /// Image prefabs receive one sprite name per child SpriteRenderer, in hierarchy order.
    /// </summary>
    public GameObject Image1;
    public GameObject Image2;
    public GameObject Image3;
    /// <summary>
    /// In each grid prefab, child 0 is the header cell template and child 1 the body cell template,
    /// and the root carries a GridLayoutGroup.
    /// </summary>
    public GameObject GridBlue;
    public GameObject GridRed;
    public GameObject GridGreen;
    public GameObject MiniMiniCaptionRed;

    /// <summary>
    /// Cover sheets set up in the inspector and moved by SetCoverOnCurrentPercent; their angles and
    /// offsets come from serialized values.
    /// </summary>
    [Header("Страницы")]
    public Sheet[] SheetsCover;
    /// <summary>
    /// Inner sheets, cleared in Start and appended by CreateTypicalPage; list order is page order,
    /// so the sheet at index n holds pages 2n+1 and 2n+2.
    /// </summary>
    public List<Sheet> Sheets;

    /// <summary>
    /// True when the next CreateNewPage must create a sheet and use its front face; false when it
    /// must use the back face of the sheet just created.
    /// </summary>
    private bool firstPage = true;
    /// <summary>
    /// True once every cover has reached AngleClose and false once every cover is back at
    /// AngleOpen; ChangePage does nothing while it is false.
    /// </summary>
    private bool ItsOpen = false;

    /// <summary>
    /// Index into Sheets of the sheet last moved, used by ChangePage to choose which sheet to turn
    /// next.
    /// </summary>
    private int CurrentOpenPage = 0;
    /// <summary>
    /// Set while a page turn runs; further ChangePage calls are ignored until
    /// SetPageOnCurrentPercent lands the sheet on either end angle.
    /// </summary>
    private bool rightNowPageChange = false;

    /// <summary>
    /// Height already used on the current page; TestFreePageOrGetNew adds to it and resets it to
    /// the first element's height on each new page.
    /// </summary>
    private float PageFilling = 0f;


    /// <summary>
    /// Sheets is replaced with an empty list before filling, because CreateTypicalPage derives
    /// sheet offsets and GetPage derives page numbers from Sheets.Count.
    /// </summary>
    public void Start()
    {
        Sheets = new List<Sheet>();
        FillBook(LevelSettings.BookInformation);
    }

    /// <summary>
    /// Lays out the rulebook in order: general rules first, then optional sections, each switched
    /// on by a flag or a non-empty list in bookInformation. The first float of each call is a
    /// margin that must also fit, so a heading given 200 moves to a new page when fewer than 200
    /// units would remain after it.
    /// </summary>
    public void FillBook(Book.Information bookInformation)
    {
        if (bookInformation == null) return;

        // A null page makes the first FillPage create the first sheet.
        GameObject lastPage = null;
        lastPage = FillPage(0f, lastPage, "Main rules", TextVariations.Caption);
        lastPage = FillPage(0f, lastPage, "Main information:", TextVariations.MiniCaption);
        lastPage = FillPage(0f, lastPage, "All package needs Number, Date, Country, TypeDelivery.", TextVariations.HorizontalText);
        // CreateTextElement assigns sprite names in SpriteRenderer order, so the array needs at
        // least as many names as the image prefab has renderers.
        lastPage = FillPage(0f, lastPage, string.Empty, TextVariations.Image2,
            new string[] { "ImageBook_CrossedBoxWithoutNumberDateETC","ImageBook_AllowBoxWithNumberDateETC"});

        lastPage = FillPage(200f, lastPage, "DeliveryDate:",TextVariations.MiniCaption);
        lastPage = FillPage(0f, lastPage, "The delivery date of the parcel must be greater than the current.", TextVariations.HorizontalText);
        lastPage = FillPage(0f, lastPage, "(Day/Month/Year)", TextVariations.HorizontalText);

        if (bookInformation.GroupPart)
        {
            lastPage = FillPage(200f, lastPage, "Group number:", TextVariations.MiniCaption);            
            lastPage = FillPage(0f, lastPage,
                "The parcel can have a group number. For example, 'aaaaaa-1/2' means that the package belongs to the group aaaaaa and is the first parcel of two in the group.", TextVariations.HorizontalText);
            lastPage = FillPage(0f, lastPage, "All parcels from the group must be refused, if at least one package from the group is erroneous.", TextVariations.HorizontalSpriteText,
                new string[] { "ImageBook_CrossedGroupPartBoxWithError" });
            lastPage = FillPage(0f, lastPage, "If there are no erroneous parcels in the group, then all orders from the group must be sent.", TextVariations.HorizontalSpriteText,
                new string[] { "ImageBook_AllowGroupPartBoxWithoutError" });
        }

        if (bookInformation.Documents)
        {
            lastPage = FillPage(200f, lastPage, "Accompanying documents:", TextVariations.MiniCaption);
            lastPage = FillPage(0f, lastPage, "Some parcels can come with a barcode.", TextVariations.HorizontalText);
            lastPage = FillPage(0f, lastPage, "You must scan the barcode and compare the received data with the parcel. Data must match.", TextVariations.HorizontalText);
            lastPage = FillPage(0f, lastPage, string.Empty, TextVariations.Image2, new string[] { "ImageBook_Scaner", "ImageBook_AllowBoxWithBarcodeAndDocumentWithoutError" });
        }

        if (bookInformation.Phone)
        {
            lastPage = FillPage(200f, lastPage, "Call the client:", TextVariations.MiniCaption);
            lastPage = FillPage(0f, lastPage, "If there is this sign on the box - then you need to call the customer by phone number and make sure to send.", TextVariations.HorizontalSpriteText,
                new string[] { "ImageBook_Call" });
            lastPage = FillPage(0f, lastPage, string.Empty, TextVariations.Image1,
                new string[] { "ImageBook_Phone" });
        }

        // The weight table needs both data and the Weight difficulty flag; its Caption passes true
        // as AnywayCreateNewPage, so it always starts a fresh page.
        if (bookInformation.MinMaxWeightData.Count > 0 && DifficultySettings.ItUseInThatLvl("Weight", false))
        {
            lastPage = FillPage(100f, lastPage, "Weight rules", TextVariations.Caption, null, false, true);
            lastPage = FillPage(0f, lastPage, "Main information:", TextVariations.MiniCaption);
            lastPage = FillPage(0f, lastPage, "Weight rules are only used for air travel!", TextVariations.HorizontalSpriteText,
                 new string[] { "ImageBook_Air" });
            lastPage = FillPage(20f, lastPage, "If the type of the parcel has a maximum / minimum weight and the weight of the parcel is not included in this range - then the parcel must be rejected", TextVariations.HorizontalText);
            lastPage = FillPage(20f, lastPage, string.Empty, TextVariations.Image2,
                new string[] { "ImageBook_Weighter", "ImageBook_WeighterWithBook" });
            lastPage = FillPage(100f, lastPage,
                "The list contains the minimum and maximum weights for sending.", TextVariations.HorizontalText);
            string[,] weightSettings = new string[3, bookInformation.MinMaxWeightData.Count + 1];
            int countLine = 1;
            weightSettings[0, 0] = "package";
            weightSettings[1, 0] = "min";
            weightSettings[2, 0] = "max";
            foreach (MinMaxWeight minMaxWeigth in bookInformation.MinMaxWeightData)
            {
                weightSettings[0, countLine] = minMaxWeigth.Package.ToString();
                weightSettings[1, countLine] = minMaxWeigth.min.ToString();
                weightSettings[2, countLine] = minMaxWeigth.max.ToString();
                countLine++;
            }
            // countRow 3 becomes the grid's column count, and countLine is the header line plus
            // one line per entry.
            lastPage = FillPage(0, lastPage, string.Empty, TextVariations.GridBlue, null, false, false, null, weightSettings, 3, bookInformation.MinMaxWeightData.Count + 1);
        }

        if (bookInformation.WeightStickers)
        {
            // Negates the weight table's condition exactly, so the Weight rules caption appears
            // once, either with the table or here.
            if (bookInformation.MinMaxWeightData.Count == 0 || !DifficultySettings.ItUseInThatLvl("Weight", false))
                lastPage = FillPage(50f, lastPage, "Weight rules", TextVariations.Caption, null, false, true);
            lastPage = FillPage(200f, lastPage, "Weight stickers:", TextVariations.MiniCaption);
            lastPage = FillPage(0f, lastPage, "All parcels (except mail) through air transportation should be with weight stickers.", TextVariations.HorizontalText);
            lastPage = FillPage(0f, lastPage, "Each sticker has its own weight. You need to paste as many stickers as possible so that the weight of the stickers is equal to the weight of the parcel, rounded up to an integer.", TextVariations.HorizontalText);
            lastPage = FillPage(0f, lastPage, "You can stick or unstick (right mouse button) to set the correct number of weight stickers.", TextVariations.HorizontalText);
            lastPage = FillPage(0f, lastPage, string.Empty, TextVariations.Image2, new string[] { "ImageBook_BoxOnWeighter5.45kg", "ImageBook_BoxStickers6kg" });
        }

        // Records whether a Country rules caption has been emitted, so only the first country
        // section that runs adds it on a fresh page.
        bool CountrySettings = false;

        if (bookInformation.AdressesDataCountry.Count > 0 && DifficultySettings.ItUseInThatLvl("Address", false))
        {
            lastPage = FillPage(200f, lastPage, "Country rules", TextVariations.Caption, null, false, true);
            CountrySettings = true;
            lastPage = FillPage(200f, lastPage, "Country regions:", TextVariations.MiniCaption);
            lastPage = FillPage(0f, lastPage, "The region indicated in the address must correspond to the country", TextVariations.HorizontalText);

            foreach (Book.AddressesCountry addressesCountry in bookInformation.AdressesDataCountry)
            {
                // A single column whose header is the country name, with one later line per area;
                // a country with three areas gives a 1 by 4 array.
                string[,] arrayAddresses = new string[1, addressesCountry.Areas.Count + 1];
                int countLine = 1;
                arrayAddresses[0, 0] = addressesCountry.Country.ToString();
                foreach (string area in addressesCountry.Areas)
                {
                    arrayAddresses[0, countLine] = area;
                    countLine++;
                }
                lastPage = FillPage(0f, lastPage, string.Empty, TextVariations.GridGreen, null, false, false, null, arrayAddresses, 1, addressesCountry.Areas.Count + 1);
            }

        }

        // Needs both data and the Products difficulty flag. The radioactivity, package, delivery
        // and extra-days sections below depend on their lists alone.
        if (bookInformation.ExceptProductsDataCountry.Count>0 && DifficultySettings.ItUseInThatLvl("Products", false))
        {
            if (!CountrySettings)
            {
                lastPage = FillPage(200f, lastPage, "Country rules", TextVariations.Caption, null, false, true);
                CountrySettings = true;
            }
            lastPage = FillPage(200f, lastPage, "Country forbidden things:", TextVariations.MiniCaption);
            lastPage = FillPage(0f, lastPage, "Some countries have their own list of prohibited items. Such items can not be transferred to delivery.", TextVariations.HorizontalText);

            foreach (Book.ExceptProducts exceptProducts in bookInformation.ExceptProductsDataCountry)
            {
                string[,] arrayProducts = new string[1, exceptProducts.Products.Count + 1];
                int countLine = 1;
                arrayProducts[0, 0] = exceptProducts.Country.ToString();
                foreach (OtherSettings.Product product in exceptProducts.Products)
                {
                    arrayProducts[0, countLine] = product.Name;
                    countLine++;
                }
                lastPage = FillPage(0f, lastPage, string.Empty, TextVariations.GridRed, null, false, false, null, arrayProducts, 1, exceptProducts.Products.Count + 1);
            }
            lastPage = FillPage(0f, lastPage, string.Empty, TextVariations.Image2,
                new string[] { "ImageBook_ScanerMachine", "ImageBook_ScanerMachineActivate" });
        }

        if (bookInformation.CanRadiactivityDataCountry.Count > 0)
        {
            if (!CountrySettings)
            {
                lastPage = FillPage(200f, lastPage, "Country rules", TextVariations.Caption, null, false, true);
                CountrySettings = true;
            }
            lastPage = FillPage(200f, lastPage, "A radioactive parcel is possible:", TextVariations.MiniCaption);
            lastPage = FillPage(30f, lastPage, "Parcels with a radiation dose of 15 and above must be rejected.", TextVariations.HorizontalSpriteText,
                new string[] { "ImageBook_Dosimeter" });
            lastPage = FillPage(0f, lastPage, string.Empty, TextVariations.Image2,
                new string[] { "ImageBook_DosimeterActivate", "ImageBook_DosimeterDeactivate" });
            lastPage = FillPage(30f, lastPage, "The following countries are exposed to radiation:", TextVariations.HorizontalText);
            // Each listed country gets its own red line.
            foreach (PropertyPackage.CountryEnum radioactiveCountry in bookInformation.CanRadiactivityDataCountry)
            {
                lastPage = FillPage(0f, lastPage, radioactiveCountry.ToString(), TextVariations.MiniMiniCaptionRed);
            }

        }

        if (bookInformation.OnlyPackageDataCountry.Count > 0)
        {
            if (!CountrySettings)
            {
                lastPage = FillPage(200f, lastPage, "Country rules", TextVariations.Caption, null, false, true);
                CountrySettings = true;
            }
            lastPage = FillPage(200f, lastPage, "Available package:", TextVariations.MiniCaption);
            lastPage = FillPage(0f, lastPage, "Some countries can only accept packages of a certain type.", TextVariations.HorizontalText);
            foreach (OnlyPackage onlyPackage in bookInformation.OnlyPackageDataCountry)
            {
                string[,] arrayPackages = new string[1, onlyPackage.TypeOfPackage.Count + 1];
                int countLine = 1;
                arrayPackages[0, 0] = onlyPackage.Country.ToString();
                foreach (PackageInformation.TypeOfPackage typeOfPackage in onlyPackage.TypeOfPackage)
                {
                    arrayPackages[0, countLine] = typeOfPackage.ToString();
                    countLine++;
                }
                lastPage = FillPage(0f, lastPage, string.Empty, TextVariations.GridGreen, null, false, false, null, arrayPackages, 1, onlyPackage.TypeOfPackage.Count + 1);
            }

        }

        if (bookInformation.OnlyTypeDeliveryDataCountry.Count > 0)
        {
            if (!CountrySettings)
            {
                lastPage = FillPage(50f, lastPage, "Country rules", TextVariations.Caption, null, false, true);
                CountrySettings = true;
            }

            lastPage = FillPage(80f, lastPage, "Available type delivery:", TextVariations.MiniCaption);
            lastPage = FillPage(0f, lastPage, "Only certain types of deliveries can be available in countries.", TextVariations.HorizontalText);
            foreach (OnlyTypeDelivery onlyTypeDelivery in bookInformation.OnlyTypeDeliveryDataCountry)
            {
                string[,] arrayTypesDelivery = new string[1, onlyTypeDelivery.TypeDelivery.Count + 1];
                int countLine = 1;
                arrayTypesDelivery[0, 0] = onlyTypeDelivery.Country.ToString();
                foreach (PropertyPackage.TypeDeliveryEnum typeDeliveryEnum in onlyTypeDelivery.TypeDelivery)
                {
                    arrayTypesDelivery[0, countLine] = typeDeliveryEnum.ToString();
                    countLine++;
                }
                lastPage = FillPage(0f, lastPage, string.Empty, TextVariations.GridGreen, null, false, false, null, arrayTypesDelivery, 1, onlyTypeDelivery.TypeDelivery.Count + 1);
            }            
        }

        if (bookInformation.PlusDateDataCountry.Count > 0)
        {
            if (!CountrySettings)
            {
                lastPage = FillPage(50f, lastPage, "Country rules", TextVariations.Caption, null, false, true);
                CountrySettings = true;
            }

            lastPage = FillPage(80f, lastPage, "Addition of days to delivery:", TextVariations.MiniCaption);
            lastPage = FillPage(0f, lastPage, "If the current date and the number of days in the amount less than the delivery date, the sending is erroneous.", TextVariations.HorizontalText);
            lastPage = FillPage(80f, lastPage, "Additional days that are needed for delivery to a certain country.", TextVariations.HorizontalText);

            foreach (PlusDate plusDate in bookInformation.PlusDateDataCountry)
            {
                // After the template goes through GetTextByLanguage, its %0% and %1% placeholders
                // are handed to LanguageScript.ReplaceParameters with the country name and the day
                // count.
                lastPage = FillPage(20f, lastPage, "Country %0% needs %1% additional days. ", TextVariations.MiniMiniCaptionRed,
                    null, false, false, new string[] { plusDate.Country.ToString(), plusDate.Plus.ToString() } );
            }
        }
    }

    /// <summary>
    /// Creates one element, places it on a page with room and returns that page for the next call.
    /// TestFreeHeight is checked but never added to PageFilling. dontCreatePage puts the element
    /// straight onto currentPage without touching PageFilling, and AnywayCreateNewPage forces a
    /// page break. Grid variations ignore text and build a table from arrayTab, with countRow
    /// columns and countLine lines including the header.
    /// </summary>
    private GameObject FillPage(float TestFreeHeight,GameObject currentPage, string text, TextVariations textVariation, string[] arrayPicturesName = null, bool dontCreatePage = false, bool AnywayCreateNewPage = false, string[] parametersText = null, string[,] arrayTab = null, int countRow = 0, int countLine = 0, bool bold = false)
    {
        if (textVariation != TextVariations.GridBlue && textVariation != TextVariations.GridRed && textVariation != TextVariations.GridGreen)
        {
            string languageText = string.Empty;
            // Empty text skips localization and goes straight to parameter replacement.
            if (text != string.Empty) languageText = LanguageScript.GetTextByLanguage(text);
            languageText = LanguageScript.ReplaceParameters(languageText, parametersText);
            GameObject textElement = CreateTextElement(languageText, textVariation, arrayPicturesName, bold);
            // Measured before parenting, so the page choice can depend on the element's height.
            float HeightTextElement = GetHeightTextElement(textElement);
            if (!dontCreatePage)
                currentPage = TestFreePageOrGetNew(currentPage, HeightTextElement, TestFreeHeight, AnywayCreateNewPage);
            // Content goes under the page's VerticalLayoutGroup, which stacks elements in order.
            textElement.transform.SetParent(currentPage.GetComponent<VerticalLayoutGroup>().transform);
            if (textElement != null)
            {
                RectTransform CPTF = textElement.GetComponent<RectTransform>();
                // SetParent keeps the world transform by default, so local depth, scale and
                // rotation are reset to lie flat on the page.
                CPTF.localPosition = new Vector3(CPTF.localPosition.x, CPTF.localPosition.y, 1f);
                CPTF.localScale = new Vector3(1f, 1f, 1f);
                CPTF.localEulerAngles = new Vector3(0f, 0f, 0f);
            }
        }
        else
        {
            // The header grid is placed first; it is measured like any element and always needs 50
            // spare units after it.
            GameObject element = CreateTab(arrayTab, textVariation, countRow);
            float HeightTextElement = GetHeightTextElement(element);
            currentPage = TestFreePageOrGetNew(currentPage, HeightTextElement, 50f, AnywayCreateNewPage);
            element.transform.SetParent(currentPage.GetComponent<VerticalLayoutGroup>().transform);
            if (element != null)
            {
                RectTransform CPTF = element.GetComponent<RectTransform>();
                CPTF.localPosition = new Vector3(CPTF.localPosition.x, CPTF.localPosition.y, 1f);
                CPTF.localScale = new Vector3(1f, 1f, 1f);
                CPTF.localEulerAngles = new Vector3(0f, 0f, 0f);
            }

            // Remembers the page holding the current grid, so a page break can be detected after
            // each line.
            GameObject lastPage = currentPage;
            for (int i = 1; i < countLine; i++)
            {
                GameObject[] tabElements = CreateTabElements(arrayTab, textVariation, i, countRow);
                if (tabElements == null || tabElements.Length == 0) continue;

                // Only the first cell is measured, and its height is charged for the whole line.
                HeightTextElement = GetHeightTextElement(tabElements[0]);
                currentPage = TestFreePageOrGetNew(currentPage, HeightTextElement, 50f, false);

                // When a line lands on a new page, a fresh header grid is created there and later
                // cells go into it, so each page's part of the table carries its own headers.
                if (lastPage != currentPage)
                {
                    element = CreateTab(arrayTab, textVariation, countRow);
                    lastPage = currentPage;
                    element.transform.SetParent(currentPage.GetComponent<VerticalLayoutGroup>().transform);
                    if (element != null)
                    {
                        RectTransform CPTF = element.GetComponent<RectTransform>();
                        CPTF.localPosition = new Vector3(CPTF.localPosition.x, CPTF.localPosition.y, 1f);
                        CPTF.localScale = new Vector3(1f, 1f, 1f);
                        CPTF.localEulerAngles = new Vector3(0f, 0f, 0f);
                    }
                }


                foreach (GameObject tabElement in tabElements)
                {
                    tabElement.transform.SetParent(element.GetComponent<RectTransform>().transform);

                    if (tabElement != null)
                    {
                        RectTransform CPTF = tabElement.GetComponent<RectTransform>();
                        CPTF.localPosition = new Vector3(CPTF.localPosition.x, CPTF.localPosition.y, 1f);
                        CPTF.localScale = new Vector3(1f, 1f, 1f);
                        CPTF.localEulerAngles = new Vector3(0f, 0f, 0f);
                    }
                }
                // The page layout is rebuilt after each line, so the newly added cells are
                // arranged at once.
                LayoutRebuilder.ForceRebuildLayoutImmediate(currentPage.GetComponent<RectTransform>());
            }


        }
        


        if (currentPage != null)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(currentPage.GetComponent<RectTransform>());
        }

        return currentPage;
    }

    /// <summary>
    /// Height is always added to PageFilling, while testHeight is only compared. With HeightPage
    /// 500, PageFilling 420 and Height 60 give 480; with testHeight 200 the sum 680 exceeds 500, so
    /// a new page starts and PageFilling becomes 60. A null currentPage or AnywayCreateNewPage also
    /// starts a new page.
    /// </summary>
    private GameObject TestFreePageOrGetNew(GameObject currentPage, float Height, float testHeight, bool AnywayCreateNewPage = false)
    {
        bool NeedCreateNewPage = false;
        if (currentPage == null)
        {
            NeedCreateNewPage = true;
        }

        if (AnywayCreateNewPage)
        {
            NeedCreateNewPage = true;
        }

        PageFilling += Height;        
        if (PageFilling + testHeight > HeightPage)
        {
            NeedCreateNewPage = true;
        }

        if (NeedCreateNewPage)
        {
            // The new page begins with the element's height already counted.
            PageFilling = Height;
            currentPage = CreateNewPage(currentPage);
        }

        return currentPage;
    }
    /// <summary>
    /// With firstPage true it makes a sheet and returns its front page; otherwise it climbs from
    /// the given page to that page's sheet and returns the back page. Two consecutive breaks
    /// therefore fill both sides of one sheet before a new sheet is made.
    /// </summary>
    private GameObject CreateNewPage(GameObject currentPage)
    {
        GameObject FreePage = null;
        if (firstPage)
        {
            firstPage = false;
            currentPage = CreateTypicalPage();
            FreePage = GetPage(currentPage, 0);
            return FreePage;
        }
        else
        {
            firstPage = true;
            // A page is the first child of a face, and a face is a child of the sheet, so two
            // parents up is the sheet root; this holds only for pages produced by GetPage.
            currentPage = currentPage.transform.parent.parent.gameObject;
            FreePage = GetPage(currentPage, 1);
            return FreePage;
        }

    }
    /// <summary>
    /// With three sheets already in Sheets, y is lowered by 0.003 and offsetYMax becomes y + 0.006,
    /// which is 0.003 above the base. A later sheet therefore lies below earlier ones before
    /// turning and above them after.
    /// </summary>
    private GameObject CreateTypicalPage()
    {
        GameObject page = Instantiate(TypicalPage);
        Vector3 newpageposition = newPagePosition;
        newpageposition.y = newpageposition.y - 0.001f*Sheets.Count;
        // Parented before positioning, so the local position and angles below are relative to the
        // book.
        page.transform.SetParent(transform);
        page.transform.localPosition = newpageposition;
        page.transform.localEulerAngles = newPageRotation;
        Sheet sheet = new Sheet();
        sheet.transform = page.transform;
        // Radius 0.5 and the angles 0 and 180 define the swing. Angle keeps its default of 0, so a
        // new sheet starts at AngleOpen with itsopen false.
        sheet.Distance = 0.5f;
        sheet.AngleOpen = 0f;
        sheet.AngleClose = 180f;
        sheet.offsetY = newpageposition.y;
        sheet.offsetYMax = newpageposition.y + ((0.001f * Sheets.Count)*2);
        // Added before GetPage runs, since GetPage numbers pages from Sheets.Count.
        Sheets.Add(sheet);
        return page;
    }
    /// <summary>
    /// With three sheets, face 0 is numbered 5 and face 1 is numbered 6. The number is added with
    /// dontCreatePage, so it is the first element on the page and its height is not counted in
    /// PageFilling.
    /// </summary>
    private GameObject GetPage(GameObject currentPage, int numberPage)
    {
        GameObject freePage = currentPage.transform.GetChild(numberPage).gameObject.transform.GetChild(0).gameObject;
        int number = (Sheets.Count - 1) * 2 + 1;
        TextVariations style = TextVariations.OddNumber;
        if (numberPage == 1)
        {
            number = number + 1;
            style = TextVariations.EvenNumber;
        }
        FillPage(0f, freePage, number.ToString(),style,null,true);        
        return freePage;
    }
    /// <summary>
    /// Rebuilds the layout, applies the root ContentSizeFitter on both axes, then rebuilds again,
    /// so the rect reflects the content before the element is placed; 3 units are added to every
    /// measured height.
    /// </summary>
    private float GetHeightTextElement(GameObject textElement)
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(textElement.GetComponent<RectTransform>());
        textElement.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        textElement.GetComponent<ContentSizeFitter>().SetLayoutVertical();
        LayoutRebuilder.ForceRebuildLayoutImmediate(textElement.GetComponent<RectTransform>());
        RectTransform rectTransform = textElement.GetComponent<RectTransform>();

        return rectTransform.rect.height+3f;
    }


    /// <summary>
    /// Makes an empty grid in the chosen colour with one header cell per column. The clone still
    /// contains the prefab's two template cells, so they are deactivated; header cells are fresh
    /// copies of template 0 labelled with the localized arrayTab[i, 0].
    /// </summary>
    private GameObject CreateTab(string[,] arrayTab, TextVariations textVariation, int countRow)
    {
        GameObject gameObject = null;

        if (textVariation == TextVariations.GridBlue || textVariation == TextVariations.GridGreen || textVariation == TextVariations.GridRed)
        {
            if (textVariation == TextVariations.GridBlue)
            {
                gameObject = Instantiate(GridBlue);
            }
            if (textVariation == TextVariations.GridGreen)
            {
                gameObject = Instantiate(GridGreen);
            }
            if (textVariation == TextVariations.GridRed)
            {
                gameObject = Instantiate(GridRed);
            }
            GridLayoutGroup gridLayoutGroup = gameObject.GetComponent<GridLayoutGroup>();
            gridLayoutGroup.constraintCount = countRow;

            Vector2 cellsize = gridLayoutGroup.cellSize;
            // Integer division splits 300 units across the columns: 3 columns give 100 each, and 7
            // give 42.
            cellsize.x = 300 / countRow;
            gridLayoutGroup.cellSize = cellsize;


            gameObject.transform.GetChild(0).gameObject.SetActive(false);
            gameObject.transform.GetChild(1).gameObject.SetActive(false);

            for (int i = 0; i < countRow; i++)
            {
                GameObject newobject = null;
                if (textVariation == TextVariations.GridBlue)
                {
                    newobject = Instantiate(GridBlue.transform.GetChild(0).gameObject);
                }
                if (textVariation == TextVariations.GridGreen)
                {
                    newobject = Instantiate(GridGreen.transform.GetChild(0).gameObject);
                }
                if (textVariation == TextVariations.GridRed)
                {
                    newobject = Instantiate(GridRed.transform.GetChild(0).gameObject);
                }
                Text TextComponent = newobject.GetComponentInChildren<Text>();
                TextComponent.text = LanguageScript.GetTextByLanguage(arrayTab[i, 0]);
                newobject.transform.SetParent(gameObject.transform);
            }
        }

        return gameObject;
    }

    /// <summary>
    /// Returns one body cell per column for the given line, copied from template 1 of the chosen
    /// grid prefab and labelled with the localized arrayTab[i, line]. The cells are returned
    /// unparented, and FillPage places them.
    /// </summary>
    private GameObject[] CreateTabElements(string[,] arrayTab, TextVariations textVariation, int line, int countRow)
    {
        
        GameObject gameObject = null;
        GameObject[] gameObjects = new GameObject[countRow];

        if (textVariation == TextVariations.GridBlue)
        {
            for (int i = 0; i < countRow; i++)
            {
                gameObject = Instantiate(GridBlue.transform.GetChild(1).gameObject);
                Text TextComponent = gameObject.GetComponentInChildren<Text>();
                TextComponent.text = LanguageScript.GetTextByLanguage(arrayTab[i, line]);

                gameObjects[i] = gameObject; 
            }
        }
        if (textVariation == TextVariations.GridGreen)
        {
            for (int i = 0; i < countRow; i++)
            {
                gameObject = Instantiate(GridGreen.transform.GetChild(1).gameObject);
                Text TextComponent = gameObject.GetComponentInChildren<Text>();
                TextComponent.text = LanguageScript.GetTextByLanguage(arrayTab[i, line]);
                
                gameObjects[i] = gameObject;
            }
        }
        if (textVariation == TextVariations.GridRed)
        {
            for (int i = 0; i < countRow; i++)
            {
                gameObject = Instantiate(GridRed.transform.GetChild(1).gameObject);
                Text TextComponent = gameObject.GetComponentInChildren<Text>();
                TextComponent.text = LanguageScript.GetTextByLanguage(arrayTab[i, line]);

                gameObjects[i] = gameObject;
            }
        }

        return gameObjects;
    }

    /// <summary>
    /// Picks the prefab for the variation and fills it. Plain text variants get the text and
    /// optional bold, HorizontalSpriteText also loads the first picture name, and image variants
    /// get one picture per SpriteRenderer.
    /// </summary>
    private GameObject CreateTextElement(string languageText, TextVariations textVariation, string[] arrayPicturesName, bool bold = false)
    {
        GameObject gameObject = null;
        if (textVariation == TextVariations.Caption
            || textVariation == TextVariations.EvenNumber
            || textVariation == TextVariations.OddNumber
            || textVariation == TextVariations.HorizontalText
            || textVariation == TextVariations.MiniCaption
            || textVariation == TextVariations.MiniMiniCaptionRed)
        {
            if (textVariation == TextVariations.Caption)
            {
                gameObject = Instantiate(Caption);
            }
            if (textVariation == TextVariations.EvenNumber)
            {
                gameObject = Instantiate(EvenNumber);
            }
            if (textVariation == TextVariations.OddNumber)
            {
                gameObject = Instantiate(OddNumber);
            }
            if (textVariation == TextVariations.HorizontalText)
            {
                gameObject = Instantiate(HorizontalText);
            }
            if (textVariation == TextVariations.MiniCaption)
            {
                gameObject = Instantiate(MiniCaption);
            }
            if (textVariation == TextVariations.MiniMiniCaptionRed)
            {
                gameObject = Instantiate(MiniMiniCaptionRed);
            }
            Text TextComponent = gameObject.GetComponentInChildren<Text>();
            TextComponent.text = languageText;
            if (bold)
                TextComponent.fontStyle = FontStyle.Bold;
        }
        else if (textVariation == TextVariations.HorizontalSpriteText)
        {
            gameObject = Instantiate(HorizontalSpriteText);
            Text TextComponent = gameObject.GetComponentInChildren<Text>();
            TextComponent.text = languageText;
            if (bold)
                TextComponent.fontStyle = FontStyle.Bold;
            SpriteRenderer Picture = gameObject.GetComponentInChildren<SpriteRenderer>();
            Sprite newsprite = getSpriteByName(arrayPicturesName[0]);
            // If the sprite fails to load, the prefab's own sprite stays in place.
            if (newsprite != null)
            {
                Picture.sprite = newsprite;
            }
        }
        else if (textVariation == TextVariations.Image1 || textVariation == TextVariations.Image2 || textVariation == TextVariations.Image3)
        {
            gameObject = null;
            if (textVariation == TextVariations.Image1)
            {
                gameObject = Instantiate(Image1);
            }
            if (textVariation == TextVariations.Image2)
            {
                gameObject = Instantiate(Image2);
            }
            if (textVariation == TextVariations.Image3)
            {
                gameObject = Instantiate(Image3);
            }

            // Names are matched to renderers in hierarchy order; a name that fails to load leaves
            // its renderer without a sprite.
            int i = 0;
            SpriteRenderer[] Pictures = gameObject.GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer spriteRenderer in Pictures)
            {
                spriteRenderer.sprite = getSpriteByName(arrayPicturesName[i]);
                i++;
            }
        }
        return gameObject;
    }

    /// <summary>
    /// Loads a sprite from Resources under Materials/Textures/Book; a failed load is reported
    /// through ErrorToClient and returns null.
    /// </summary>
    private Sprite getSpriteByName(string name)
    {
        Sprite currentsprite = Resources.Load<Sprite>("Materials/Textures/Book/" + name);
        if (currentsprite == null)
        {
            ErrorToClient.Write("Нет спрайта на картинку Materials/Textures/Book/" + name);
            return null;
        }
        else
        {
            return currentsprite;
        }
    }

    /// <summary>
    /// Moves every cover one step toward AngleClose when open is true, or toward AngleOpen
    /// otherwise, then places it on its circle and updates itsopen. ItsOpen changes only once all
    /// covers agree, so it keeps its previous value mid-turn.
    /// </summary>
    private void SetCoverOnCurrentPercent(bool open = true)
    {
        int CountOpened = 0;
        int CountClosed = 0;
        foreach (Sheet strCover in SheetsCover)
        {
            // Если открыть книгу
            if (open)
            {
                // Only the sign of the span matters here: with AngleOpen 0 and AngleClose 180, the
                // step is +20.
                float angle = ((strCover.AngleClose - strCover.AngleOpen) % 360);
                if (angle > 0) angle = 20;
                else angle = -20;

                // When the target is less than 20 away, the step shrinks to the remaining gap and
                // lands exactly on it, so the equality checks below can fire; from 170, the step
                // is 10 to reach 180.
                float angle2 = strCover.AngleClose - strCover.Angle;
                if (angle2 < 20 && angle2 > -20)
                {
                    angle = angle2;
                }

                strCover.Angle += angle;
                strCover.Angle = strCover.Angle % 360f;
            }
            // Если закрыть книгу
            else
            {
                float angle = ((strCover.AngleOpen - strCover.AngleClose) % 360);
                if (angle > 0) angle = 20;
                else angle = -20;

                float angle2 = strCover.AngleOpen - strCover.Angle;
                if (angle2 < 20 && angle2 > -20)
                {
                    angle = angle2;
                }

                strCover.Angle += angle;
                strCover.Angle = strCover.Angle % 360f;
            }

            // Progress along the turn, used to blend the offsets.
            float pc = getCurrentPercent(strCover, open);


            // The sheet moves on a circle of radius Distance, with cosine on x and sine on y.
            // Distance 0.5 gives x 0.5 at 0 degrees, the top of the circle at 90 and x -0.5 at
            // 180.
            float positionX = strCover.Distance * (float)System.Math.Sin(ConvertToRadians(strCover.Angle));
            float positionY = strCover.Distance * (float)System.Math.Cos(ConvertToRadians(strCover.Angle));

            // Offsets blend linearly from offsetX and offsetY at 0 percent to offsetXMax and
            // offsetYMax at 100 percent; halfway, with offsetY 0 and offsetYMax 0.002, the value
            // is 0.001.
            float offsetXNow = strCover.offsetX + ((strCover.offsetXMax - strCover.offsetX) * (pc / 100f));
            float offsetYNow = strCover.offsetY + ((strCover.offsetYMax - strCover.offsetY) * (pc / 100f));

            Vector3 newPosition = new Vector3(positionY + offsetXNow, positionX + offsetYNow);
            Vector3 newAngle = new Vector3(0f, 0f, strCover.Angle);

            strCover.transform.localPosition = newPosition;
            strCover.transform.localEulerAngles = newAngle;

            // The exact float comparison depends on the capped step above landing on the end
            // angle.
            if (strCover.Angle == strCover.AngleClose)
            {
                strCover.itsopen = true;
                // A cover reaching AngleClose resets page browsing to the first sheet.
                CurrentOpenPage = 0;
                CountOpened++;
            }
            if (strCover.Angle == strCover.AngleOpen)
            {
                strCover.itsopen = false;
                CountClosed++;
            }
        }

        // With an empty SheetsCover both counts equal the length, so the first branch sets ItsOpen
        // true.
        if (CountOpened == SheetsCover.Length)
        {
            ItsOpen = true;
        }
        else if (CountClosed == SheetsCover.Length)
        {
            ItsOpen = false;
        }
    }

    /// <summary>
    /// Both branches give the same value, the share of the way from AngleOpen to AngleClose. With
    /// AngleOpen 0, AngleClose 180 and Angle 60, the first gives 60/180 and the second gives 100 -
    /// (-120/-180)×100; both are 33.3. AngleOpen and AngleClose must differ, since their difference
    /// is the divisor.
    /// </summary>
    private float getCurrentPercent(Sheet str, bool open)
    {
        float percent = 0f;
        if (open)
        {
            float AngleFromOpenToClose = str.AngleClose - str.AngleOpen;
            float AngleNowMinusOpen = str.Angle - str.AngleOpen;
            percent = (((AngleNowMinusOpen) / (AngleFromOpenToClose)) * 100f);
        }
        else
        {
            float AngleOpenMinusClose = str.AngleOpen - str.AngleClose;
            float AngleNowMinusClose =  str.Angle - str.AngleClose;
            percent = 100f - (((AngleNowMinusClose) / (AngleOpenMinusClose)) * 100f);
        }
        return percent;
    }

    /// <summary>
    /// Cancels any running animation, then clears ItsOpen so the coroutine runs until every cover
    /// reaches AngleClose and every inner sheet is back at AngleOpen.
    /// </summary>
    public void OpenBook()
    {
        LetsSound();
        StopAllCoroutines();
        ItsOpen = false;
        StartCoroutine(OpenBookCoroutine());
    }

    /// <summary>
    /// Integer Random.Range excludes its upper bound, so the index stays within the array.
    /// </summary>
    private void LetsSound()
    {
        if (audios.Length <= 0) return;
        int newIndex = UnityEngine.Random.Range(0, audios.Length);
        audios[newIndex].Play();
    }

    /// <summary>
    /// Sets ItsOpen true so the loop runs until every cover is back at AngleOpen; inner sheets are
    /// stepped to AngleOpen along the way.
    /// </summary>
    public void CloseBook()
    {
        LetsSound();
        StopAllCoroutines();
        ItsOpen = true;
        StartCoroutine(CloseBookCoroutine());
    }

    /// <summary>
    /// Chooses the sheet to move from CurrentOpenPage and whether that sheet is turned. Going
    /// forward, a turned current sheet means the next one turns; otherwise the current one turns.
    /// Going back, a turned current sheet is turned back; otherwise the previous one is. With
    /// CurrentOpenPage 2, sheet 2 turned and next true, sheet 3 moves toward AngleClose.
    /// </summary>
    public void ChangePage(bool next = true)
    {
        if (!ItsOpen) return;
        if (rightNowPageChange) return;
        LetsSound();

        rightNowPageChange = true;
        int NeedPageToOpen = 0;
        if (next)
        {
            if (Sheets[CurrentOpenPage].itsopen)
            {
                NeedPageToOpen = CurrentOpenPage+1;
            }
            else
            {
                NeedPageToOpen = CurrentOpenPage;
            }
        }
        else
        {
            if (Sheets[CurrentOpenPage].itsopen)
            {
                NeedPageToOpen = CurrentOpenPage;
            }
            else
            {
                NeedPageToOpen = CurrentOpenPage-1;
            }
        }

        // Clamping makes the first and last sheets absorb requests past either end.
        if (NeedPageToOpen < 0) NeedPageToOpen = 0;
        if (NeedPageToOpen > Sheets.Count -1) NeedPageToOpen = Sheets.Count -1;

        // Stops a running open or close animation before the turn starts.
        StopAllCoroutines();
        StartCoroutine(OpenPageCoroutine(NeedPageToOpen, next));
    }

    /// <summary>
    /// Steps the chosen sheet until SetPageOnCurrentPercent clears rightNowPageChange at an end
    /// angle; WaitForSeconds resumes on a later frame, so at most one step runs per frame.
    /// </summary>
    IEnumerator OpenPageCoroutine(int NeedPage, bool open)
    {
        while (rightNowPageChange)
        {
            SetPageOnCurrentPercent(NeedPage, open);
            yield return new WaitForSeconds(0.005f);
        }
        yield return null;
    }

    /// <summary>
    /// Uses the same stepping and circle placement as the covers, but for one inner sheet. Reaching
    /// either end angle stores the sheet in CurrentOpenPage and ends the turn. For sheets from
    /// CreateTypicalPage the angle runs 0, 20 and so on up to 180 and lands exactly on each end.
    /// </summary>
    private void SetPageOnCurrentPercent(int NeedPage, bool open)
    {
        Sheet str = Sheets[NeedPage];
        // Если открыть страницу
        if (open)
        {
            float angle = ((str.AngleClose - str.AngleOpen) % 360);
            if (angle > 0) angle = 20;
            else angle = -20;

            float angle2 = str.Angle - str.AngleClose;
            if (angle2 < 20 && angle2 > -20)
            {
                angle = angle2;
            }

            str.Angle += angle;
            str.Angle = str.Angle % 360f;
        }
        // Если закрыть страницу
        else
        {
            float angle = ((str.AngleOpen - str.AngleClose) % 360);
            if (angle > 0) angle = 20;
            else angle = -20;

            float angle2 = str.Angle - str.AngleOpen;
            if (angle2 < 20 && angle2 > -20)
            {
                angle = angle2;
            }

            str.Angle += angle;
            str.Angle = str.Angle % 360f;
        }

        float pc = getCurrentPercent(str, open);

        float positionX = str.Distance * (float)System.Math.Sin(ConvertToRadians(str.Angle));
        float positionY = str.Distance * (float)System.Math.Cos(ConvertToRadians(str.Angle));

        float offsetXNow = str.offsetX + ((str.offsetXMax - str.offsetX) * (pc / 100f));
        float offsetYNow = str.offsetY + ((str.offsetYMax - str.offsetY) * (pc / 100f));

        Vector3 newPosition = new Vector3(positionY + offsetXNow, positionX + offsetYNow);
        Vector3 newAngle = new Vector3(0f, 0f, str.Angle);

        str.transform.localPosition = newPosition;
        str.transform.localEulerAngles = newAngle;

        if (str.Angle == str.AngleClose) { str.itsopen = true; CurrentOpenPage = NeedPage; rightNowPageChange = false; }
        if (str.Angle == str.AngleOpen) { str.itsopen = false; CurrentOpenPage = NeedPage; rightNowPageChange = false; }


    }

    /// <summary>
    /// Each tick swings the covers open and steps every inner sheet toward AngleOpen, so opening
    /// the book also returns it to its first page.
    /// </summary>
    IEnumerator OpenBookCoroutine()
    {
        while (!ItsOpen || someSheetIsOpen())
        {
            SetCoverOnCurrentPercent(true);
            for (int i = 0; i < Sheets.Count; i++)
            {
                SetPageOnCurrentPercent(i, false);
            }
            // SetPageOnCurrentPercent writes each sheet's index into CurrentOpenPage, so it is
            // reset to 0 after the loop over sheets.
            CurrentOpenPage = 0;
            rightNowPageChange = false;
            yield return new WaitForSeconds(0.005f);
        }
        yield return null;
    }

    /// <summary>
    /// Runs until every cover is at AngleOpen and no inner sheet is turned.
    /// </summary>
    IEnumerator CloseBookCoroutine()
    {
        while (ItsOpen || someSheetIsOpen())
        {
            SetCoverOnCurrentPercent(false);
            for (int i = 0; i < Sheets.Count; i++)
            {
                SetPageOnCurrentPercent(i, false);
            }

            yield return new WaitForSeconds(0.005f);
        }
        // The guard is released here as well, since CloseBook may have stopped a page turn that
        // was holding it.
        rightNowPageChange = false;
        yield return null;
    }

    /// <summary>
    /// True if any inner sheet has itsopen set, which holds from reaching AngleClose until the
    /// sheet is back at AngleOpen.
    /// </summary>
    private bool someSheetIsOpen()
    {
        bool someisopen = false;
        foreach (Sheet str in Sheets)
        {
            if (str.itsopen) someisopen = true;
        }
        return someisopen;
    }

    /// <summary>
    /// Converts degrees to radians; 90 gives π/2.
    /// </summary>
    public double ConvertToRadians(double angle)
    {
        return (Math.PI / 180) * angle;
    }

    /// <summary>
    /// Selects the prefab and the placement path: GridBlue, GridRed and GridGreen go through the
    /// table branch of FillPage, and every other value goes through CreateTextElement.
    /// </summary>
    public enum TextVariations
    {
        Caption,
        EvenNumber,
        OddNumber,
        HorizontalSpriteText,
        HorizontalText,
        Image1,
        Image2,
        Image3,
        MiniCaption,
        GridBlue,
        GridRed,
        GridGreen,      
        MiniMiniCaptionRed
    }

    /// <summary>
    /// State of one turning sheet or cover. The transform is what moves, Distance is the radius of
    /// its swing, Angle is the current rotation between AngleOpen and AngleClose, and the offset
    /// pairs give the pivot position at either end of the turn.
    /// </summary>
    [Serializable]
    public class Sheet
    {
        public Transform transform;
        public float Distance;
        public float offsetX;
        public float offsetXMax;
        public float offsetY;
        public float offsetYMax;
        /// <summary>
        /// Set on reaching AngleClose, cleared on reaching AngleOpen and unchanged in between.
        /// </summary>
        public bool itsopen;

        public float Angle;
        public float AngleOpen;
        public float AngleClose;
    }

    /// <summary>
    /// Collects what the rulebook shows for the level. The four feature flags come from
    /// DifficultySettings through field initializers, which run before the constructor body. The
    /// constructor then builds the per-country lists from LevelSettings.CountryData and copies the
    /// weight limits from LevelSettings.MinMaxWeightData.
    /// </summary>
    [Serializable]
    public class Information
    {
        public bool WeightStickers = DifficultySettings.ItUseInThatLvl("WeightStickers", false);
        public bool GroupPart = DifficultySettings.ItUseInThatLvl("GroupPart", false);
        public bool Documents = DifficultySettings.ItUseInThatLvl("Documents", false);
        public bool Phone = DifficultySettings.ItUseInThatLvl("Phone", false); 

        public List<MinMaxWeight> MinMaxWeightData = new List<MinMaxWeight>();
        public List<ExceptProducts> ExceptProductsDataCountry = new List<ExceptProducts>();
        public List<AddressesCountry> AdressesDataCountry = new List<AddressesCountry>();
        public List<PropertyPackage.CountryEnum> CanRadiactivityDataCountry = new List<PropertyPackage.CountryEnum>();
        public List<OnlyPackage> OnlyPackageDataCountry = new List<OnlyPackage>();
        public List<OnlyTypeDelivery> OnlyTypeDeliveryDataCountry = new List<OnlyTypeDelivery>();
        public List<PlusDate> PlusDateDataCountry = new List<PlusDate>();

        public Information()
        {
            // A country is added to a list only when its matching data is non-null and non-empty,
            // so FillBook can test list counts to decide which sections appear.
            foreach (CountrySettings.CountryData CountryDataForBook in LevelSettings.CountryData)
            {
                if (CountryDataForBook.canRadiactivity)
                {
                    CanRadiactivityDataCountry.Add(CountryDataForBook.Country);
                }
                if (CountryDataForBook.Addresses != null && CountryDataForBook.Addresses.Length > 0)
                {
                    AddressesCountry addressForBook = new AddressesCountry(CountryDataForBook.Country);
                    foreach (OtherSettings.Address strAddress in CountryDataForBook.Addresses)
                    {
                        // Areas are de-duplicated per country, while products, package types and
                        // delivery types are copied as they are.
                        if (addressForBook.Areas.Find(x=>x==strAddress.Area) == null)
                        {
                            addressForBook.Areas.Add(strAddress.Area);
                        }
                    }
                    AdressesDataCountry.Add(addressForBook);
                }
                if (CountryDataForBook.ExceptProducts != null && CountryDataForBook.ExceptProducts.Length > 0)
                {
                    ExceptProducts exceptProductsForBook = new ExceptProducts(CountryDataForBook.Country);
                    foreach (OtherSettings.Product ExceptProducts in CountryDataForBook.ExceptProducts)
                    {
                        exceptProductsForBook.Products.Add(ExceptProducts);
                    }
                    ExceptProductsDataCountry.Add(exceptProductsForBook);
                }
                if (CountryDataForBook.OnlyPackage != null && CountryDataForBook.OnlyPackage.Length > 0)
                {
                    OnlyPackage onlyTypePackageForBook = new OnlyPackage(CountryDataForBook.Country);
                    foreach (PackageInformation.TypeOfPackage OnlyPackage in CountryDataForBook.OnlyPackage)
                    {
                        onlyTypePackageForBook.TypeOfPackage.Add(OnlyPackage);
                    }
                    OnlyPackageDataCountry.Add(onlyTypePackageForBook);
                }
                if (CountryDataForBook.OnlyTypeDelivery != null && CountryDataForBook.OnlyTypeDelivery.Length > 0)
                {
                    OnlyTypeDelivery onlyTypeDeliveryForBook = new OnlyTypeDelivery(CountryDataForBook.Country);
                    foreach (PropertyPackage.TypeDeliveryEnum OnlyTypeDelivery in CountryDataForBook.OnlyTypeDelivery)
                    {
                        onlyTypeDeliveryForBook.TypeDelivery.Add(OnlyTypeDelivery);
                    }
                    OnlyTypeDeliveryDataCountry.Add(onlyTypeDeliveryForBook);
                }
                // Only countries with a positive extra day count are listed.
                if (CountryDataForBook.PlusDayToDelivery > 0)
                {
                    PlusDateDataCountry.Add(new Book.PlusDate(CountryDataForBook.Country, CountryDataForBook.PlusDayToDelivery));
                }

            }           

            foreach (OtherSettings.TypePackageInformationMinMaxWeight TypePackageInformation in LevelSettings.MinMaxWeightData)
            {
                MinMaxWeightData.Add(new MinMaxWeight(TypePackageInformation.Package,
                    TypePackageInformation.min, TypePackageInformation.max));
            }
        }
    }

    /// <summary>
    /// One row of the weight table: a package type with its minimum and maximum weight, which
    /// FillBook prints with ToString.
    /// </summary>
    public class MinMaxWeight
    {
        public PackageInformation.TypeOfPackage Package;
        public float min;
        public float max;

        public MinMaxWeight(PackageInformation.TypeOfPackage _Package, float _min,float _max)
        {
            Package = _Package;
            min = _min;
            max = _max;
        }
    }
    /// <summary>
    /// Areas of one country, filled by Information and printed as a one-column grid.
    /// </summary>
    public class AddressesCountry
    {
        public PropertyPackage.CountryEnum Country;
        public List<string> Areas;
        public AddressesCountry(PropertyPackage.CountryEnum _Country)
        {
            Country = _Country;
            Areas = new List<string>();
        }
    }
    /// <summary>
    /// Forbidden products of one country; FillBook prints the Name of each.
    /// </summary>
    public class ExceptProducts
    {
        public PropertyPackage.CountryEnum Country;
        public List<OtherSettings.Product> Products;
        public ExceptProducts(PropertyPackage.CountryEnum _Country)
        {
            Country = _Country;
            Products = new List<OtherSettings.Product>();
        }
    }

    /// <summary>
    /// Package types one country accepts, printed as a one-column grid headed by the country.
    /// </summary>
    public class OnlyPackage
    {
        public PropertyPackage.CountryEnum Country;
        public List<PackageInformation.TypeOfPackage> TypeOfPackage;
        public OnlyPackage(PropertyPackage.CountryEnum _Country)
        {
            Country = _Country;
            TypeOfPackage = new List<PackageInformation.TypeOfPackage>();
        }
    }

    /// <summary>
    /// Delivery types one country accepts, printed as a one-column grid headed by the country.
    /// </summary>
    public class OnlyTypeDelivery
    {
        public PropertyPackage.CountryEnum Country;
        public List<PropertyPackage.TypeDeliveryEnum> TypeDelivery;
        public OnlyTypeDelivery(PropertyPackage.CountryEnum _Country)
        {
            Country = _Country;
            TypeDelivery = new List<PropertyPackage.TypeDeliveryEnum>();
        }
    }

    /// <summary>
    /// Extra delivery days for one country, filled into the placeholders of one red line in the
    /// extra-days section.
    /// </summary>
    public class PlusDate
    {
        public PropertyPackage.CountryEnum Country;
        public int Plus;
        public PlusDate(PropertyPackage.CountryEnum _Country, int _Plus)
        {
            Country = _Country;
            Plus = _Plus;
        }
    }
}
