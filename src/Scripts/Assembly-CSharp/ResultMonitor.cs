/*
 * Shows counts of accepted packages, error packages and packages still queued, refreshed once a
 * second from LevelSettings. It shows either the group panel or the plain panel, depending on the
 * "GroupPart" rule.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ResultMonitor : MonoBehaviour
{
    public Text plusText;
    public Text plusText2;
    int plus;

    public Text minusText;
    public Text minusText2;
    int minus;

    public Text waitText;
    int wait;

    public GameObject PackageGroup, NoPackageGroup;

    // Use this for initialization
    void Start()
    {
        // The monitor is hidden for levels below 1000.
        if (LevelSettings.CurrentLvl < 1000)
            gameObject.SetActive(false);
        if (DifficultySettings.ItUseInThatLvl("GroupPart", false))
        {
            PackageGroup.SetActive(true);
            NoPackageGroup.SetActive(false);
        }
        else
        {
            PackageGroup.SetActive(false);
            NoPackageGroup.SetActive(true);
        }
    }

    float secondToUpdate;
    // Update is called once per frame
    void Update()
    {
        if (secondToUpdate > 0)
        {
            secondToUpdate -= Time.deltaTime;
            return;
        }

        // Throttles the text updates to once per second.
        secondToUpdate = 1;

        plus = LevelSettings.CountAcceptPackage;
        minus = LevelSettings.CountErrorPackage;
        wait = LevelSettings.Queue.Count;

        plusText.text = plus.ToString();
        minusText.text = minus.ToString();

        plusText2.text = plus.ToString();
        minusText2.text = minus.ToString();

        waitText.text = wait.ToString();
    }
}
