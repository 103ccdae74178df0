/*
 * Handles an object dropped into one tube. On trigger entry it starts a delayed effect, advances
 * the tutorial when a parcel was thrown in, and hands the object to PackageInTubeGlobal for
 * scoring. An accept tube plays conveyor and accept sounds. A reject tube plays a particle effect
 * drawn from a pool of FX objects, and FixedUpdate returns each effect to the pool when its
 * lifetime runs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PackageInTube : MonoBehaviour {

	public bool itsAcceptTube = false;

	List<FX> AvailableFXs = new List<FX>();
	public GameObject[] FXs;
	List<FX> CurrentFXs = new List<FX>();

	GameObject lastObject;

	public AudioSource SoundConveyor;
	public AudioSource SoundAccept;
	/// <summary>
	/// Keeps the conveyor sound from being restarted while it plays. FixedUpdate clears the flag
	/// once the clip has stopped.
	/// </summary>
	bool ConveyorWork = false;

	private void Start()
	{
		foreach (var item in FXs)
		{
			AvailableFXs.Add(new FX(item));
		}
	}

	private void FixedUpdate()
	{
		if (ConveyorWork)
			if (!SoundConveyor.isPlaying)
				ConveyorWork = false;

		// Expired effects are collected here and removed after the loop, because removing from
		// CurrentFXs inside its own foreach would throw.
		List<FX> deleteFX = new List<FX>();

		foreach(var item in CurrentFXs)
		{
			// Inside FixedUpdate, Time.deltaTime reports the fixed step, so the 5-second lifetime
			// counts down once per physics tick.
			item.LifeTime -= Time.deltaTime;

			if(item.LifeTime <= 0)
			{
				deleteFX.Add(item);
				AvailableFXs.Add(item);
				item.fx.SetActive(false);
			}
		}

		foreach(var item in deleteFX)
		{
			CurrentFXs.Remove(item);
		}
	}


	void OnTriggerEnter(Collider other) {
		StartCoroutine(DoEffects(other.gameObject));
		SetTrainingByTube(other);
		PackageInTubeGlobal.AddInQueue(other.gameObject, itsAcceptTube, transform.position);
	}

	void SetTrainingByTube(Collider other) {
		if (LevelSettings.CurrentHelpWindow != null)
			if (LevelSettings.CurrentHelpWindow.NeedThrowSomethingBoxInTube) {
				CreateNFillText cnft = other.GetComponent<CreateNFillText>();
				if (cnft == null)
					cnft = other.GetComponentInChildren<CreateNFillText>();
				if (cnft == null)
					cnft = other.GetComponentInParent<CreateNFillText>();

				if (cnft != null)
					LevelSettings.CurrentHelpWindow.SetActiveNext();
			}
	}

	IEnumerator DoEffects(GameObject gameObject) {
		Rigidbody rigidbody = gameObject.GetComponentInChildren<Rigidbody>();
		if (rigidbody == null) {
			rigidbody = gameObject.GetComponent<Rigidbody>();
			if (rigidbody == null)
				rigidbody = gameObject.GetComponentInParent<Rigidbody>();
		}

		if (rigidbody == null)
			yield break;

		// If the same rigidbody enters again, for example through a second collider, it gets no
		// second effect until some other object has entered.
		if (rigidbody.gameObject == lastObject)
			yield break;

		lastObject = rigidbody.gameObject;


		// The coroutine runs on the tube, so it still finishes after the parcel itself has been
		// deactivated by the queue.
		yield return new WaitForSeconds(1);

		if (itsAcceptTube) {
			if (!ConveyorWork && SoundConveyor != null) {
				SoundConveyor.Play();
				ConveyorWork = true;
			}

			if(SoundAccept!=null)
				SoundAccept.Play();
		}
		else {
			// When every effect is busy, the drop simply gets no particles rather than cutting
			// short one that is running.
			if (AvailableFXs.Count == 0)
				yield break;

			int random = Random.Range(0, AvailableFXs.Count);

			FX fx = AvailableFXs[random];

			fx.fx.SetActive(true);
			fx.fx.GetComponent<ParticleSystem>().Play();
			fx.LifeTime = 5f;
			CurrentFXs.Add(fx);
			AvailableFXs.Remove(fx);
		}
	}

	private class FX {
		public GameObject fx;
		public float LifeTime;

		public FX(GameObject _fx) {
			fx = _fx;
		}
	}
}
