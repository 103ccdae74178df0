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

	Transform getTarget() {
		Transform t = null;
		bool Is = true;
		foreach (DotSticker DotSitcker in DotsCollider) {
			if (DotSitcker.target == null) {
				Is = false;
				break;
			}

			if (t == null) {
				t = DotSitcker.target;
			}

			if (t != DotSitcker.target) {
				Is = false;
				break;
			}
		}
		if (Is) {
			return t;
		}

		return null;
	}

	IEnumerator DeleteRB(Transform target) {
		ItsWaitingForTarget = true;
		yield return new WaitForSeconds (0.05f);
		if (getTarget ()) {
			CreateNFillText ts = target.GetComponent<CreateNFillText> ();
			if (ts == null) {
				ts = target.GetComponentInParent<CreateNFillText> ();
			}
			if (ts == null) {
				ts = target.GetComponentInChildren<CreateNFillText> ();
			}
			
			try {
				ts.AddStick (this);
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
