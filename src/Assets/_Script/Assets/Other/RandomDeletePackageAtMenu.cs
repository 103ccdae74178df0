/*
 * On start hides a random selection of the assigned menu objects, and repeated picks can hit one
 * object twice.
 */
using UnityEngine;

public class RandomDeletePackageAtMenu : MonoBehaviour {
    public GameObject[] go;

    private void Start()
    {
        int CountDelete = Random.Range(Mathf.Max(go.Length - 10, 0), go.Length);
        for (int i = 0; i <= CountDelete; ++i)
        {
            int number = Random.Range(0, go.Length);
            go[number].SetActive(false);
        }
    }
}
