/*
 * X-ray scanner with sliding doors. The trigger collider tracks the objects inside in the In list.
 * SetInActive closes the doors; once they are closed, FixedUpdate turns on ActivatedElements and
 * swaps every renderer of the scanned packages to XRayMaterial, saving each original in
 * LastMaterials. SetInDeactive turns the elements off, restores the saved materials and opens the
 * doors, and an object leaving the trigger gets its materials back at once. CurrentPercent is the
 * shared door progress, from 0 to 1, for both directions.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Scaner : MonoBehaviour
{
    public GameObject[] ActivatedElements;
    public Material XRayMaterial;
    public Door[] doors;

    List<GameObject> In = new List<GameObject>();
    List<MaterialForGameObject> LastMaterials = new List<MaterialForGameObject>();

    /// <summary>
    /// doorsIsClose gates the X-ray, and needActive chooses the door direction.
    /// </summary>
    private bool doorsIsClose, needActive;
    float CurrentPercent;
    void Start()
    {

    }

    public void FixedUpdate()
    {
        if (needActive)
        {
            CurrentPercent += Time.deltaTime;
            // Progress advances by one unit per second of simulation and is clamped at 1, so a
            // full move takes about a second.
            if (CurrentPercent> 1)
                CurrentPercent = 1;
            foreach (Door door in doors)
            {
                // Once a door sits exactly at its close position, which happens on the step after
                // progress reaches 1, doorsIsClose is set; the open branch clears it.
                if(door.door.transform.localPosition!= door.close)
                    door.door.transform.localPosition = Vector3.Lerp(door.open, door.close, CurrentPercent);
                else
                    doorsIsClose = true;
            }       
        }
        else
        {
            CurrentPercent += Time.deltaTime;
            if (CurrentPercent > 1)
                CurrentPercent = 1;
            foreach (Door door in doors)
            {
                doorsIsClose = false;
                if (door.door.transform.localPosition!= door.open)
                    door.door.transform.localPosition = Vector3.Lerp(door.close, door.open, CurrentPercent);
            }
        }

        if (needActive && doorsIsClose)
        {
            foreach (GameObject obj in ActivatedElements)
            {
                obj.SetActive(true);
            }

            // Runs on every step while the doors are closed, so objects entering later are also
            // swapped; renderers that are already saved are skipped.
            foreach (GameObject str in In)
            {
                SetNewMaterial(GetCreateAndFill(str));
            }
        }
    }

    private GameObject GetCreateAndFill(GameObject str)
    {
        // Maps a collider's object to its CreateNFillText owner, so the whole package changes
        // material rather than just the touched part.
        CreateNFillText cr = str.GetComponentInParent<CreateNFillText>();
        if(cr!=null)
        {
            return cr.gameObject;
        }
        return str;
    }
    internal void SetInDeactive()
    {
        foreach (GameObject obj in ActivatedElements)
        {
            obj.SetActive(false);
        }
        needActive = false;

        foreach (GameObject str in In)
        {
            SetLastMaterial(GetCreateAndFill(str));
        }
        // Mirrors the progress so a reversal continues from the door's current position: closing
        // stopped at 0.3 starts opening at 0.7, the same spot.
        CurrentPercent = 1 - CurrentPercent;
    }

    internal void SetInActive()
    {
        needActive = true;
        CurrentPercent = 1 - CurrentPercent;
        
    }

    private void SetNewMaterial(GameObject _GameObject)
    {
        Renderer[] Renderers = _GameObject.GetComponentsInChildren<Renderer>();
        foreach (Renderer str in Renderers)
        {
            if (str.material == XRayMaterial)
                continue;
            // Renderers that are already saved are skipped, so the stored original is never
            // replaced by the X-ray material.
            IEnumerable<MaterialForGameObject> query = LastMaterials.Where(cust => cust.Object == str.gameObject);
            if (query.Count() > 0)
                continue;
            MaterialForGameObject Mat = new MaterialForGameObject(str.gameObject, str.material);
            LastMaterials.Add(Mat);
            str.material = XRayMaterial;
        }

        CreateNFillText d = _GameObject.gameObject.GetComponent<CreateNFillText>();
        if (d == null)
        {
            d = _GameObject.gameObject.GetComponentInChildren<CreateNFillText>();
            if (d == null)
                d = _GameObject.gameObject.GetComponentInParent<CreateNFillText>();
        }
    }
    private void SetLastMaterial(GameObject _GameObject)
    {
        Renderer[] Renderers = _GameObject.GetComponentsInChildren<Renderer>();
        foreach (Renderer str in Renderers)
        {
            // Restores the saved material and forgets the entry, so a later scan saves it again.
            IEnumerable<MaterialForGameObject> query = LastMaterials.Where(cust => cust.Object == str.gameObject);
            if (query.Count() > 0)
            {
                MaterialForGameObject foundMatForGmObj = query.FirstOrDefault();
                str.material = foundMatForGmObj.LastMaterial;
                LastMaterials.Remove(foundMatForGmObj);
            }
        }

        CreateNFillText d = _GameObject.gameObject.GetComponent<CreateNFillText>();
        if (d == null)
        {
            d = _GameObject.gameObject.GetComponentInChildren<CreateNFillText>();
            if (d == null)
                d = _GameObject.gameObject.GetComponentInParent<CreateNFillText>();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        In.Add(other.gameObject);
    }

    private void OnTriggerExit(Collider other)
    {
        // Materials are restored before the object is forgotten.
        SetLastMaterial(GetCreateAndFill(other.gameObject));
        In.Remove(other.gameObject);
    }

    public class MaterialForGameObject
    {
        /// <summary>
        /// Pairs a renderer's object with the material it had before the swap.
        /// </summary>
        public GameObject Object;
        public Material LastMaterial;

        public MaterialForGameObject(GameObject _Object, Material _LastMaterial)
        {
            Object = _Object;
            LastMaterial = _LastMaterial;
        }
    }

    /// <summary>
    /// A door object together with the local positions it slides between.
    /// </summary>
    [System.Serializable]
    public class Door
    {
        [SerializeField]
        public GameObject door;
        [SerializeField]
        public Vector3 open;
        public Vector3 close;
    }
}
