/*
 * Keeps a row of key-hint cells in step with LevelSettings.CurrentKeyImages. SetHelps marks every
 * existing cell stale, revives the cell whose type matches each current image or takes a new one
 * from the pool, then returns stale cells to the pool and rebuilds the layout. Cells are matched
 * only by type, so a surviving cell keeps the text and sprite it was created with. Start must run
 * first, because SetHelps does nothing while the list is null.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class HelpWindow : MonoBehaviour
{
    /// <summary>
    /// Cells currently shown, one per button type; the list is null until Start runs.
    /// </summary>
    List<Help> currentHelps;
    public GameObject helpCell;
    RectTransform rect;

    public Transform parentSet;

    /// <summary>
    /// Pairs a pooled cell with the key and button type it was built for; StillActive is the
    /// mark-and-sweep flag SetHelps uses.
    /// </summary>
    public class Help
    {
        public KeyCode keyCode;
        public GameObject gameObject;
        public bool StillActive;
        public Settings.TypeButton type;

        public Help(KeyCode _keyCode, GameObject _gameObject, Settings.TypeButton _type)
        {
            keyCode = _keyCode;
            gameObject = _gameObject;
            StillActive = true;
            type = _type;
        }
    }

    // Use this for initialization
    void Start ()
    {
        currentHelps = new List<Help>();
        rect = GetComponent<RectTransform>();
    }

    internal void SetHelps()
    {
        // Calls made before Start are ignored rather than building cells into a missing list.
        if (currentHelps == null)
        {
            return;
        }
        foreach(var v in currentHelps)
        {
            v.StillActive = false;
        }
        foreach (var v in LevelSettings.CurrentKeyImages)
        {
            // Two images with the same type collapse into one cell: the first creates and adds it,
            // and the second finds it here and only marks it active.
            var cur = currentHelps.Where(cust => cust.type == v.type);
            if (cur.Count() > 0)
            {
                cur.FirstOrDefault().StillActive = true;
            }
            else
            {
                var gos = PoolObject.GetFreeGameObject(helpCell);
                var txt = gos.GetComponentInChildren<Text>();
                txt.text = v.text;
                // The sprite goes on the cell's first child; when the source sprite is null, the
                // pooled cell keeps whatever sprite it already had.
                var img = gos.transform.GetChild(0).GetComponent<Image>();
                var sp = v.sprite;
                if (sp != null)
                {
                    img.sprite = sp;
                }
                gos.transform.SetParent(parentSet);
                currentHelps.Add(new Help(v.key, gos, v.type));
            }
        }
        // Stale cells are gathered first and removed afterwards, because removing from
        // currentHelps while enumerating it would throw.
        List<Help> todel = new List<Help>();
        foreach (var v in currentHelps)
        {
            if (!v.StillActive)
            {
                todel.Add(v);
            }
        }
        foreach(var v in todel)
        {
            PoolObject.Delete(v.gameObject);
            currentHelps.Remove(v);
        }
        // Forces the layout to recompute now so added or removed cells are placed in the same
        // frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
    }
}
