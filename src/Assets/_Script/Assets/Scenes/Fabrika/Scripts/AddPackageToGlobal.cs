/*
 * Registers a package in LevelSettings.AllPackagesInWork the first time a Box-tagged collider
 * enters this trigger.
 */
using UnityEngine;

public class AddPackageToGlobal : MonoBehaviour
{

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag != "Box")
        {
            return;
        }

        // The CreateNFillText component may sit on the collider's object, a parent or a child,
        // searched in that order. A Box without one is ignored.
        CreateNFillText createNFillText = other.gameObject.GetComponent<CreateNFillText>();
        if (createNFillText == null)
            createNFillText = other.gameObject.GetComponentInParent<CreateNFillText>();
        if (createNFillText == null)
            createNFillText = other.gameObject.GetComponentInChildren<CreateNFillText>();
        if (createNFillText != null)
        {
            // Skips packages already registered, so re-entering the trigger adds no duplicate.
            foreach (CreateNFillText cNfT in LevelSettings.AllPackagesInWork)
            {
                if (cNfT == createNFillText)
                {
                    return;
                }
            }
            LevelSettings.AllPackagesInWork.Add(createNFillText);
        }
    }
}
