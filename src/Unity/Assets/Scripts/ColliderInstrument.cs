/*
 * Moves an object and all its children to layer 10 on request, and later restores the layer each
 * one had at Start. Restoring waits one second and is dropped if ColliderPlayerOff runs in
 * between, because that call stops the pending coroutine and clears CanOff.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ColliderInstrument : MonoBehaviour
{
	private List<ColliderTransforms> transforms = new List<ColliderTransforms>();

	private bool CanOff = true;

	// Use this for initialization
	void Start ()
	{
		Transform[] tr = GetComponentsInChildren<Transform>();

		foreach (Transform t in tr)
		{
			ColliderTransforms ct = new ColliderTransforms(t, t.gameObject.layer);
			transforms.Add(ct);
		}
	}

	public class ColliderTransforms
	{
		public Transform transform;
		public int layer;

		public ColliderTransforms(Transform tr, int l)
		{
			transform = tr;
			layer = l;
		}
	}

	public void ColliderPlayerOff()
	{
		StopAllCoroutines();

		CanOff = false;

		foreach (ColliderTransforms t in transforms)
		{
			if(t == null || t.transform == null || t.transform.gameObject == null)
				continue;

			t.transform.gameObject.layer = 10;
        }
	}

	public void ColliderPlayerOn()
	{
		CanOff = true;

		StartCoroutine(StartColliderPlayerOn());
	}

	IEnumerator StartColliderPlayerOn()
	{
		yield return new WaitForSeconds(1);

		if(!CanOff)
			yield break;

		foreach (ColliderTransforms t in transforms)
		{
			if (t != null && t.transform != null)
			{
				// Layers recorded at Start are restored, so layer changes made by other code after
				// Start are overwritten.
				t.transform.gameObject.layer = t.layer;
			}
		}
	}
}
