/*
 * Remembers the Box-tagged collider entering this trigger and forgets it when any Box-tagged
 * collider leaves.
 */
using UnityEngine;

public class DotSticker : MonoBehaviour {
	public Transform target;

	void FixedUpdate() {
		
	}

	void OnTriggerEnter(Collider other) {
		if (itBox (other)) {
			target = other.transform;
		}
	}

	bool itBox(Collider other) {
		return other.transform.tag == "Box";
	}

	void OnTriggerExit(Collider other) {
		if (itBox (other)) {
			target = null;
		}
	}
}
