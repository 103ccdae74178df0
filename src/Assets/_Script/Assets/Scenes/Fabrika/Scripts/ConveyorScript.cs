using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Moves rigidbodies touching the belt and scrolls the belt texture to match.
/// </summary>
public class ConveyorScript : MonoBehaviour {

    //Conveyor public variables
    public bool conveyorOn = false;
    public float conveyorDriveSpeed;
    public bool lockOrientationOfCollidingObjects;

    //Conveyor private variables
    float conveyorSpeed;
    Vector3 conveyorDirectionVector;
    Vector3 conveyorVelocityVector;
    float conveyorBeltMaterialOffset = 0f;

    [Space(10)]
    [Header("Conveyor material setup")]
    //This is a constant value that will be added to the material UV offset value every frame depending on the conveyor speed. You need to change it based on the speed of the conveyor 
    public float conveyorBeltMaterialOffsetConstant;

    public bool InAnotherSide;
    public bool reverse;

    //Class Rigidibody variable that will be used for applying the velocity change to all rigidbodies on the conveyor
    List<Rigidbody> listOfRigidbodiesOnConveyor;
    public AudioSource Sound;
    // Use this for initialization
    void Start () {
        listOfRigidbodiesOnConveyor = new List<Rigidbody>();
        SetSpeed();
    }
    /// <summary>
    /// Adds 1 to the drive speed per ConveyorSpeed entry, e.g. base 2 with two entries gives 4. It
    /// runs only in Start, so later unlocks do not apply.
    /// </summary>
    private void SetSpeed()
    {
        foreach (ToogleEnd.Type item in LevelSettings.UnlockInstruments)
        {
            if (item == ToogleEnd.Type.ConveyorSpeed)
            {
                conveyorDriveSpeed += 1f;
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (conveyorOn)
        {
            conveyorSpeed = conveyorDriveSpeed;
            if(Sound != null && !Sound.isPlaying)
            {
                Sound.Play();
            }
        }
        else
        {
            if (Sound != null && Sound.isPlaying)
            {
                Sound.Stop();
            }
            // Returning here skips the velocity bookkeeping. conveyorVelocityVector keeps its last
            // value and is only subtracted once the belt runs again.
            conveyorSpeed = 0f;
            return;
        }

        float directionSign = 0;
        if (reverse)
        {
            directionSign = -1;
            if (InAnotherSide)
            {
                // Local down/up is the belt axis normally; right/left is used when InAnotherSide.
                conveyorDirectionVector = (transform.rotation * Vector3.left);
            }
            else
            {
                conveyorDirectionVector = (transform.rotation * Vector3.up);
            }
        }
        else
        {
            directionSign = 1;
            if (InAnotherSide)
            {
                conveyorDirectionVector = (transform.rotation * Vector3.right);
            }
            else
            {
                conveyorDirectionVector = (transform.rotation * Vector3.down);
            }
        }
        //Adding the offset to the conveyor belt material based on the speed of the conveyor
        conveyorBeltMaterialOffset += conveyorBeltMaterialOffsetConstant * directionSign * conveyorSpeed * Time.deltaTime;
        if (!InAnotherSide)
        {
            // Renderer.material gives this renderer its own material instance. The offset runs
            // along V normally and along negative U on the other side.
            GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0, conveyorBeltMaterialOffset));
        }
        else
        {
            GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(-conveyorBeltMaterialOffset, 0));
        }
        //Subtracting previous velocity vector from all rididbodies on the conveyor
        if (listOfRigidbodiesOnConveyor.Count > 0)
        {
            foreach (Rigidbody itemRigidbody in listOfRigidbodiesOnConveyor)
            {
                // Last frame's belt velocity is removed before the new one is added, so it does
                // not pile up while gravity and pushes stay. A body at (0,-1,0) on a (2,0,0) belt
                // moves at (2,-1,0) and returns to (0,-1,0) at this step.
                itemRigidbody.velocity -= conveyorVelocityVector;
            }
        }
        //Calculating the Vector with which the rigidbodies will be moved at the end of the frame
        conveyorVelocityVector = conveyorDirectionVector * conveyorSpeed;

        if (listOfRigidbodiesOnConveyor.Count > 0)
        {
            //Adding the new velocity vector to the rigidbodies
            foreach (Rigidbody itemRigidbody in listOfRigidbodiesOnConveyor)
            {
                itemRigidbody.velocity += conveyorVelocityVector;
            }
        }

        
        // Without orientation lock, velocity is overwritten with the belt velocity, dropping
        // gravity and any other motion.
        if (lockOrientationOfCollidingObjects == false)
        {
            foreach (Rigidbody itemRigidbody in listOfRigidbodiesOnConveyor)
            {
                itemRigidbody.velocity = conveyorVelocityVector;
            }
        }
        
    }

    //When a rigidbody collides with the conveyor, add the rigidbody to the rigidbodies list
    void OnCollisionEnter(Collision collision)
    {
        // Every object that can touch the belt needs a Rigidbody; the list and loops expect
        // non-null entries.
        Rigidbody collisionBody = collision.gameObject.GetComponent<Rigidbody>();
        listOfRigidbodiesOnConveyor.Add(collisionBody);
        if (lockOrientationOfCollidingObjects)
        {
            // Locked bodies ride flat: gravity is off, rotation is frozen, and the velocity is
            // reset to the current belt vector.
            collisionBody.velocity = new Vector3(0, 0, 0);
            collisionBody.useGravity = false;
            collisionBody.freezeRotation = true;
            collisionBody.velocity += conveyorVelocityVector;
        }
    }

    //Remove the rigidbody when it stops touching the conveyor
    void OnCollisionExit(Collision collision)
    {
        Rigidbody collisionBody = collision.gameObject.GetComponent<Rigidbody>();
        collisionBody.useGravity = true;
        // Player-tagged objects keep their frozen rotation after leaving the belt.
        if (collision.gameObject.tag != "Player")
        {
            collisionBody.freezeRotation = false;
        }
        listOfRigidbodiesOnConveyor.Remove(collisionBody);
    }
}
