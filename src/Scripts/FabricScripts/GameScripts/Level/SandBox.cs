/*
 * Keeps a sandbox difficulty Dif between 1 and 5 and shows one indicator object for each level
 * above 1. It also passes 1000 + Dif to levelElement.ThisLevel.
 */
using UnityEngine;

public class SandBox : MonoBehaviour
{
    public LevelElement levelElement;
    public int Dif;

    public GameObject dif2;
    public GameObject dif3;
    public GameObject dif4;
    public GameObject dif5;
    public void IncreaseDif()
    {
        // Clamped after the step, so increasing at 5 leaves 5, and decreasing clamps at 1 the same
        // way.
        Dif++;
        if (Dif > 5)
        {
            Dif = 5;
        }
        ShowDif();
    }

    public void DecreaseDif()
    {
        Dif--;
        if (Dif < 1)
        {
            Dif = 1;
        }
        ShowDif();
    }

    public void ShowDif()
    {
        // Each indicator dif2 to dif5 is active when Dif is at least its number. For example, Dif
        // 3 shows dif2 and dif3 and sets ThisLevel to 1003.
        if (Dif < 2)
        {
            dif2.SetActive(false);
        }
        else
        {
            dif2.SetActive(true);
        }
        if (Dif < 3)
        {
            dif3.SetActive(false);
        }
        else
        {
            dif3.SetActive(true);
        }
        if (Dif < 4)
        {
            dif4.SetActive(false);
        }
        else
        {
            dif4.SetActive(true);
        }
        if (Dif < 5)
        {
            dif5.SetActive(false);
        }
        else
        {
            dif5.SetActive(true);
        }
        // A Dif outside 1 to 5 leaves ThisLevel unchanged.
        if (Dif == 1){
            levelElement.ThisLevel = 1001;
        }
        else if (Dif == 2)
        {
            levelElement.ThisLevel = 1002;
        }
        else if(Dif == 3)
        {
            levelElement.ThisLevel = 1003;
        }
        else if (Dif == 4)
        {
            levelElement.ThisLevel = 1004;
        }
        else if (Dif == 5)
        {
            levelElement.ThisLevel = 1005;
        }
    }
}
