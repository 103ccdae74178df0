/*
 * Keeps an array of player profiles in one BinaryFormatter file, playersInfo.dat under
 * Application.dataPath, and moves the selected profile into GameSettings. Every save reloads the
 * whole array from disk, changes one slot and writes all of it back, so other slots keep their
 * stored contents. Player ids are 1-based, so id 1 is index 0. A file that fails to load is
 * deleted, and four empty profiles are used in its place.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class SaveLoad : MonoBehaviour {
    [System.Serializable]
    public class Player
    {
        public string code;
        public string name;
        public GameSettings.LanguageEnum language;
        public List<LevelsData> levelsData;
        public Settings.Data settings;
        public AdditionalData additionalData;

        public Player(string _name, string _code)
        {
            code = _code;
            name = _name;
            language = GameSettings.LanguageEnum.eng;
            levelsData = new List<LevelsData>();
            settings = new Settings.Data();
            additionalData = new AdditionalData();
        }
    }
    /// <summary>
    /// Starts from four empty profiles and replaces them with the stored array only when
    /// deserialization succeeds. When it fails, the method logs the error, closes the stream if one
    /// was opened, deletes the file and returns the defaults.
    /// </summary>
    public static Player[] LoadPlayersArray()
    {
        Player[] result = new Player[4];
        for (int i = 0; i < 4; i++)
        {
            result[i] = new Player(string.Empty, string.Empty);
        }

        if (File.Exists(Application.dataPath + "/playersInfo.dat"))
        {
            FileStream file = null;
            try
            {
                BinaryFormatter bf = new BinaryFormatter();
                file = File.Open(Application.dataPath + "/playersInfo.dat", FileMode.Open);
                result = (Player[])bf.Deserialize(file);
                file.Close();
            }
            catch
            {
                ErrorToClient.Write("Ошибка чтения сохранений");
                try
                {
                    // file is still null when File.Open itself threw, so this Close gets its own
                    // empty catch.
                    file.Close();
                }
                catch { }
                File.Delete(Application.dataPath + "/playersInfo.dat");
            }
        }
        return result;
    }
    public static void SavePlayersArray(Player[] players)
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.dataPath + "/playersInfo.dat");
        bf.Serialize(file, players);
        file.Close();
    }

    /// <summary>
    /// Selects profile idPlayer (1-based) into GameSettings.Player and gives it a new
    /// AdditionalData when the stored one is null. The returned object is the same one GameSettings
    /// now holds.
    /// </summary>
    public static Player LoadPLayerData(int idPlayer)
    {
        GameSettings.CurrentPlayer = idPlayer;

        Player[] allPlayers = LoadPlayersArray();
        GameSettings.Player = allPlayers[GameSettings.CurrentPlayer - 1];
        if(GameSettings.Player.additionalData == null)
        {
            GameSettings.Player.additionalData = new AdditionalData();
        }

        return allPlayers[GameSettings.CurrentPlayer - 1];
    }
    /// <summary>
    /// Overwrites slot newPlayer with a fresh profile carrying the given name and a random
    /// 30-character code, saves it and makes it the current player.
    /// </summary>
    public static void SavePlayer(int newPlayer, string name)
    {
        Player[] allPlayers = LoadPlayersArray();
        allPlayers[newPlayer-1] = new Player(name, GetRandomString(30));
        SavePlayersArray(allPlayers);

        GameSettings.CurrentPlayer = newPlayer;
        GameSettings.Player = allPlayers[newPlayer-1];
    }

    /// <summary>
    /// Copies language, level data, extra counters and settings from the in-memory player into the
    /// freshly loaded array. Name and code stay as stored on disk.
    /// </summary>
    public static void SavePlayerData()
    {
        Player[] allPlayers = LoadPlayersArray();
        Player savedPlayer = allPlayers[GameSettings.CurrentPlayer - 1];
        savedPlayer.language = GameSettings.Player.language;
        savedPlayer.levelsData = GameSettings.Player.levelsData;
        savedPlayer.additionalData = GameSettings.Player.additionalData;
        savedPlayer.settings = GameSettings.Player.settings;
        SavePlayersArray(allPlayers);
    }

    /// <summary>
    /// Each of the leght characters is drawn with UnityEngine.Random from 26 lowercase letters and
    /// ten digits.
    /// </summary>
    private static string GetRandomString(int leght)
    {
        string result = string.Empty;
        string letters = "abcdefghijklmnopqrstuvwxyz0123456789";

        for (int i = 0; i < leght; i++)
        {
            result += letters[Random.Range(0, letters.Length)];
        }

        
        return result;
    }
    [System.Serializable]
    public class LevelsData
    {
        public int Lvl;
        public int Cash;
        public List<ToogleEnd.Type> updates;
        public LevelsData()
        {
            updates = new List<ToogleEnd.Type>();
        }
    }
    [System.Serializable]
    public class AdditionalData
    {
        /// <summary>
        /// Each assignment, increments included, passes the new total to Achiement so milestones
        /// are checked at once. BinaryFormatter restores the private fields directly, so loading a
        /// save fires no checks.
        /// </summary>
        public int CountProcessedPackages {
            get {
                return _CountProcessedPackages;
            }
            set {
                _CountProcessedPackages = value;
                Achiement.CheckForAchievementCountProcessed(_CountProcessedPackages);
            }
        }
        private int _CountProcessedPackages = 0;

        public int CountProcessedErrorPackages {
            get {
                return _CountProcessedErrorPackages;
            }
            set {
                _CountProcessedErrorPackages = value;
                Achiement.CheckForAchievementCountProcessedError(_CountProcessedErrorPackages);
            }
        }
        private int _CountProcessedErrorPackages = 0;
    }
}
