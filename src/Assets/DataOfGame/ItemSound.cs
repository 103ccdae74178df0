/*
 * Plays impact sounds for an object when a collision's impulse passes a threshold, with a 0.2
 * second cooldown shared by both sounds. Update counts the cooldown down and, about every three
 * seconds, deactivates the GameObjects of audio sources that have stopped playing.
 * OnCollisionEnter reactivates a source before playing it. The Rigidbody is looked up on the
 * object first, then in its children.
 */
using UnityEngine;

public class ItemSound : MonoBehaviour {
    public AudioSource EnterCollision;
    public AudioSource StayCollision;
    public AudioSource ShakeCollision;
    /// <summary>
    /// Impulse magnitude, in collision impulse units, that must be exceeded before the enter sound
    /// plays.
    /// </summary>
    public float MagnitudeEnterCollisionToSound = 10;
    public float MagnitudeStayCollisionToSound = 10;
    public float MagnitudeShakeCollisionToSound = 10;
    public float MagnitudeShakeCollisionToSoundDistance = 0.1F;
    public float speed;
    public Vector3 lastposition;
    public float secondToUnactive = 0;
    /// <summary>
    /// Cooldown in seconds; any sound played sets it to 0.2, and no sound starts while it is above
    /// zero.
    /// </summary>
    public float secondToChillout = 0;
    private Rigidbody rigidbodyy;

    // Use this for initialization
    void Start()
    {
        rigidbodyy = GetComponent<Rigidbody>();
        if(rigidbodyy == null)
        {
            rigidbodyy = GetComponentInChildren<Rigidbody>();
        }
    }

    void Update() {
        if (secondToChillout > 0)
        {
            secondToChillout -= Time.deltaTime;
        }
        TryToUnActiveAudio();
	}

    private void TryToUnActiveAudio()
    {
        // The counter starts at 0, so the first Update checks immediately; after that the checks
        // are about three seconds apart.
        if (secondToUnactive > 0)
        {
            secondToUnactive -= Time.deltaTime;
            return;
        }
        secondToUnactive = 3;

        if(ShakeCollision != null && !ShakeCollision.isPlaying)
        {
            ShakeCollision.gameObject.SetActive(false);
        }

        if (EnterCollision != null && !EnterCollision.isPlaying)
        {
            EnterCollision.gameObject.SetActive(false);
        }

        if (StayCollision != null && !StayCollision.isPlaying)
        {
            StayCollision.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The stay sound is considered only when an enter source exists, and it shares the cooldown
    /// that the enter sound has just set. With both thresholds at 10 and an impulse of 12, only the
    /// enter sound plays. With an enter threshold of 15, a stay threshold of 10 and an impulse of
    /// 12, only the stay sound plays.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (EnterCollision != null)
        {
            if (collision.impulse.magnitude > MagnitudeEnterCollisionToSound && secondToChillout <= 0)
            {
                EnterCollision.gameObject.SetActive(true);
                EnterCollision.Play();
                secondToChillout = 0.2f;
            }
            if (StayCollision != null)
            {
                if (collision.impulse.magnitude > MagnitudeStayCollisionToSound && secondToChillout <= 0)
                {
                    StayCollision.gameObject.SetActive(true);
                    StayCollision.Play();
                    secondToChillout = 0.2f;
                }
            }
        }
    }

    /// <summary>
    /// Returns false only when the object is the one LevelSettings records as held.
    /// </summary>
    private bool NotInHand(GameObject gameObject)
    {
        if(LevelSettings.GameObjectInHand == gameObject)
        {
            return false;
        }
        return true;
    }
}
