/*
 * While any collider stays in this trigger, the linked button's DoorIsLock runs every physics
 * step.
 */
using UnityEngine;

public class Door : MonoBehaviour
{

    public ButtonScript button;

    void OnTriggerStay(Collider other)
    {
        button.DoorIsLock();
    }

}
