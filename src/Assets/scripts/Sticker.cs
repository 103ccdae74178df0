/*
 * Makes a free sticker attach itself to a box once all its DotSticker triggers touch that same
 * box. FixedUpdate waits out Chill, then DeleteRB rechecks after 0.05 seconds, registers with the
 * box's CreateNFillText, parents the sticker to the box and removes its rigidbody; PlayerPickUp
 * reverses this on unstick.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Sticker : MonoBehaviour {
	public float kg;

	public DotSticker[] DotsCollider;

	public bool InStick;
	public float Chill;

	public bool ItsWaitingForTarget;

	void FixedUpdate() {
		if (!InStick && !ItsWaitingForTarget) {
			CheckForStick ();
		}
	}

	void CheckForStick() {
		if (Chill > 0) {
			Chill -= Time.deltaTime;
			return;
		}
		Transform target = getTarget ();
		if (target) {
			StartCoroutine (DeleteRB (target));
		}
	}

	/// <summary>
	/// Returns a target only if every dot has one and all agree; with no dots it returns null.
	/// </summary>
	Transform getTarget() {
		Transform target = null;
		bool sameTarget = true;
		foreach (DotSticker DotSitcker in DotsCollider) {
			if (DotSitcker.target == null) {
				sameTarget = false;
				break;
			}

			if (target == null) {
				target = DotSitcker.target;
			}

			if (target != DotSitcker.target) {
				sameTarget = false;
				break;
			}
		}
		if (sameTarget) {
			return target;
		}

		return null;
	}

	IEnumerator DeleteRB(Transform target) {
		ItsWaitingForTarget = true;
		yield return new WaitForSeconds (0.05f);
		if (getTarget ()) {
			CreateNFillText createNFillText = target.GetComponent<CreateNFillText> ();
			if (createNFillText == null) {
				createNFillText = target.GetComponentInParent<CreateNFillText> ();
			}
			if (createNFillText == null) {
				createNFillText = target.GetComponentInChildren<CreateNFillText> ();
			}
			
			// If registration throws, including when no CreateNFillText was found, the sticker
			// stays free and retries on a later step.
			try {
				createNFillText.AddStick (this);
				InStick = true;
				transform.SetParent (target);
				Destroy (transform.GetComponent<Rigidbody> ());
			} 
			catch {
				ItsWaitingForTarget = false;
			}
		} else {
			ItsWaitingForTarget = false;
		}
	}
}
