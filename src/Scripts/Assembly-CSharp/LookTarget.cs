/*
 * Holds an Inspector-editable rotation offset, a Vector3 that defaults to zero.
 */
using UnityEngine;

public class LookTarget : MonoBehaviour
{
    public Vector3 plusRotation = new Vector3();
}
