// The host part: scene 1, a day at the sorting station (see Scenes.cs). The player stands at
// the origin looking along +z; the parcels appear at eye height in front of them, the
// instruments lie lower on the table, the tubes stand to the left and right.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Holds the references into a built day scene; BuildDay fills one instance for each load of a
    /// day, Scenes.Day keeps it, and Run and Throw reach the spawner through it.
    /// </summary>
    public class DayScene
    {
        public UIScripts UI;
        public EndLvl EndLvl;
        public GameHelper Helper;
        public PlayerPickUp PickUp;
        public PlayerMoveAndRotate Move;
        public Transform Camera;
        public PackageSpawner Spawner;
        public PackageInTube AcceptTube, RejectTube;
        public AddPackageToGlobal Warehouse;
        public Clock Clock;
        public TrainingWindows[] Trainings;
        public HelpWindow Help;
        public ResultMonitor Results;
        public Book Book;
        public Instrument Scanner, Dosimeter;
        public Monitor Monitor;
        public Printer Printer;
        public Scale Scale;
        public ScalePlate Plate;
        public Phone Phone;
        /// <summary>
        /// Filled by BuildPhone with one entry for each key, under the same string the key holds as
        /// its parameter, such as "5" or "CLEAR", so a key can be looked up by its label.
        /// </summary>
        public Dictionary<string, ButtonScript> Keypad = new Dictionary<string, ButtonScript>();
        public Scaner XRay;
        public ButtonScript XRayButton;
        public ConveyorScript Conveyor;
        public ButtonScript ConveyorStart, ConveyorStop, ConveyorReverse;
        public Door Door;
        public StickerMachine StickerMachine;
    }

    /// <summary>
    /// Parcels already handed to the spawner as entering its trigger. Run adds to it so each parcel
    /// gets OnTriggerEnter once, and BuildDay empties it for each new day.
    /// </summary>
    static readonly HashSet<CreateNFillText> inView = new HashSet<CreateNFillText>();

    /// <summary>Runs frames for that long and delivers what the physics would: a new parcel enters the spawner's zone.</summary>
    public static void Run(float seconds, float step = 0.02f)
    {
        // The small margin keeps float sums from adding a frame: with seconds 0.1 and step 0.02,
        // five steps may total just under 0.1, and without the margin a sixth frame would run.
        for (float time = 0; time < seconds - 1e-4f; time += step)
        {
            Host.Frame(step);
            // In the menu scene there is no day and no spawner, so frames still run but no parcel
            // is delivered.
            if (Day == null)
                continue;
            // inView.Add returns false for a parcel seen before, so only parcels new since the
            // last frame are sent to the spawner; null entries are skipped.
            foreach (CreateNFillText parcel in LevelSettings.AllPackages.ToArray())
                if (parcel != null && inView.Add(parcel))
                    Day.Spawner.SendMessage("OnTriggerEnter", parcel.GetComponent<Collider>());
        }
    }

    /// <summary>What the physics delivers when a thrown parcel flies out of the spawner's zone into a tube.</summary>
    public static void Throw(CreateNFillText parcel, PackageInTube tube)
    {
        // The exit from the spawner is sent before the entry into the tube, in the order a flight
        // would give. Then 0.1 s runs as five frames of 0.02 s, which also hands any newly spawned
        // parcel to the spawner.
        Collider collider = parcel.GetComponent<Collider>();
        Day.Spawner.SendMessage("OnTriggerExit", collider);
        tube.SendMessage("OnTriggerEnter", collider);
        Run(0.1f);
    }

    static DayScene BuildDay()
    {
        // Clearing drops the parcels of any earlier day, so the set holds only this day's parcels.
        inView.Clear();
        DayScene day = new DayScene();
        // Plain named objects with no components, except the steam object, which carries Achiement
        // as in the menu.
        Obj("Packages");
        Obj("Stickers");
        Obj("Sheets");
        Obj("Steam").AddComponent<Achiement>();
        Obj("PackageInTubeGlobal").AddComponent<PackageInTubeGlobal>();

        // Order matters. BuildHelper reads day.Scanner, day.Dosimeter, day.Book and
        // day.StickerMachine, and BuildTraining reads day.ConveyorStart. BuildInstruments sets all
        // of them, so it must run before both.
        BuildPlayer(day);
        BuildInstruments(day);
        BuildHelper(day);
        BuildTubes(day);
        BuildDayCanvas(day);
        BuildTraining(day);
        return day;
    }

    static void BuildPlayer(DayScene day)
    {
        GameObject player = Obj("Player");
        player.tag = "Player";
        Body(player, 70);
        // The 1.8 m box is raised by half its height, so it runs from the feet at y 0 to 1.8, just
        // above the camera at 1.6.
        Box(player, new Vector3(0.6f, 1.8f, 0.6f)).center = new Vector3(0, 0.9f, 0);
        GameObject camera = Obj("Camera", player.transform);
        camera.tag = "MainCamera";
        camera.transform.localPosition = new Vector3(0, 1.6f, 0);
        camera.AddComponent<Camera>();
        day.Camera = camera.transform;
        WalkSounds walk = player.AddComponent<WalkSounds>();
        walk.sourse = Sound("Steps", player.transform);
        // A silent 0.3 s clip, which is 13230 samples at 44100 Hz.
        walk.clips = new[] { Clip("Step", 0.3f) };
        walk.TimeChillOut = 0.4f;
        day.Move = player.AddComponent<PlayerMoveAndRotate>();
        // Move is given the same WalkSounds component that sits on the player.
        day.Move.walkSound = walk;
        day.PickUp = player.AddComponent<PlayerPickUp>();
    }

    static void BuildHelper(DayScene day)
    {
        GameHelper helper = Obj("GameHelper").AddComponent<GameHelper>();
        day.Helper = helper;
        List<GameHelper.TypeDeliveryImage> images = new List<GameHelper.TypeDeliveryImage>();
        // One sprite for each value of TypeDeliveryEnum, named by the value, so a value added to
        // the enum gets its image here with no further change.
        foreach (PropertyPackage.TypeDeliveryEnum type in System.Enum.GetValues(typeof(PropertyPackage.TypeDeliveryEnum)))
            images.Add(new GameHelper.TypeDeliveryImage { typeDelivery = type, texture = Spr(type.ToString()) });
        helper.typeDeliveryImages = images.ToArray();
        List<GameHelper.WeightStickers> stickers = new List<GameHelper.WeightStickers>();
        // weightStickers keeps this order, so index 1 below is the 1 kg sticker.
        foreach (float kg in new[] { 0.5f, 1f, 2f, 5f })
            stickers.Add(new GameHelper.WeightStickers { Weight = kg, Sticker = StickerPrefab(kg) });
        helper.weightStickers = stickers.ToArray();
        helper.Box = PackagePrefab("Box", PackageInformation.TypeOfPackage.Box);
        helper.Mail = PackagePrefab("Mail", PackageInformation.TypeOfPackage.Mail);
        helper.RoundBox = PackagePrefab("RoundBox", PackageInformation.TypeOfPackage.RoundBox);
        helper.AvailableUpdates = new[] {
            UpdatePrefab(ToogleEnd.Type.Monitor, 300),
            UpdatePrefab(ToogleEnd.Type.ThrowPower, 150),
            UpdatePrefab(ToogleEnd.Type.ConveyorSpeed, 150),
            UpdatePrefab(ToogleEnd.Type.AutoPhone, 200)
        };
        // These are the objects built by BuildInstruments; without that call first, day.Scanner is
        // null and this line throws.
        helper.instruments = new[] { day.Scanner.gameObject, day.Dosimeter.gameObject, day.Book.gameObject };
        helper.me = Spr("me");
        helper.client = Spr("client");
        // The sticker machine hands out the 1 kg sticker, the second entry of the list built
        // above.
        day.StickerMachine.sticker = helper.weightStickers[1].Sticker.gameObject;
    }

    /// <summary>A parcel: the body tagged Box and the label places that CreateNFillText fills.</summary>
    static GameObject PackagePrefab(string name, PackageInformation.TypeOfPackage type)
    {
        GameObject prefab = Host.MakePrefab(name);
        prefab.tag = "Box";
        Body(prefab, 1);
        // Mail is a flat 0.4 × 0.3 × 0.05 box. Box and RoundBox are 0.5 cubes whose faces lie 0.25
        // from the centre, which the barcode and sticker offsets below rely on.
        Box(prefab, type == PackageInformation.TypeOfPackage.Mail ? new Vector3(0.4f, 0.3f, 0.05f) : new Vector3(0.5f, 0.5f, 0.5f));
        prefab.AddComponent<MeshRenderer>().material = new Material(name);
        ItemSound sound = prefab.AddComponent<ItemSound>();
        sound.EnterCollision = Sound("EnterCollision", prefab.transform, 0.3f);
        sound.StayCollision = Sound("StayCollision", prefab.transform, 0.3f);
        sound.ShakeCollision = Sound("ShakeCollision", prefab.transform, 0.3f);
        CreateNFillText labels = prefab.AddComponent<CreateNFillText>();
        labels.TypeOfPackage = type;
        // Each holder gets its Text children from Labels, for example NumberUI and NumberUI (1);
        // only the sender country has a single text.
        labels.TextsNumber = Labels("Numbers", prefab.transform, "NumberUI", 2);
        labels.TextsDateDelivery = Labels("Dates", prefab.transform, "DateUI", 2);
        labels.TextsCountry = Labels("Countries", prefab.transform, "CountryUI", 2);
        labels.TextsCountrySender = Labels("CountrySenders", prefab.transform, "CountrySenderUI", 1);
        labels.TextsAddress = Labels("Addresses", prefab.transform, "AddressUI", 2);
        labels.ImageTypeDelivery = Obj("Types", prefab.transform).transform;
        Obj("Type", labels.ImageTypeDelivery).AddComponent<SpriteRenderer>();
        Obj("Type (1)", labels.ImageTypeDelivery).AddComponent<SpriteRenderer>();
        // Mail stops here, so a mail prefab has no barcodes, parts, call images or sticker places,
        // and those fields of CreateNFillText stay unset for it.
        if (type == PackageInformation.TypeOfPackage.Mail)
            return prefab;
        labels.TextsBarcode = Labels("Barcodes", prefab.transform, "BarcodeUI", 2);
        // Each barcode text moves to z -0.26, just outside the cube's front face at -0.25. It gets
        // its own thin collider tagged Barcode, separate from the parcel's box.
        foreach (Text barcode in labels.TextsBarcode.GetComponentsInChildren<Text>())
        {
            barcode.tag = "Barcode";
            barcode.transform.localPosition = new Vector3(0, 0, -0.26f);
            Box(barcode.gameObject, new Vector3(0.3f, 0.2f, 0.01f));
        }
        labels.TextsPart = Labels("Parts", prefab.transform, "PartUI", 2);
        labels.ImageCall = Obj("Calls", prefab.transform).transform;
        Obj("Call", labels.ImageCall).AddComponent<SpriteRenderer>();
        Obj("Call (1)", labels.ImageCall).AddComponent<SpriteRenderer>();
        labels.WeightSticker = Obj("WeightStickers", prefab.transform).transform;
        // 20 kg and a sticker error of up to 1.5 kg in 0.5 kg stickers is 43: a place each, in rows of 7 on the top
        for (int i = 0; i < 43; i++)
            Obj("StickerPlace", labels.WeightSticker).transform.localPosition = new Vector3(-0.21f + 0.07f * (i % 7), 0.26f, -0.21f + 0.07f * (i / 7));
        return prefab;
    }

    static Transform Labels(string name, Transform parent, string textName, int count)
    {
        // Texts are named textName, then textName (1), textName (2) and so on, so a count of 1
        // gives only the plain name.
        Transform holder = Obj(name, parent).transform;
        for (int i = 0; i < count; i++)
            Txt(i == 0 ? textName : textName + " (" + i + ")", holder);
        return holder;
    }

    /// <summary>A weight sticker: its dots tell when all of them touch one parcel.</summary>
    static Sticker StickerPrefab(float kg)
    {
        // The weight becomes part of the prefab's name, one prefab for each weight passed in by
        // BuildHelper.
        GameObject prefab = Host.MakePrefab("Sticker " + kg + "kg");
        prefab.tag = "Sticker";
        prefab.layer = 8;
        Body(prefab, 0.01f);
        Box(prefab, new Vector3(0.1f, 0.01f, 0.1f));
        Sticker sticker = prefab.AddComponent<Sticker>();
        sticker.kg = kg;
        sticker.DotsCollider = new DotSticker[2];
        // The two dots sit at x -0.04 and +0.04 and 0.01 below the centre. That places them right
        // under the 0.01 thick sticker's underside at -0.005. Each dot is a tiny trigger, which
        // Box moves to layer 2.
        for (int i = 0; i < 2; i++)
        {
            GameObject dot = Obj("Dot", prefab.transform);
            dot.transform.localPosition = new Vector3(i == 0 ? -0.04f : 0.04f, -0.01f, 0);
            Box(dot, new Vector3(0.01f, 0.01f, 0.01f), true);
            sticker.DotsCollider[i] = dot.AddComponent<DotSticker>();
        }
        return sticker;
    }

    /// <summary>An upgrade offered at the end of a day.</summary>
    static ToogleEnd UpdatePrefab(ToogleEnd.Type type, int price)
    {
        // The name comes from the enum value, for example "Update Monitor".
        GameObject prefab = Host.MakePrefab("Update " + type);
        prefab.AddComponent<RectTransform>();
        ToogleEnd update = prefab.AddComponent<ToogleEnd>();
        update.UpdateType = type;
        update.Price = price;
        Toggle toggle = UI("Toggle", prefab.transform).AddComponent<Toggle>();
        // The toggle starts off. Its caption text is a child of the toggle, and the price text
        // sits beside it under the prefab.
        toggle.isOn = false;
        Txt("Upgrade " + type, toggle.transform);
        update.PriceText = Txt("Price Label", prefab.transform);
        return update;
    }

    static void BuildTubes(DayScene day)
    {
        // The accept tube stands on +x and the reject tube on -x, both 2 m ahead. Each is a 1 × 2
        // × 1 trigger centred at y 1, so it stands from the floor up to 2 m.
        day.AcceptTube = Tube("AcceptTube", true, new Vector3(3, 1, 2));
        day.RejectTube = Tube("RejectTube", false, new Vector3(-3, 1, 2));

        // A trigger 4 m wide and 1 m deep, centred at eye height 1.6 and 3 m ahead. The three
        // spawn points at x -1, 0 and 1 all lie inside it.
        GameObject spawner = Obj("PackageSpawner");
        spawner.transform.position = new Vector3(0, 1.6f, 3);
        Box(spawner, new Vector3(4, 1, 1), true);
        day.Spawner = spawner.AddComponent<PackageSpawner>();
        day.Spawner.dotSpawns = new Transform[3];
        day.Spawner.dotSpawnsOnce = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            day.Spawner.dotSpawns[i] = Obj("Spawn", spawner.transform).transform;
            day.Spawner.dotSpawns[i].position = new Vector3(i - 1, 1.6f, 3);
            // dotSpawnsOnce holds the same three transforms as dotSpawns, not separate objects.
            day.Spawner.dotSpawnsOnce[i] = day.Spawner.dotSpawns[i];
        }

        GameObject warehouse = Obj("Warehouse");
        // The warehouse trigger lies behind the spawner at z 6, low near the floor, and spans 4 m
        // across like the spawner.
        warehouse.transform.position = new Vector3(0, 0.5f, 6);
        Box(warehouse, new Vector3(4, 1, 2), true);
        day.Warehouse = warehouse.AddComponent<AddPackageToGlobal>();
    }

    static PackageInTube Tube(string name, bool accept, Vector3 position)
    {
        GameObject go = Obj(name);
        go.transform.position = position;
        Box(go, new Vector3(1, 2, 1), true);
        PackageInTube tube = go.AddComponent<PackageInTube>();
        tube.itsAcceptTube = accept;
        tube.SoundConveyor = Sound("Conveyor", go.transform);
        tube.SoundAccept = Sound("Accept", go.transform);
        tube.FXs = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // Both effect objects start inactive, each with its own ParticleSystem.
            tube.FXs[i] = Obj("FX", go.transform, false);
            tube.FXs[i].AddComponent<ParticleSystem>();
        }
        return tube;
    }

    static void BuildDayCanvas(DayScene day)
    {
        // The canvas and options builders are shared with the menu; only the windows below belong
        // to a day.
        UIScripts ui = Canvas();
        Transform c = ui.transform;
        day.UI = ui;
        ui.Crosshair = Obj("Crosshair", c);
        ui.Crosshair.AddComponent<Crosshair>();

        ui.PauseWindow = UI("PauseWindow", c, false);
        // The pause buttons carry only captions; no click handlers are wired here.
        foreach (string caption in new[] { "Pause", "Resume", "Options", "Exit to main menu", "Exit" })
            Btn(caption, ui.PauseWindow.transform);
        ui.OptionsWindow = UI("OptionsWindow", c, false);
        OptionsWindow(ui);

        day.Help = UI("HelpWindow", c).AddComponent<HelpWindow>();
        // The help window is its own parent for cells, and helpCell is a prefab of one key image
        // and one text.
        day.Help.parentSet = day.Help.transform;
        day.Help.helpCell = Host.MakePrefab("HelpCell");
        day.Help.helpCell.AddComponent<RectTransform>();
        UI("KeyImage", day.Help.helpCell.transform).AddComponent<Image>();
        Txt("HelpText Label", day.Help.helpCell.transform);
        ui.HelpWindow = day.Help;

        // The clock is a scene object of its own, not under the canvas, with its texts and two
        // sounds as children.
        day.Clock = Obj("Clock").AddComponent<Clock>();
        day.Clock.TimeText = Txt("Time Label", day.Clock.transform);
        day.Clock.DateText = Txt("DateUI", day.Clock.transform);
        day.Clock.TenSecondLeft = Sound("TenSecondLeft", day.Clock.transform);
        day.Clock.StopGame = Sound("StopGame", day.Clock.transform);

        day.Results = UI("ResultMonitor", c).AddComponent<ResultMonitor>();
        Transform r = day.Results.transform;
        day.Results.plusText = Txt("Accepted Label", r);
        day.Results.plusText2 = Txt("Accepted Label (2)", r);
        day.Results.minusText = Txt("Wrong Label", r);
        day.Results.minusText2 = Txt("Wrong Label (2)", r);
        day.Results.waitText = Txt("Waiting Label", r);
        // Two group objects under the results monitor, one for the case with package groups and
        // one without.
        day.Results.PackageGroup = UI("WithGroups", r);
        day.Results.NoPackageGroup = UI("WithoutGroups", r);

        ui.EndLvlWindow = UI("EndLvl", c, false);
        // The end window starts hidden, and EndWindow fills it in place.
        day.EndLvl = EndWindow(ui.EndLvlWindow);
    }

    /// <summary>The end-of-day window: earnings, the rent and the upgrades on offer.</summary>
    static EndLvl EndWindow(GameObject window)
    {
        // The three cash rows under the cash list each pair a caption text with an amount text:
        // earnings, errors and unchecked parcels.
        Transform w = window.transform;
        EndLvl end = window.AddComponent<EndLvl>();
        Txt("End of the day", w);
        end.Number = Txt("LevelNumberUI", w);
        end.Date = Txt("LevelDateUI", w);
        end.Day = Txt("LevelDayUI", w);
        end.Cash = Txt("StartCash Label", w);
        end.cashList = UI("CashList", w);
        Transform list = end.cashList.transform;
        end.PlusN = UI("Plus", list);
        end.CashPlusText = Txt("CashPlusText Label", end.PlusN.transform);
        end.CashPlus = Txt("CashPlus Label", end.PlusN.transform);
        end.MinusEr = UI("MinusErrors", list);
        end.CashMinusText = Txt("CashMinusText Label", end.MinusEr.transform);
        end.CashMinus = Txt("CashMinus Label", end.MinusEr.transform);
        end.MinusUC = UI("MinusUnchecked", list);
        end.CashMinusNonCheckedText = Txt("CashMinusNonCheckedText Label", end.MinusUC.transform);
        end.CashMinusNonChecked = Txt("CashMinusNonChecked Label", end.MinusUC.transform);
        end.NotificationUnchecked = Txt("Unchecked Label", list);
        // The rent toggle sits in the cash list, while offered upgrades go under the Updates row
        // with its HorizontalLayoutGroup.
        end.MainToogle = UpdateInWindow(list);
        end.Total = UI("Total", w);
        end.CashCount = Txt("LevelCashCount", end.Total.transform);
        end.horizLG = UI("Updates", w).AddComponent<HorizontalLayoutGroup>();
        end.AvailableToogleList = end.horizLG.transform;
        // The last-day notice, the win and lose effects and the next-level notice all start
        // hidden.
        end.LastLvl = UI("LastDay", w, false);
        Txt("The last day is over", end.LastLvl.transform);
        end.FXIfWin = UI("FXIfWin", w, false);
        end.NextLevelIsOpen = UI("NextLevelIsOpen", w, false);
        end.FXIfLose = UI("FXIfLose", w, false);
        // Of the three buttons, only the next-day button is kept in a field.
        end.nextButton = Btn("Next day", w);
        Btn("Main menu", w);
        Btn("Retry", w);
        return end;
    }

    /// <summary>The rent, always paid: the main toggle of the end window.</summary>
    static ToogleEnd UpdateInWindow(Transform parent)
    {
        GameObject go = UI("Rent", parent);
        ToogleEnd rent = go.AddComponent<ToogleEnd>();
        // Type Null sets the rent apart from the four upgrade types made by UpdatePrefab; unlike
        // those, no price is set here.
        rent.UpdateType = ToogleEnd.Type.Null;
        Toggle toggle = UI("Toggle", go.transform).AddComponent<Toggle>();
        Txt("Rent", toggle.transform);
        rent.PriceText = Txt("Price Label", go.transform);
        return rent;
    }

    static void BuildTraining(DayScene day)
    {
        day.Trainings = new TrainingWindows[3];
        // Built from last to first, so when training i is made, day.Trainings[i + 1] already
        // exists and becomes its newTraining. For example, i = 1 links to Trainings[2] from the
        // pass before, and i = 2 gets null.
        for (int i = 2; i >= 0; i--)
        {
            GameObject go = Obj("Training" + (i + 1));
            // The windows stand side by side at x -1, 0 and 1, above eye height at 2.5 and 2 m
            // ahead.
            go.transform.position = new Vector3(-1 + i, 2.5f, 2);
            TrainingWindows training = go.AddComponent<TrainingWindows>();
            training.ItFirst = i == 0;
            training.NeedPickUpTag = string.Empty;
            training.newTraining = i < 2 ? day.Trainings[i + 1] : null;
            training.animator = go.AddComponent<Animator>();
            training.Complite = Sound("Complite", go.transform);
            // The caption is chosen by i, so Training1 asks for a pickup and Training3 for a
            // throw.
            Txt(new[] { "Pick up a parcel", "Press the conveyor button", "Throw the parcel into a tube" }[i], go.transform);
            day.Trainings[i] = training;
        }
        day.Trainings[0].NeedPickUpSomethingBox = true;
        // This needs day.ConveyorStart, which BuildInstruments sets through BuildConveyor before
        // BuildTraining runs.
        day.Trainings[1].NeedPressButton = day.ConveyorStart;
        day.Trainings[2].NeedThrowSomethingBoxInTube = true;
    }
}
