/*
 * Drives the station's instruments the way a player's input would: Day records the earlier days
 * and upgrades, then starts the day and keeps it in the day field; Parcel finds a parcel that
 * fits; and each test holds, aims, presses keys or sends trigger and collision messages before
 * running the scene for a fixed time and checking texts, angles, materials and velocities. Every
 * helper that reads the day field needs Day to have run first. The base class resets the static
 * game state and collects logged errors for each test, so tests start from the same state.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The instruments and controls of the station, used in scene 1 as the player
/// uses them. Nothing moves under physics in the stand-in: the test places what the player
/// carries and delivers the triggers and collisions that the physics would.
/// </summary>
public class InstrumentTests : GameTest
{
    /// <summary>
    /// Set only by Day and null before it; Look, StandBefore, Aim, Parcel and the keypad helpers
    /// all read it.
    /// </summary>
    Scenes.DayScene day;

    /// <summary>Starts that day for a player who has played the days before it and bought these upgrades.</summary>
    void Day(int number, params ToogleEnd.Type[] upgrades)
    {
        // Cash is 0. Upgrades land on the last recorded day, so they only take effect when number
        // is above 1; Day(1, upgrades) records no day and drops them.
        Played(number, 0, upgrades);
        day = StartDay(number);
    }

    /// <summary>A parcel of the day that fits; the ones that don't are taken away so that the spawner brings new ones.</summary>
    CreateNFillText Parcel(System.Func<CreateNFillText, bool> fits)
    {
        // At most 30 rounds of 1.2 s, so about 36 s of game time pass before the search gives up.
        for (int i = 0; i < 30; i++)
        {
            // Entries can be null, and y > 0 keeps only parcels still in play; parcels pushed down
            // in an earlier round fail it.
            CreateNFillText found = LevelSettings.AllPackages.FirstOrDefault(p => p != null && p.transform.position.y > 0 && fits(p));
            if (found != null)
                return found;
            foreach (CreateNFillText other in LevelSettings.AllPackages.Where(p => p != null && p.transform.position.y > 0))
            {
                // Dropping the parcel 10 below stops it from matching again. The trigger exit then
                // tells the spawner the parcel has left.
                other.transform.position += Vector3.down * 10;
                day.Spawner.SendMessage("OnTriggerExit", other.GetComponent<Collider>());
            }
            // Gives the spawner 1.2 s to bring new parcels before the next search.
            Scenes.Run(1.2f);
        }
        throw new System.Exception("no such parcel came");
    }

    void Look(Component target) => day.Camera.LookAt(target.transform);

    /// <summary>
    /// Clears Mouse0 only, so it undoes Hold only while the player's PickUp key is Mouse0.
    /// </summary>
    void Release()
    {
        Host.SetKey(KeyCode.Mouse0, false);
        Scenes.Run(0.1f);
    }

    /// <summary>The player walks up to it: it is a metre before their eyes.</summary>
    void StandBefore(Component thing)
    {
        // The body goes 1.6 below and 1 back along z. With the eyes 1.6 above the body, the thing
        // then sits 1 m ahead on +z at eye height.
        day.Move.transform.position = thing.transform.position + new Vector3(0, -1.6f, -1);
    }

    void Press(ButtonScript button)
    {
        // A full press takes 0.5 s: 0.1 s held, 0.1 s released, then 0.3 s for the button's
        // effect.
        Hold(button);
        Release();
        Scenes.Run(0.3f);
    }

    /// <summary>The carried instrument between the eyes and the target, the view on the target.</summary>
    void Aim(Component instrument, Component target)
    {
        // Places the instrument 60% of the way from the eyes to the target: with the camera at z 0
        // and the target at z 1, it sits at z 0.6.
        instrument.transform.position = Vector3.Lerp(day.Camera.position, target.transform.position, 0.6f);
        Look(target);
    }

    static Collider Col(Component c) => c.GetComponent<Collider>();

    /// <summary>
    /// Unity leaves inactive objects out here by default, so hidden texts such as unused hints are
    /// not returned; the texts come back in hierarchy order.
    /// </summary>
    static string[] Texts(Component root) => root.GetComponentsInChildren<Text>().Select(t => t.text).ToArray();

    /// <summary>
    /// Goes through ToString so that enum values, such as a country's allowed packages, can be
    /// translated too.
    /// </summary>
    static string Tr(object text) => LanguageScript.GetTextByLanguage(text.ToString());

    /// <summary>
    /// Unity reports these angles in 0 to 360, so a closed sheet reads 0 and a turned one 180.
    /// </summary>
    static float[] Angles(IEnumerable<Book.Sheet> sheets) => sheets.Select(s => s.transform.localEulerAngles.z).ToArray();

    /// <summary>
    /// Each printed sheet carries a Monitor; this throws if no active object named Sheets exists.
    /// </summary>
    Monitor[] Printed => GameObject.Find("Sheets").GetComponentsInChildren<Monitor>();

    // ---- the rule book ----

    [Fact]
    public void RuleBookOfTheLastDayHoldsEveryRuleAndItsPagesTurn()
    {
        Day(30);
        Book book = day.Book;
        string[] pages = Texts(book);
        // Each header must match one page text exactly, after translation.
        foreach (string rule in new[] { "Group number:", "Accompanying documents:", "Call the client:", "Weight rules", "Weight stickers:", "Country regions:",
            "Country forbidden things:", "A radioactive parcel is possible:", "Available package:", "Available type delivery:", "Addition of days to delivery:" })
            Assert.Contains(Tr(rule), pages);
        foreach (OtherSettings.TypePackageInformationMinMaxWeight weight in LevelSettings.MinMaxWeightData)
            Assert.Superset(new HashSet<string> { Tr(weight.Package), weight.min.ToString(), weight.max.ToString() }, new HashSet<string>(pages));
        foreach (CountrySettings.CountryData country in LevelSettings.CountryData)
        {
            // The null checks with empty fallbacks let countries without forbidden products or
            // package and delivery limits add nothing.
            IEnumerable<object> cells = country.Addresses.Select(a => a.Area).Concat<object>(country.ExceptProducts?.Select(p => p.Name) ?? new string[0])
                .Concat(country.OnlyPackage?.Cast<object>() ?? new object[0]).Concat(country.OnlyTypeDelivery?.Cast<object>() ?? new object[0]);
            Assert.Superset(new HashSet<string>(cells.Select(Tr)), new HashSet<string>(pages));
            if (country.PlusDayToDelivery > 0)
                Assert.Contains("Country " + Tr(country.Country) + " needs " + country.PlusDayToDelivery + " additional days. ", pages);
        }

        Hold(book);
        Scenes.Run(0.3f);
        // Holding the book opens it, which turns the cover to 180.
        Assert.Equal(180, book.SheetsCover[0].transform.localEulerAngles.z);
        Host.PressKey(KeyCode.E);
        Scenes.Run(0.3f);
        Host.PressKey(KeyCode.E);
        Scenes.Run(0.3f);
        // Two E presses turn the first two sheets; the third stays at 0.
        Assert.Equal(new float[] { 180, 180, 0 }, Angles(book.Sheets.Take(3)));
        Host.PressKey(KeyCode.Q);
        Scenes.Run(0.3f);
        // Q turns back only the last turned sheet.
        Assert.Equal(new float[] { 180, 0, 0 }, Angles(book.Sheets.Take(3)));
        Release();
        Scenes.Run(0.3f);
        // Letting go closes the book: the cover and every sheet return to 0.
        Assert.Equal(0, book.SheetsCover[0].transform.localEulerAngles.z);
        Assert.All(Angles(book.Sheets), angle => Assert.Equal(0, angle));
    }

    [Fact]
    public void BookOfTheFirstDayHoldsOnlyTheMainRulesAndTurnsWithinItsPagesWhenOpen()
    {
        Day(1);
        Book book = day.Book;
        string[] pages = Texts(book);
        Assert.Contains(Tr("Main rules"), pages);
        Assert.DoesNotContain(Tr("Weight rules"), pages);
        Assert.DoesNotContain(Tr("Country rules"), pages);
        Assert.DoesNotContain(Tr("Group number:"), pages);

        // Mouse0 is held before the view is on the book, so the pickup happens on this single
        // frame.
        Host.SetKey(KeyCode.Mouse0, true);
        Look(book);
        Host.Frame();
        Host.PressKey(KeyCode.E);
        Scenes.Run(0.3f);
        // The test expects this first E press, so soon after the pickup, to leave the first sheet
        // unturned.
        Assert.Equal(0, book.Sheets[0].Angle);
        Host.PressKey(KeyCode.Q);
        Scenes.Run(0.3f);
        // Q on the first page does not turn anything below 0.
        Assert.Equal(0, book.Sheets[0].Angle);
        // Sheets.Count + 1 presses, one past the last sheet, so the extra press lands where there
        // is no sheet left to turn.
        for (int i = 0; i <= book.Sheets.Count; i++)
        {
            Host.PressKey(KeyCode.E);
            Scenes.Run(0.3f);
        }
        Assert.All(Angles(book.Sheets), angle => Assert.Equal(180, angle));
        // Errors holds every non-Log message, so an index error from that extra press would show
        // here.
        Assert.DoesNotContain(Errors, e => e.StartsWith("ArgumentOutOfRange"));
    }

    // ---- the scanner, the monitor and the printer ----

    [Fact]
    public void ScannerAimedAtABarcodePrintsTheParcelsDocuments()
    {
        Day(12);
        CreateNFillText parcel = Parcel(p => p.Data.Barcode != null && p.Data.Barcode.Active);
        Hold(day.Scanner);
        Aim(day.Scanner, parcel.Data.Barcode.TextObject);
        Scenes.Run(0.5f);

        // Exactly one sheet must have been printed.
        Monitor sheet = Printed.Single();
        Assert.Equal(parcel.Data.Documents.Number.Number, sheet.TextNumber.text);
        Assert.Equal(parcel.Data.Documents.Country.Country, sheet.TextCountry.text);
        Assert.Equal(parcel.Data.Documents.DateDelivery.Date, sheet.TextDate.text);
        // The delivery type is shown as an image, so the same sprite object is expected.
        Assert.Same(parcel.Data.Documents.TypeDelivery.TypeDelivery, sheet.TextTypeDelivery.sprite);
    }

    [Fact]
    public void WithTheMonitorAndAutoPhoneTheScanShowsOnTheMonitorAndThePhoneDials()
    {
        // With these upgrades the scan goes to the monitor instead of a printed sheet, and the
        // phone is dialled by itself.
        Day(16, ToogleEnd.Type.Monitor, ToogleEnd.Type.AutoPhone);
        CreateNFillText parcel = Parcel(p => p.Data.Call != null && p.Data.Call.Active);
        Hold(day.Scanner);
        Aim(day.Scanner, parcel.Data.Barcode.TextObject);
        Scenes.Run(0.5f);

        Assert.Equal(parcel.Data.Documents.Number.Number, day.Monitor.TextNumber.text);
        Assert.Equal(parcel.Data.Documents.Phone.Number, day.Monitor.TextPhone.text);
        // The display puts dashes after the first and fourth digits: "12345678" becomes
        // "1-2345678" and then "1-234-5678".
        Assert.Equal(parcel.Data.Call.Number.Insert(1, "-").Insert(5, "-"), day.Phone.text.text);
        Assert.True(day.Phone.Ring.isPlaying);
    }

    [Fact]
    public void ScannerReadsOnlyBarcodesWhileOnAndPrintsEachScanOnce()
    {
        Day(12);
        // This parcel has a barcode area but no active barcode; mail is excluded.
        CreateNFillText plain = Parcel(p => p.TypeOfPackage != PackageInformation.TypeOfPackage.Mail && !p.Data.Barcode.Active);
        Hold(day.Scanner);
        Aim(day.Scanner, plain.TextsBarcode.GetChild(0));
        // 1.5 s on the empty barcode area must print nothing.
        Scenes.Run(1.5f);
        Assert.Empty(Printed);

        CreateNFillText parcel = Parcel(p => p.Data.Barcode != null && p.Data.Barcode.Active);
        Aim(day.Scanner, parcel.Data.Barcode.TextObject);
        Scenes.Run(2.5f);
        // 2.5 s on a live barcode prints once, not once per frame.
        Assert.Single(Printed);
        Release();
        Scenes.Run(5f);
        // After the scanner is released, 5 s more bring no second sheet.
        Assert.Single(Printed);
    }

    // ---- the dosimeter ----

    [Fact]
    public void DosimeterRisesToTheParcelsRadioactivityAndSettlesAtZeroWhenSwitchedOff()
    {
        Day(9);
        CreateNFillText parcel = Parcel(p => true);
        // Sets the reading directly so the expected value is known.
        parcel.Data.Radioactivity.Radioactivity = 120.4f;
        Hold(day.Dosimeter);
        Aim(day.Dosimeter, parcel);
        Scenes.Run(3f);
        // Both the display and this side format with the current culture.
        Assert.Equal(120.4.ToString(), day.Dosimeter.text.text);

        Release();
        List<float> falling = new List<float>();
        // 250 samples of 0.02 s cover 5 s.
        for (int i = 0; i < 250; i++)
        {
            Scenes.Run(0.02f);
            falling.Add(float.Parse(day.Dosimeter.text.text));
        }
        // OrderByDescending is a stable sort, so the list equals its sorted copy only if the
        // reading never rises.
        Assert.Equal(falling.OrderByDescending(v => v), falling);
        Assert.Equal(0, falling.Last());
    }

    [Fact]
    public void DosimeterStopsAtTheEndOfItsScaleAndFallsWhenAimedAway()
    {
        Day(9);
        CreateNFillText parcel = Parcel(p => true);
        parcel.Data.Radioactivity.Radioactivity = 900;
        Hold(day.Dosimeter);
        Aim(day.Dosimeter, parcel);
        Scenes.Run(8f);
        // 900 is past the scale: the display stops at 500 and the needle at 270.
        Assert.Equal("500", day.Dosimeter.text.text);
        Assert.Equal(270, day.Dosimeter.valueTransform.localEulerAngles.z, 3);

        // A negative x angle tilts the view up and away from the parcel, while the dosimeter is
        // still held.
        day.Camera.rotation = Quaternion.Euler(-60, 0, 0);
        Scenes.Run(8f);
        Assert.Equal("0", day.Dosimeter.text.text);
        Assert.Equal(0, day.Dosimeter.valueTransform.localEulerAngles.z, 3);
    }

    // ---- the scales ----

    void Touch(Component a, Component b, string message = "OnCollisionEnter")
    {
        // Each side gets a collision naming the other's collider, and objects without the handler
        // are skipped without an error.
        a.SendMessage(message, new Collision(Col(b)), SendMessageOptions.DontRequireReceiver);
        b.SendMessage(message, new Collision(Col(a)), SendMessageOptions.DontRequireReceiver);
    }

    [Fact]
    public void ScalesShowTheWeightOfTheParcelOnThePlate()
    {
        Day(3);
        CreateNFillText parcel = Parcel(p => true);
        // Placed 0.26 above the plate before the contact is delivered.
        parcel.transform.position = day.Plate.transform.position + Vector3.up * 0.26f;
        Touch(day.Plate, parcel);
        Scenes.Run(1f);
        // The display rounds to two places, so the expected text is rounded the same way.
        Assert.Equal(System.Math.Round(parcel.Data.Weight.Weight, 2).ToString(), day.Scale.text.text);

        Touch(day.Plate, parcel, "OnCollisionExit");
        Scenes.Run(1f);
        Assert.Equal("0", day.Scale.text.text);
    }

    [Fact]
    public void ScalesWeighAParcelLyingOnAnotherButNotThePlayer()
    {
        Day(3);
        CreateNFillText below = Parcel(p => true);
        // A second parcel in play, other than the first.
        CreateNFillText above = LevelSettings.AllPackages.First(p => p != below && p.transform.position.y > 0);
        Touch(day.Plate, below);
        Touch(below, above);
        // The player touches the plate too, but the expected weight is only the two parcels' sum.
        Touch(day.Plate, day.Move);
        Scenes.Run(2f);
        Assert.Equal(System.Math.Round(below.Data.Weight.Weight + above.Data.Weight.Weight, 2).ToString(), day.Scale.text.text);
    }

    // ---- the X-ray machine ----

    [Fact]
    public void XRayToggleClosesTheDoorsAndXRaysTheParcelsInside()
    {
        Day(5);
        CreateNFillText parcel = Parcel(p => true);
        Renderer body = parcel.GetComponent<Renderer>();
        // Kept so the test can check that this same material object is put back after the scan.
        Material own = body.material;
        parcel.transform.position = day.XRay.transform.position;
        // Entering the trigger registers the parcel as inside the machine.
        day.XRay.SendMessage("OnTriggerEnter", Col(parcel));

        Press(day.XRayButton);
        Scenes.Run(1.2f);
        Scaner.Door door = day.XRay.doors[0];
        // Unity's Vector3 equality is approximate, so the door only needs to reach its closed
        // position within float error.
        Assert.True(door.close == door.door.transform.localPosition);
        Assert.Same(day.XRay.XRayMaterial, body.material);
        Assert.True(day.XRay.ActivatedElements[0].activeSelf);

        // A second press reverses it all: the own material returns, the element goes off and the
        // doors open.
        Press(day.XRayButton);
        Scenes.Run(1.2f);
        Assert.Same(own, body.material);
        Assert.False(day.XRay.ActivatedElements[0].activeSelf);
        Assert.True(door.open == door.door.transform.localPosition);
    }

    [Fact]
    public void XRayWaitsForClosedDoorsAndSparesTheParcelThatLeft()
    {
        Day(5);
        CreateNFillText stays = Parcel(p => true);
        CreateNFillText leaves = LevelSettings.AllPackages.First(p => p != stays && p.transform.position.y > 0);
        Material own = leaves.GetComponent<Renderer>().material;
        day.XRay.SendMessage("OnTriggerEnter", Col(stays));
        day.XRay.SendMessage("OnTriggerEnter", Col(leaves));
        // This parcel enters and leaves, so only the first one stays inside.
        day.XRay.SendMessage("OnTriggerExit", Col(leaves));

        Press(day.XRayButton);
        // Press takes 0.5 s; the doors are not yet closed, so nothing is X-rayed yet.
        Assert.NotSame(day.XRay.XRayMaterial, stays.GetComponent<Renderer>().material);
        Scenes.Run(1f);
        // One second later the doors are closed and the parcel that stayed is X-rayed.
        Assert.Same(day.XRay.XRayMaterial, stays.GetComponent<Renderer>().material);
        Assert.Same(own, leaves.GetComponent<Renderer>().material);
    }

    // ---- the phone ----

    void Dial(string keys)
    {
        // Each character is pressed as the keypad key with that name, 0.5 s per key.
        foreach (char key in keys)
            Press(day.Keypad[key.ToString()]);
    }

    List<string> Listen(float seconds)
    {
        List<string> heard = new List<string>();
        // Samples every 0.02 s, so 20 s means 1000 samples.
        for (float t = 0; t < seconds; t += 0.02f)
        {
            Scenes.Run(0.02f);
            // Only texts not heard yet are added, so lines are kept in order of first appearance
            // and a line equal to an earlier one is listed once.
            heard.AddRange(Texts(day.Phone.Messages).Except(heard));
        }
        return heard;
    }

    [Fact]
    public void DialingAParcelsNumberPlaysTheClientsLines()
    {
        Day(16);
        CreateNFillText parcel = Parcel(p => p.Data.Call != null && p.Data.Call.Active);
        // Stands at the phone so the keypad can be pressed.
        StandBefore(day.Phone);
        Dial(parcel.Data.Call.Number);
        Assert.Equal(parcel.Data.Call.Number.Insert(1, "-").Insert(5, "-"), day.Phone.text.text);

        Press(day.Keypad["PHONE"]);
        Assert.True(day.Phone.Ring.isPlaying);
        // Each line is expected as the translated speaker label, a colon and the text.
        Assert.Equal(parcel.Data.Call.PhoneTexts.Select(t => Tr(t.ItsMyText ? "Me" : "Somebody") + ": " + t.Text), Listen(20));
        Assert.Equal(string.Empty, day.Phone.text.text);
    }

    [Fact]
    public void KeypadEditsTheNumberAndANumberNoParcelHasGetsNoAnswer()
    {
        Day(16);
        StandBefore(day.Phone);
        // Eleven digits are typed, but the display keeps ten, dashed after the first, fourth,
        // sixth and eighth digits.
        Dial("12345678901");
        Assert.Equal("1-234-56-78-90", day.Phone.text.text);
        Press(day.Keypad["BACKSPACE"]);
        Assert.Equal("1-234-56-78-9", day.Phone.text.text);
        Press(day.Keypad["CLEAR"]);
        Assert.Equal(string.Empty, day.Phone.text.text);

        Dial("5");
        Press(day.Keypad["PHONE"]);
        Assert.True(day.Phone.Ring.isPlaying);
        Assert.Empty(Listen(5)); // one or two rings of 2 s
        Assert.False(day.Phone.Ring.isPlaying);
        Assert.True(day.Phone.StopRing.isPlaying); // the hang-up tone
        Assert.Equal(string.Empty, day.Phone.text.text);
    }

    // ---- weight stickers ----

    /// <summary>The stickers at the machine's outlet fall onto its tray below.</summary>
    Sticker[] FallFromTheOutlet()
    {
        // Freshly dispensed stickers sit exactly at the outlet.
        Vector3 outlet = day.StickerMachine.targetTransform.position;
        Sticker[] fallen = GameObject.Find("Stickers").GetComponentsInChildren<Sticker>().Where(s => s.transform.position == outlet).ToArray();
        foreach (Sticker sticker in fallen)
            sticker.transform.position = outlet + Vector3.down * 0.3f;
        return fallen;
    }

    void Stick(Sticker sticker, params CreateNFillText[] parcels)
    {
        // Dots take the parcels in turn: with four dots and two parcels, dots 0 and 2 touch the
        // first and dots 1 and 3 the second.
        for (int i = 0; i < sticker.DotsCollider.Length; i++)
            sticker.DotsCollider[i].SendMessage("OnTriggerEnter", Col(parcels[i % parcels.Length]));
        // Gives the sticker 0.2 s to react to its dots.
        Scenes.Run(0.2f);
    }

    [Fact]
    public void DispensedStickersStuckToAParcelSettleItsStickerError()
    {
        Day(18);
        CreateNFillText parcel = Parcel(p => p.TypeOfPackage == PackageInformation.TypeOfPackage.Box);
        // A known weight with its stickers cleared, so the sticker error follows only from the
        // stickers stuck here.
        parcel.Data.Weight.Weight = 1.6f;
        parcel.Data.Weight.SetRoundWeight();
        parcel.Data.Weight.Stickers.Clear();

        List<Sticker> stuck = new List<Sticker>();
        for (int i = 0; i < 2; i++)
        {
            Sticker sticker = FallFromTheOutlet().Single();
            // No second sticker comes out within 2.1 s; the next round expects one again after the
            // sticking and the further 2 s.
            Scenes.Run(2.1f);
            Assert.Empty(FallFromTheOutlet());
            // The two stickers go side by side at x -0.1 and +0.1, 0.26 above the parcel.
            sticker.transform.position = parcel.transform.position + new Vector3(-0.1f + 0.2f * i, 0.26f, 0);
            Stick(sticker, parcel);
            Assert.True(sticker.InStick);
            // The first sticker is expected to leave the error set and the second to clear it.
            Assert.Equal(i == 0, parcel.Data.Weight.ErrorStickers);
            stuck.Add(sticker);
            Scenes.Run(2f);
        }

        GameSettings.Player.settings.Unstick = KeyCode.U; // rebound in the options
        Look(stuck[0]);
        Host.PressKey(KeyCode.U);
        Scenes.Run(0.1f);
        Assert.False(stuck[0].InStick);
        // Pulling off one sticker brings the error back.
        Assert.True(parcel.Data.Weight.ErrorStickers);
    }

    [Fact]
    public void StickerSticksOnlyWhenAllItsDotsTouchOneParcel()
    {
        Day(18);
        CreateNFillText parcel = Parcel(p => p.TypeOfPackage == PackageInformation.TypeOfPackage.Box);
        CreateNFillText other = LevelSettings.AllPackages.First(p => p != parcel && p.transform.position.y > 0);
        Sticker sticker = FallFromTheOutlet().Single();
        int before = parcel.Data.Weight.Stickers.Count;

        // The dots are split between two parcels, so the sticker must not stick.
        Stick(sticker, parcel, other);
        Assert.False(sticker.InStick);
        // One dot leaving the other parcel is still not enough, because it never touched the first
        // parcel.
        sticker.DotsCollider[1].SendMessage("OnTriggerExit", Col(other));
        Scenes.Run(0.2f);
        Assert.False(sticker.InStick);
        Stick(sticker, parcel);
        Assert.True(sticker.InStick);
        // Once stuck, the sticker is parented to the parcel and counted in its weight stickers.
        Assert.Same(parcel.transform, sticker.transform.parent);
        Assert.Equal(before + 1, parcel.Data.Weight.Stickers.Count);
    }

    // ---- conveyors, buttons, doors ----

    [Fact]
    public void ConveyorButtonsStartStopAndReverseTheBeltThatCarriesItsLoad()
    {
        Day(1);
        CreateNFillText parcel = Parcel(p => true);
        Rigidbody load = parcel.GetComponent<Rigidbody>();
        // Delivers the contact that puts the parcel on the belt as its load.
        day.Conveyor.SendMessage("OnCollisionEnter", new Collision(Col(parcel)));

        // Start works only while held, so the belt stops when it is released.
        Hold(day.ConveyorStart);
        Assert.True(day.Conveyor.conveyorOn);
        Vector3 forward = load.velocity;
        Assert.Equal(1, forward.magnitude, 3);
        // Speed 1 along -z without the speed upgrade.
        Assert.Equal(-1, forward.z, 3); // along the belt towards the player
        Release();
        Assert.False(day.Conveyor.conveyorOn);

        // Reverse toggles: one press runs the belt backwards at the opposite velocity, the next
        // stops it.
        Press(day.ConveyorReverse);
        Assert.True(day.Conveyor.conveyorOn);
        Assert.Equal(-forward, load.velocity);
        Press(day.ConveyorReverse);
        Assert.False(day.Conveyor.conveyorOn);
        Press(day.ConveyorReverse);
        // Stop halts a belt running in reverse.
        Press(day.ConveyorStop);
        Assert.False(day.Conveyor.conveyorOn);
    }

    [Fact]
    public void BlockedDoorReleasesTheReverseButtonAndAFasterBeltDropsWhatLeftIt()
    {
        Day(2, ToogleEnd.Type.ConveyorSpeed);
        CreateNFillText parcel = Parcel(p => true);
        Rigidbody load = parcel.GetComponent<Rigidbody>();
        day.Conveyor.SendMessage("OnCollisionEnter", new Collision(Col(parcel)));
        Press(day.ConveyorReverse);
        // The ConveyorSpeed upgrade doubles the belt speed from 1 to 2.
        Assert.Equal(2, load.velocity.magnitude, 3);

        // A parcel in the door trigger stops the belt.
        day.Door.SendMessage("OnTriggerStay", Col(parcel));
        Assert.False(day.Conveyor.conveyorOn);
        // The test expects the first press after that stop to leave the belt off and only the
        // second to start it.
        Press(day.ConveyorReverse);
        Assert.False(day.Conveyor.conveyorOn);
        Press(day.ConveyorReverse);
        Assert.True(day.Conveyor.conveyorOn);

        day.Conveyor.SendMessage("OnCollisionExit", new Collision(Col(parcel)));
        // The parcel has left the belt and its velocity is zeroed, so any motion after 0.2 s would
        // have to come from the belt.
        load.velocity = Vector3.zero;
        Scenes.Run(0.2f);
        Assert.Equal(Vector3.zero, load.velocity);
    }

    // ---- the player's controls ----

    [Fact]
    public void PlayerWalksLooksAndPicksUpTurnsAndThrowsAParcel()
    {
        Day(1);
        // Rebinds Forward so the test knows which key walks.
        GameSettings.Player.settings.Forward = KeyCode.UpArrow;
        Rigidbody player = day.Move.GetComponent<Rigidbody>();
        Host.SetKey(KeyCode.UpArrow, true);
        Scenes.Run(0.5f);
        Assert.True(player.velocity.z > 5);
        Assert.True(day.Move.walkSound.sourse.isPlaying);
        Host.SetKey(KeyCode.UpArrow, false);
        Scenes.Run(0.5f);
        Assert.True(player.velocity.magnitude < 0.1f);

        Host.SetAxis("Mouse X", 1);
        Host.SetAxis("Mouse Y", 1);
        Scenes.Run(1f);
        // Pitch stops at 290, which is 70 above level in Unity's 0 to 360 angles; the opposite
        // limit below is 70.
        Assert.Equal(290, day.Camera.eulerAngles.x, 3);
        Assert.True(day.Camera.eulerAngles.y > 90);
        Host.SetAxis("Mouse X", 0);
        Host.SetAxis("Mouse Y", -1);
        Scenes.Run(2f);
        Assert.Equal(70, day.Camera.eulerAngles.x, 3);
        Host.SetAxis("Mouse Y", 0);

        CreateNFillText parcel = Parcel(p => true);
        Hold(parcel);
        // Picking up puts the parcel in hand and also starts the game, which the base class had
        // reset.
        Assert.Same(parcel.gameObject, LevelSettings.GameObjectInHand);
        Assert.True(LevelSettings.GameStart);
        // Holding Q spins the held parcel.
        Host.SetKey(KeyCode.Q, true);
        Scenes.Run(0.1f);
        Assert.NotEqual(Vector3.zero, parcel.GetComponent<Rigidbody>().angularVelocity);
        Host.SetKey(KeyCode.Q, false);
        Host.SetKey(KeyCode.Space, true);
        Scenes.Run(0.1f);
        Assert.Null(LevelSettings.GameObjectInHand);
        // Space throws it: the hand empties and the parcel leaves at speed 10.
        Assert.Equal(10, parcel.GetComponent<Rigidbody>().velocity.magnitude, 3);
        // A hit with a relative velocity of 12 plays the collision sound.
        parcel.SendMessage("OnCollisionEnter", new Collision(Col(day.Conveyor), new Vector3(0, 0, -12)));
        Assert.True(parcel.GetComponent<ItemSound>().EnterCollision.isPlaying); // it hits the belt, and sounds
    }

    [Fact]
    public void KeyHintsFollowWhatIsLookedAtOrHeld()
    {
        // Day 18 is used so that the unstick hint exists.
        Day(18);
        CreateNFillText parcel = Parcel(p => true);
        Look(parcel);
        Scenes.Run(0.3f);
        Assert.Equal(new[] { Tr("to pick up"), Tr("unstick") }, Texts(day.Help));
        Hold(day.Book);
        Scenes.Run(0.3f);
        Assert.Equal(new[] { Tr("to throw out"), Tr("previous page"), Tr("next page") }, Texts(day.Help));
        Release();
        day.Camera.rotation = Quaternion.Euler(-60, 0, 0);
        Scenes.Run(0.3f);
        // With nothing looked at or held, every hint text is inactive, so none are returned.
        Assert.Empty(Texts(day.Help));
    }

    [Fact]
    public void ThrowPowerUpgradeThrowsHarderStickersLessAndWhatGoesOutOfReachIsDropped()
    {
        Day(18, ToogleEnd.Type.ThrowPower);
        Sticker sticker = FallFromTheOutlet().Single();
        Hold(sticker);
        Host.PressKey(KeyCode.Space);
        Scenes.Run(0.1f);
        // With this upgrade a thrown sticker leaves at 20/3, about 6.667.
        Assert.Equal(20 / 3f, sticker.GetComponent<Rigidbody>().velocity.magnitude, 3);
        Release();

        Hold(day.Dosimeter);
        // A held item is on layer 10.
        Assert.Equal(10, day.Dosimeter.gameObject.layer);
        // Moving the held item 8 along z, out of reach, makes the player drop it within 1.2 s and
        // puts it back on layer 0.
        day.Dosimeter.transform.position = new Vector3(0, 0, 8);
        Scenes.Run(1.2f);
        Assert.Null(LevelSettings.GameObjectInHand);
        Assert.Equal(0, day.Dosimeter.gameObject.layer);
    }
}
