/*
 * Runs a chain of tutorial panels placed in the world, and only on level 0 or 1. At Start, the
 * panel marked ItFirst stays active and becomes LevelSettings.CurrentHelpWindow, and every other
 * panel hides itself. SetActiveNext plays this panel's closing animation and sound, disables it a
 * second later, and at once activates newTraining, making it the current panel. Each physics step,
 * the panel turns to face the main camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrainingWindows : MonoBehaviour
{
    public bool ItFirst;
    public TrainingWindows newTraining;
    public ButtonScript NeedPressButton;
    public string NeedPickUpTag;
    public bool NeedPickUpSomethingBox;
    public bool NeedThrowSomethingBoxInTube;
    public Animator animator;
    public AudioSource Complite;
    // Use this for initialization
    void Start()
    {
        if (LevelSettings.CurrentLvl != 1 && LevelSettings.CurrentLvl != 0)
        {
            gameObject.SetActive(false);
            return;
        }
        if (!ItFirst)
        {
            gameObject.SetActive(false);
        }
        if (ItFirst)
        {
            gameObject.SetActive(true);
            LevelSettings.CurrentHelpWindow = this;
        }
    }

    public void SetActiveNext()
    {
        SetDeactiveThis();
        if(newTraining != null)
        {
            newTraining.gameObject.SetActive(true);
            LevelSettings.CurrentHelpWindow = newTraining;
        }
    }
    void SetDeactiveThis()
    {
        animator.SetBool("Unactive", true);
        Complite.Play();
        StartCoroutine(SetDeactiveThisCor());
    }
    IEnumerator SetDeactiveThisCor()
    {
        // The one-second wait lets the "Unactive" animation and the Complite sound play before the
        // object is disabled.
        yield return new WaitForSeconds(1f);
        gameObject.SetActive(false);
    }
    void FixedUpdate()
    {
        transform.LookAt(Camera.main.transform);
    }
}
