/*
 * Switches every listed conveyor on or off together and copies this controller's reverse flag to
 * each one in both cases.
 */
using UnityEngine;

public class ConveyorController : MonoBehaviour {
    public bool reverse;
    public ConveyorScript[] Conveyors;
    internal void SetInActive()
    {
        foreach (ConveyorScript conveyor in Conveyors)
        {
            conveyor.conveyorOn = true;
            conveyor.reverse = reverse;
        }
    }
    internal void SetInDeactive()
    {
        foreach (ConveyorScript conveyor in Conveyors)
        {
            conveyor.conveyorOn = false;
            conveyor.reverse = reverse;
        }
    }
}
