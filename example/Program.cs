// The example: does Unity's part for one day of the game. It starts the menu scene, acts as a
// new player would (players window, day list, a day at the station, the end of the day) and
// prints what the game's own texts show after each step.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // The working directory is set to the program's folder first. Relative paths then resolve
        // beside the executable, and so does Application.dataPath in the stubs, which falls back
        // to Game_Data under the current directory.
        Directory.SetCurrentDirectory(AppContext.BaseDirectory);
        string dataPath = Path.Combine(AppContext.BaseDirectory, "GameData");
        Directory.CreateDirectory(dataPath);
        Scenes.Start(dataPath);
        UIScripts menu = Scenes.Menu.UI;

        Step("1. The players window", menu.PlayerWindow);
        // An empty first slot shows the translated "New player" label. In that case slot 1 is
        // selected and a player named Alex is saved into it; otherwise slot 1 is only selected.
        if (menu.firstPlayerName.text == LanguageScript.GetTextByLanguage("New player"))
        {
            menu.PlayerSwap(1);
            menu.PlayerName.text = "Alex";
            menu.SaveNewPlayer();
        }
        else
        {
            menu.PlayerSwap(1);
        }
        // One frame lets the menu scripts react before the main window's texts are read.
        Host.Frame();
        Step("   The main menu of " + GameSettings.Player.name, menu.MainWindow);

        menu.LevelMenu();
        // The list is rebuilt and a frame played, so the day elements exist and show their texts
        // before they are enumerated.
        Scenes.Menu.LevelsUpd.UpdateLevels();
        Host.Frame();
        Console.WriteLine("2. The day list");
        LevelElement newDay = null;
        // Only elements under active objects are returned. newDay ends as the last element, in
        // child order, whose day is not open yet. Open days print their cash text and the others
        // print "new".
        foreach (LevelElement element in Scenes.Menu.LevelsUpd.ElementsParent.GetComponentsInChildren<LevelElement>())
        {
            Console.WriteLine("   day " + element.Number.text + "  " + element.Date.text + "  " + element.Day.text + "  "
                + (element.itsOpenLvl ? element.CashCount.text : "new"));
            if (!element.itsOpenLvl)
                newDay = element;
        }
        if (newDay == null)
        {
            Console.WriteLine("   every day has been played");
            return;
        }
        newDay.LoadThisLevel();
        Scenes.Run(0.2f);

        Scenes.DayScene day = Scenes.Day;
        Console.WriteLine("3. Day " + LevelSettings.CurrentLvl + ", " + day.Clock.DateText.text + ", time " + day.Clock.TimeText.text);
        Scenes.Run(1f);
        // The keys come from the player's settings, so the run follows any rebinding.
        KeyCode pickUp = GameSettings.Player.settings.PickUp, throwKey = GameSettings.Player.settings.Throw;
        int thrown = 0;
        // A copy is walked, so frames played inside the loop may change AllPackages without
        // breaking the enumeration.
        foreach (CreateNFillText parcel in LevelSettings.AllPackages.ToArray())
        {
            // Null entries are skipped. After three throws the remaining parcels are passed over
            // with continue rather than break.
            if (parcel == null || thrown == 3)
                continue;
            day.Camera.LookAt(parcel.transform);
            Host.SetKey(pickUp, true);
            Scenes.Run(0.1f);
            Console.WriteLine("   picked up " + parcel.TypeOfPackage + ": " + Labels(parcel));
            // Accept and reject alternate: with thrown at 0 or 2 the parcel goes to the accept
            // tube, and at 1 to the reject tube.
            bool accept = thrown % 2 == 0;
            // The throw key is held for 0.1 s of game time while pick-up is still down. Both are
            // released before Scenes.Throw is called with the chosen tube.
            Host.SetKey(throwKey, true);
            Scenes.Run(0.1f);
            Host.SetKey(throwKey, false);
            Host.SetKey(pickUp, false);
            Scenes.Throw(parcel, accept ? day.AcceptTube : day.RejectTube);
            Console.WriteLine("   thrown into the " + (accept ? "accept" : "reject") + " tube, the clock shows " + day.Clock.TimeText.text);
            thrown++;
        }
        // Four more seconds let the day's notifications appear before they are printed.
        Scenes.Run(4f);
        foreach (Text notification in day.UI.NotificationWindow.GetComponentsInChildren<Text>())
            Console.WriteLine("   notification: " + notification.text);
        Console.WriteLine("   accepted " + LevelSettings.CountAcceptPackage + ", errors " + LevelSettings.CountErrorPackage);

        // The day is played in one-second steps until LevelSettings.GameStop turns true; if it
        // never does, this loop does not end.
        while (!LevelSettings.GameStop)
            Scenes.Run(1f, 0.1f);
        Scenes.Run(0.2f);
        Step("4. The end of the day", day.UI.EndLvlWindow);
        foreach (ToogleEnd update in day.EndLvl.AvailableToogleList.GetComponentsInChildren<ToogleEnd>())
            Console.WriteLine("   upgrade on offer: " + update.UpdateType + " for " + update.Price + "$");
        // The next button's active state decides whether the day is saved and the next one opened.
        if (day.EndLvl.nextButton.gameObject.activeSelf)
        {
            day.UI.SaveAndNextLvl(day.EndLvl);
            Scenes.Run(0.2f);
            Console.WriteLine("   saved; day " + LevelSettings.CurrentLvl + " opens: " + Scenes.Day.Clock.DateText.text);
        }
        else
        {
            Console.WriteLine("   no next day: the balance is negative");
        }
        Scenes.Day.UI.ExitToWindows();
        // Prints whether Application.Quit was called, which in the stubs only sets this flag.
        Console.WriteLine("   quit: " + Host.QuitRequested);
    }

    static void Step(string title, GameObject window)
    {
        Console.WriteLine(title);
        // GetComponentsInChildren skips inactive objects, so a window that is not active prints
        // only its title. Empty texts are left out.
        foreach (Text text in window.GetComponentsInChildren<Text>())
            if (text.text != string.Empty)
                Console.WriteLine("   " + text.text);
    }

    static string Labels(CreateNFillText parcel)
    {
        // The non-empty texts of the parcel and its children, joined with "; ".
        return string.Join("; ", parcel.GetComponentsInChildren<Text>().Select(t => t.text).Where(t => t != string.Empty));
    }
}
