/*
 * Spreads weight sensing across stacked objects. When a box, instrument, book or object named
 * "Plate" touches a plate, a ScalePlate is added to that object's Rigidbody if it lacks one. The
 * new plate is registered in Scale.scalesPlate so its mass counts. ThisConnected propagates from
 * DontDelete plates through touching plates, and a plate that ends up unconnected removes itself
 * from the list and destroys itself. On exit, DontDelete plates turn inactive and other plates are
 * removed.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScalePlate : MonoBehaviour
{
    public bool DontDelete, isActive;
    public List<Collision> Collisions = new List<Collision>();
    public float mass;
    public Scale Scale;
    public bool ThisConnected = true;


    private void OnCollisionEnter(Collision collision)
    {
        // Entry is handled like a continuing contact.
        OnCollisionStay(collision);
    }

    private void OnCollisionStay(Collision collision)
    {
        if (collision.gameObject.tag != "Box"
            && collision.gameObject.name != "Plate"
            && collision.gameObject.tag != "Instrument"
            && collision.gameObject.tag != "Book")
            return;
        // A contact already recorded is not processed again.
        foreach (Collision col in Collisions)
        {
            if (col == collision)
                return;
        }
        Collisions.Add(collision);

        // Mass is looked up while it is still zero and cached afterwards.
        if (mass == 0)
            getMass();

        // A DontDelete plate turns active on any valid contact.
        if (DontDelete)
            isActive = true;

        // Connection is rebuilt from scratch for each new contact, and only through the other
        // plate.
        ThisConnected = false;

        ScalePlate otherScalePlate = collision.gameObject.GetComponent<ScalePlate>();

        if (otherScalePlate == null)
        {

            // The Rigidbody is searched on the object, then its children, then its parents; if
            // none is found, this plate is left as it is.
            Rigidbody targetRigidbody = collision.gameObject.GetComponent<Rigidbody>();
            if (targetRigidbody == null)
            {

                targetRigidbody = collision.gameObject.GetComponentInChildren<Rigidbody>();
                if (targetRigidbody == null)
                {
                    targetRigidbody = collision.gameObject.GetComponentInParent<Rigidbody>();
                    if (targetRigidbody == null)
                        return;
                }
            }

            otherScalePlate = targetRigidbody.GetComponent<ScalePlate>();
            if (otherScalePlate == null)
                otherScalePlate = addScalePlate(targetRigidbody);


        }
        if (otherScalePlate != null)
        {
            if (otherScalePlate.DontDelete)
                ThisConnected = true;
            if (ThisConnected)
                otherScalePlate.ThisConnected = true;
            if (otherScalePlate.ThisConnected)
                ThisConnected = true;
        }

        // DontDelete plates are never destroyed here.
        if (ThisConnected == false && DontDelete == false)
        {
            destroyScalePlate();
        }
    }

    private void destroyScalePlate()
    {
        Scale.scalesPlate.Remove(this);
        Destroy(this);
    }

    private ScalePlate addScalePlate(Rigidbody targetRigidbody)
    {
        ScalePlate newScalePlate = targetRigidbody.gameObject.AddComponent<ScalePlate>(); ;
        newScalePlate.Scale = Scale;
        Scale.scalesPlate.Add(newScalePlate);
        return newScalePlate;
    }

    private void getMass()
    {
        float mass = 0;
        CreateNFillText foundTarget = GetComponent<CreateNFillText>();
        if (foundTarget == null)
            foundTarget = GetComponentInParent<CreateNFillText>();
        if (foundTarget == null)
            foundTarget = GetComponentInChildren<CreateNFillText>();
        // Package weight from CreateNFillText is preferred; a zero weight falls back to the
        // Rigidbody mass, which this object must have.
        if (foundTarget != null)
            mass = foundTarget.Data.Weight.Weight;

        if (mass == 0)
            mass = GetComponent<Rigidbody>().mass;

        this.mass = mass;
    }

    private void OnCollisionExit(Collision collision)
    {
        // A DontDelete plate only goes inactive and keeps its component; Scale reads zero while
        // the plate it watches is inactive.
        if (DontDelete)
            isActive = false;
        if (DontDelete)
            return;
        destroyScalePlate();
        foreach (Collision col in Collisions)
        {
            if (col == collision)
            {
                Collisions.Remove(collision);
                // Breaking right after Remove stops the enumerator before it notices the list
                // changed.
                break;
            }

        }
    }
}
