// The host part: the instruments of scene 1 (see Scenes.cs): the rule book, the barcode
// scanner with its monitor and printer, the dosimeter, the scales, the phone, the X-ray
// machine, the conveyor with its buttons and door, and the sticker machine.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// All positions are world coordinates. The scanner, dosimeter, book and scales stand in a row
    /// at y 0.8 and z 1.2, at x -0.6, -0.2, 0.2 and 0.8.
    /// </summary>
    static void BuildInstruments(DayScene day)
    {
        // the monitor and the printer first: DeactiveByLvl leaves one of them before the scanner looks for them
        day.Monitor = MonitorObject("Monitor", null);
        // Only the scene monitor gets ClearAtStart; the printed sheet from BuildPrinter leaves it
        // at its default.
        day.Monitor.ClearAtStart = true;
        day.Monitor.transform.position = new Vector3(-1.5f, 1.2f, 1.5f);
        Deactive(day.Monitor.gameObject, DeactiveByLvl.Instrument.Monitor);
        BuildPrinter(day);

        day.Scanner = Carried("Scaner", new Vector3(-0.6f, 0.8f, 1.2f)).AddComponent<Instrument>();
        day.Scanner.type = Instrument.TypeOfInstrument.Scaner;
        // The laser starts inactive. The scanner has nothing to switch off, so it gets an empty
        // array rather than null.
        day.Scanner.ActivatedElements = new[] { Obj("Laser", day.Scanner.transform, false) };
        day.Scanner.DeactivatedElements = new GameObject[0];
        day.Scanner.AudioWhenGetTarget = Sound("Beep", day.Scanner.transform);
        Deactive(day.Scanner.gameObject, DeactiveByLvl.Instrument.Scaner);

        day.Dosimeter = Carried("Dosimeter", new Vector3(-0.2f, 0.8f, 1.2f)).AddComponent<Instrument>();
        day.Dosimeter.type = Instrument.TypeOfInstrument.Dosimeter;
        // On starts inactive and Off active, so the dosimeter starts in its off look.
        day.Dosimeter.ActivatedElements = new[] { Obj("On", day.Dosimeter.transform, false) };
        day.Dosimeter.DeactivatedElements = new[] { Obj("Off", day.Dosimeter.transform) };
        day.Dosimeter.text = Txt("DosimeterValue Label", day.Dosimeter.transform);
        // The arrow's range is set by maxValue 500 and maxRotation of -90 about z; the Arrow child
        // is the transform given for it.
        day.Dosimeter.maxValue = 500;
        day.Dosimeter.valueTransform = Obj("Arrow", day.Dosimeter.transform).transform;
        day.Dosimeter.maxRotation = new Vector3(0, 0, -90);
        day.Dosimeter.Audio = Sound("Click", day.Dosimeter.transform);
        day.Dosimeter.secondsToSounds = 1;
        day.Dosimeter.minValueToSounds = 1;
        Deactive(day.Dosimeter.gameObject, DeactiveByLvl.Instrument.Dosimeter);

        BuildBook(day);
        BuildScales(day);
        BuildPhone(day);
        BuildXRay(day);
        BuildConveyor(day);

        GameObject machine = Obj("StickerMachine");
        // The sticker machine stands at x 1.5 like the printer but nearer the player. Its Outlet
        // child is the target transform.
        machine.transform.position = new Vector3(1.5f, 1.0f, 0.8f);
        day.StickerMachine = machine.AddComponent<StickerMachine>();
        day.StickerMachine.targetTransform = Obj("Outlet", machine.transform).transform;
        Deactive(machine, DeactiveByLvl.Instrument.WeightStickers);
    }

    static void Deactive(GameObject go, DeactiveByLvl.Instrument instrument)
    {
        // Each object gets its own DeactiveByLvl naming its instrument. Here that covers the
        // monitor, printer, scanner, dosimeter, sticker machine, scales, phone and X-ray button;
        // the book and conveyor get none.
        go.AddComponent<DeactiveByLvl>().This = instrument;
    }

    /// <summary>Something the player picks up: tagged Instrument, with a body and a collider.</summary>
    static GameObject Carried(string name, Vector3 position)
    {
        // Used for the scanner and the dosimeter only; the book is built apart with its own Book
        // tag.
        GameObject go = Obj(name);
        go.tag = "Instrument";
        go.transform.position = position;
        Body(go, 0.5f);
        Box(go, new Vector3(0.1f, 0.1f, 0.2f));
        go.AddComponent<ColliderInstrument>();
        go.AddComponent<LookTarget>();
        return go;
    }

    /// <summary>The monitor, or a printed sheet: the shipping documents of the scanned parcel.</summary>
    static Monitor MonitorObject(string name, GameObject prefab)
    {
        // When a prefab is given, name is ignored and the monitor's fields go onto that prefab;
        // BuildPrinter uses this to give a sheet the same fields. With null, a new scene object
        // called name is made.
        GameObject go = prefab ?? Obj(name);
        Monitor monitor = go.AddComponent<Monitor>();
        monitor.TextNumber = Txt("NumberUI", go.transform);
        monitor.TextDate = Txt("DateUI", go.transform);
        monitor.TextCountry = Txt("CountryUI", go.transform);
        // TextTypeDelivery is a SpriteRenderer, while the other fields are Text.
        monitor.TextTypeDelivery = Obj("TypeDelivery", go.transform).AddComponent<SpriteRenderer>();
        monitor.TextPhone = Txt("Phone Label", go.transform);
        return monitor;
    }

    static void BuildPrinter(DayScene day)
    {
        GameObject printer = Obj("Printer");
        printer.transform.position = new Vector3(1.5f, 1.0f, 1.5f);
        day.Printer = printer.AddComponent<Printer>();
        day.Printer.Respawn = Obj("Respawn", printer.transform).transform;
        day.Printer.print = Sound("Print", printer.transform);
        // The sheet prefab gets its thin body and box before MonitorObject adds the text fields;
        // Printer.Sheets holds only this one prefab.
        GameObject sheet = Host.MakePrefab("Sheet");
        sheet.tag = "Sheet";
        Body(sheet, 0.01f);
        Box(sheet, new Vector3(0.2f, 0.01f, 0.3f));
        day.Printer.Sheets = new[] { MonitorObject("Sheet", sheet) };
        Deactive(printer, DeactiveByLvl.Instrument.Printer);
    }

    static void BuildBook(DayScene day)
    {
        GameObject go = Obj("Book");
        go.tag = "Book";
        go.transform.position = new Vector3(0.2f, 0.8f, 1.2f);
        Body(go, 1);
        Box(go, new Vector3(0.3f, 0.05f, 0.4f));
        Book book = go.AddComponent<Book>();
        day.Book = book;
        book.audios = new[] { Sound("PageSound", go.transform) };
        book.HeightPage = 400;
        book.newPagePosition = new Vector3(0, 0.01f, 0);

        book.TypicalPage = Host.MakePrefab("Page");
        // The page prefab has Side1 and Side2, each with a Content rect laid out by a
        // VerticalLayoutGroup.
        for (int side = 0; side < 2; side++)
            UI("Content", Obj("Side" + (side + 1), book.TypicalPage.transform).transform).AddComponent<VerticalLayoutGroup>();

        // Each element prefab below is 300 by 40. Caption carries its Text on itself; the others
        // carry it on a child named by the second argument.
        book.Caption = BookText("Caption", null);
        book.MiniCaption = BookText("MiniCaption", "TextHeader");
        book.MiniMiniCaptionRed = BookText("MiniMiniCaptionRed", "TextHeader");
        book.HorizontalText = BookText("HorizontalText", "TextLine");
        book.EvenNumber = BookText("EvenNumber", "EvenNumberSheet");
        book.OddNumber = BookText("OddNumber", "OddNumberSheet");
        book.HorizontalSpriteText = BookText("HorizontalSpriteText", "TextWithSprite");
        UI("Picture", book.HorizontalSpriteText.transform).AddComponent<SpriteRenderer>();
        // Image1 to Image3 hold one, two and three Picture renderers in turn.
        book.Image1 = BookImage("Image1", 1);
        book.Image2 = BookImage("Image2", 2);
        book.Image3 = BookImage("Image3", 3);
        book.GridBlue = BookGrid("GridBlue");
        book.GridRed = BookGrid("GridRed");
        book.GridGreen = BookGrid("GridGreen");

        // A single cover sheet, 0.5 from the book, with AngleOpen 0 and AngleClose 180.
        Book.Sheet cover = new Book.Sheet();
        cover.transform = Obj("Cover", go.transform).transform;
        cover.Distance = 0.5f;
        cover.AngleOpen = 0;
        cover.AngleClose = 180;
        book.SheetsCover = new[] { cover };
    }

    /// <summary>An element of the rule book's pages: a sized rect that the layout keeps.</summary>
    static GameObject BookElement(string name, Transform parent = null)
    {
        // With no parent, the element is a prefab and gets its RectTransform here, since UI only
        // adds one on the other path. The cast below throws InvalidCastException if the transform
        // is not a RectTransform.
        GameObject go = parent == null ? Host.MakePrefab(name) : UI(name, parent);
        if (parent == null)
            go.AddComponent<RectTransform>();
        ((RectTransform)go.transform).sizeDelta = new Vector2(300, 40);
        go.AddComponent<ContentSizeFitter>();
        return go;
    }

    static GameObject BookText(string name, string textName)
    {
        GameObject go = BookElement(name);
        if (textName == null)
            go.AddComponent<Text>();
        else
            Txt(textName, go.transform);
        return go;
    }

    static GameObject BookImage(string name, int count)
    {
        GameObject go = BookElement(name);
        for (int i = 0; i < count; i++)
            UI("Picture", go.transform).AddComponent<SpriteRenderer>();
        return go;
    }

    static GameObject BookGrid(string name)
    {
        GameObject go = BookElement(name);
        go.AddComponent<GridLayoutGroup>();
        // The grid holds one header cell and one cell, each with a child Text named Text. Because
        // a parent is passed, these are children of the grid, not prefabs.
        Txt("Text", BookElement("HeaderCell", go.transform).transform);
        Txt("Text", BookElement("Cell", go.transform).transform);
        return go;
    }

    static void BuildScales(DayScene day)
    {
        GameObject go = Obj("Scales");
        go.transform.position = new Vector3(0.8f, 0.8f, 1.2f);
        day.Scale = go.AddComponent<Scale>();
        day.Scale.text = Txt("ScaleValue Label", go.transform);
        // scalesPlate starts empty. The single plate is linked both ways: Plate.Scale points to
        // the scale, and Scale.scalePlate and Scale.Plate point to the plate.
        day.Scale.scalesPlate = new List<ScalePlate>();
        GameObject plate = Obj("Plate", go.transform);
        // A kinematic body is not moved by physics forces, so parcels put on the plate do not push
        // it away.
        Body(plate, 1).isKinematic = true;
        Box(plate, new Vector3(0.4f, 0.02f, 0.4f));
        day.Plate = plate.AddComponent<ScalePlate>();
        day.Plate.DontDelete = true;
        day.Plate.Scale = day.Scale;
        day.Scale.scalePlate = day.Plate;
        day.Scale.Plate = plate.transform;
        Deactive(go, DeactiveByLvl.Instrument.Weighter);
    }

    static void BuildPhone(DayScene day)
    {
        GameObject go = Obj("Phone");
        go.transform.position = new Vector3(2f, 1f, 0.5f);
        day.Phone = go.AddComponent<Phone>();
        day.Phone.text = Txt("PhoneNumber Label", go.transform);
        // Ring gets a 2 s clip and StopRing a 3 s one. The two voice sources get no clip, since
        // clipSeconds defaults to 0.
        day.Phone.Ring = Sound("Ring", go.transform, 2);
        day.Phone.StopRing = Sound("StopRing", go.transform, 3);
        day.Phone.AudioPhoneTexts = Sound("ClientVoice", go.transform);
        day.Phone.MyAudioPhoneTexts = Sound("MyVoice", go.transform);
        day.Phone.Messages = UI("Messages", go.transform).transform;
        day.Phone.Message = Host.MakePrefab("Message");
        day.Phone.Message.AddComponent<RectTransform>();
        Txt("MessageText", day.Phone.Message.transform);
        UI("Speaker", day.Phone.Message.transform).AddComponent<Image>();
        // Fourteen keys: the ten digits, then four control keys.
        string[] keys = { "1", "2", "3", "4", "5", "6", "7", "8", "9", "0", "BACKSPACE", "CLEAR", "PHONE", "UNPHONE" };
        for (int i = 0; i < keys.Length; i++)
        {
            // The column is i % 3 and the row i / 3, 0.05 apart, with rows growing up along local
            // y. For example, "0" at index 9 is column 0, row 3, at (0, 0.15, 0), and UNPHONE at
            // index 13 is column 1, row 4.
            ButtonScript key = Button("Key " + keys[i], go.transform, new Vector3(0.05f * (i % 3), 0.05f * (i / 3), 0), ButtonScript.Type.Toogle);
            key.parameter = keys[i];
            key.PS = day.Phone;
            key.TimeDoToogleOff = 0.2f;
            // The indexer overwrites rather than throws, so a repeated label would keep only its
            // last key.
            day.Keypad[keys[i]] = key;
        }
        Deactive(go, DeactiveByLvl.Instrument.Phone);
    }

    /// <summary>A button of the station, pressed when the player clicks it.</summary>
    static ButtonScript Button(string name, Transform parent, Vector3 localPosition, ButtonScript.Type type)
    {
        GameObject go = Obj(name, parent);
        go.tag = "Button";
        // With a null parent, this local position is the button's world position.
        go.transform.localPosition = localPosition;
        Box(go, new Vector3(0.04f, 0.04f, 0.02f));
        ButtonScript button = go.AddComponent<ButtonScript>();
        button.type = type;
        button.UnHoldThis = new ButtonScript[0];
        // The pressed position lies 0.01 further along local z than the rest position; for
        // example, (0.1, 0, 0) becomes (0.1, 0, 0.01).
        button.positionPressed = localPosition + new Vector3(0, 0, 0.01f);
        return button;
    }

    static void BuildXRay(DayScene day)
    {
        // There is no parent, so the button stands at world (-2, 1, 0.5), on the left of the
        // player.
        day.XRayButton = Button("XRayToggle", null, new Vector3(-2f, 1f, 0.5f), ButtonScript.Type.Toogle);
        day.XRayButton.MeshToChangePosition = Obj("ButtonMesh", day.XRayButton.transform);
        day.XRayButton.PositionPlusThis = new Vector3(0, 0, 0.01f);
        // The machine is a child of the button but is placed by world position, 1 m further along
        // z. As a child, it is inactive in the hierarchy whenever the button's object is, and only
        // the button carries DeactiveByLvl.
        GameObject machine = Obj("XRay", day.XRayButton.transform);
        machine.transform.position = new Vector3(-2f, 1f, 1.5f);
        Box(machine, new Vector3(0.8f, 0.8f, 0.8f), true);
        day.XRay = machine.AddComponent<Scaner>();
        day.XRay.XRayMaterial = new Material("XRay");
        day.XRay.ActivatedElements = new[] { Obj("XRayLight", machine.transform, false) };
        // The door starts at its open offset 0.8 up; its closed place is local zero.
        Scaner.Door door = new Scaner.Door();
        door.door = Obj("XRayDoor", machine.transform);
        door.open = new Vector3(0, 0.8f, 0);
        door.close = Vector3.zero;
        door.door.transform.localPosition = door.open;
        day.XRay.doors = new[] { door };
        Deactive(day.XRayButton.gameObject, DeactiveByLvl.Instrument.MachineScaner);
    }

    static void BuildConveyor(DayScene day)
    {
        GameObject belt = Obj("Conveyor");
        // The belt's centre is at z 4.5, so its 3 m length spans z 3 to 6, from under the spawner
        // to the warehouse and the door at z 6.
        belt.transform.position = new Vector3(0, 0.5f, 4.5f);
        belt.transform.rotation = Quaternion.Euler(90, 0, 0); // as the model: its local down runs along the belt towards the player
        belt.AddComponent<MeshRenderer>().material = new Material("Belt");
        Box(belt, new Vector3(1, 3, 0.1f)); // in its local axes: the length along its local y, which the turn lays along the belt
        day.Conveyor = belt.AddComponent<ConveyorScript>();
        day.Conveyor.conveyorDriveSpeed = 1;
        day.Conveyor.conveyorBeltMaterialOffsetConstant = 1;
        day.Conveyor.Sound = Sound("Motor", belt.transform);
        GameObject panel = Obj("ConveyorPanel");
        panel.transform.position = new Vector3(1.2f, 1f, 0.6f);
        // The three buttons sit 0.1 apart along the panel's x. Stop is a Hold button marked as
        // Deactivator, and only Reverse's controller has reverse set.
        day.ConveyorStart = ConveyorButton("ConveyorStart", panel.transform, 0, ButtonScript.Type.Press, day.Conveyor, false);
        day.ConveyorStop = ConveyorButton("ConveyorStop", panel.transform, 1, ButtonScript.Type.Hold, day.Conveyor, false);
        day.ConveyorStop.Deactivator = true;
        day.ConveyorReverse = ConveyorButton("ConveyorReverse", panel.transform, 2, ButtonScript.Type.Toogle, day.Conveyor, true);
        GameObject door = Obj("ConveyorDoor");
        door.transform.position = new Vector3(0, 0.8f, 6);
        Box(door, new Vector3(1, 0.6f, 0.1f), true);
        day.Door = door.AddComponent<Door>();
        // The door is tied to the reverse toggle, the same button whose controller reverses the
        // belt.
        day.Door.button = day.ConveyorReverse;
    }

    static ButtonScript ConveyorButton(string name, Transform panel, int index, ButtonScript.Type type, ConveyorScript belt, bool reverse)
    {
        ButtonScript button = Button(name, panel, new Vector3(0.1f * index, 0, 0), type);
        // Each button gets a child named Controller, holding a ConveyorController for this one
        // belt.
        ConveyorController controller = Obj("Controller", button.transform).AddComponent<ConveyorController>();
        controller.Conveyors = new[] { belt };
        controller.reverse = reverse;
        return button;
    }
}
