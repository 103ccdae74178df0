/*
 * Queues packages to print and, in FixedUpdate, prints the oldest one each time the 2-second timer
 * set by PrintFirst runs out. Each print takes a pooled sheet from a random Sheets prefab, fills
 * it from the package, and launches it from Respawn.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Printer : MonoBehaviour
{
    public Monitor[] Sheets;
    public Transform Respawn;

    List<CreateNFillText> targetList;
    // Use this for initialization
    void Start()
    {
        targetList = new List<CreateNFillText>();
        Parent = GameObject.Find("Sheets").transform;
    }

    public float timeToPrint;

    void FixedUpdate()
    {
        // The countdown blocks printing, so queued sheets come out at least 2 seconds apart.
        if (timeToPrint > 0)
        {
            timeToPrint -= Time.deltaTime;
            return;
        }
        if (targetList.Count == 0)
            return;
        PrintFirst(targetList[0]);


        targetList.RemoveAt(0);
    }

    public Transform Parent;

    internal void PrintFirst(CreateNFillText target)
    {
        int n = UnityEngine.Random.Range(0, Sheets.Length);
        Monitor newSheet = PoolObject.GetFreeGameObject(Sheets[n].gameObject).GetComponent<Monitor>();
        newSheet.SetVars(target);
        newSheet.transform.SetParent(Parent);
        newSheet.transform.position = Respawn.position;
        newSheet.transform.rotation = Respawn.rotation;
        // The sheet flies along the package's forward direction at 10 units per second.
        newSheet.GetComponent<Rigidbody>().velocity = target.transform.forward * 10;
        timeToPrint = 2;
        print.Play();
    }

    public AudioSource print;

    internal void SetVars(CreateNFillText target)
    {
        // A package that is already waiting is not queued a second time.
        IEnumerable<CreateNFillText> query = targetList.Where(cust => cust == target);
        if (query.Count() == 0)
            targetList.Add(target);

    }
}
