/*
 * Lets the player step through arrayLevels with up and down buttons and start the selected one.
 * The description and number labels are refreshed every frame from LevelSettings.CurrentLvl.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Levels : MonoBehaviour
{
    public Text Discription;
    public Text LevelNumber;

    public Level[] arrayLevels;

    private void Update()
    {
        UpdateLevel();
    }

    private void UpdateLevel()
    {
        // CurrentLvl is a zero-based index into arrayLevels and is shown plus one.
        Discription.text = "Discription: " + arrayLevels[LevelSettings.CurrentLvl].discription;
        LevelNumber.text =  "Curret level: " + (LevelSettings.CurrentLvl+1);
    }

    public void LoadLevel()
    {
        // PrepareLevel gets the 1-based level number, then the scene with build index 1 is loaded.
        LevelSettings.PrepareLevel(LevelSettings.CurrentLvl + 1);
        SceneManager.LoadScene(1);
    }

    public void UpLevel()
    {
        // Keeps CurrentLvl within 0 to arrayLevels.Length - 1, and a step past either end is
        // ignored.
        if (LevelSettings.CurrentLvl + 1 < arrayLevels.Length){
            LevelSettings.CurrentLvl++;
            UpdateLevel();
        }
    }
    public void DownLevel()
    {
        if (LevelSettings.CurrentLvl - 1 >= 0)
        {
            LevelSettings.CurrentLvl--;
            UpdateLevel();
        }
    }

    [Serializable]
    public class Level
    {
        public int _index;
        public string _discription;
        public Level(int index, string discription)
        {
            _index = index;
            _discription = discription;
        }
        public int index { get => _index;}
        public string discription { get => _discription;}
    }
}
