/*
 * Refills a sticker spot: every 2 seconds it casts 0.8 units down from targetTransform and, if
 * nothing is hit, takes a pooled sticker, places it at that pose and parents it under the Stickers
 * object.
 */
using UnityEngine;

public class StickerMachine : MonoBehaviour {
	float timeToCheck;
	public GameObject sticker;
	public Transform targetTransform;

	GameObject Stickers;

	void Start() {
		Stickers = GameObject.Find ("Stickers");
	}

	void FixedUpdate() {
		Debug.DrawLine (targetTransform.position, targetTransform.position + -targetTransform.up * 0.8f);

		if (timeToCheck > 0) {
			timeToCheck -= Time.deltaTime;
			return;
		}

		timeToCheck = 2f;
		RaycastHit hit;
		Ray ray = new Ray (targetTransform.position, - targetTransform.up);
		bool thereIsStickers = Physics.Raycast (ray, out hit, 0.8f);

		if (!thereIsStickers) {
			GameObject _sticker = PoolObject.GetFreeGameObject(sticker);
			_sticker.transform.position = targetTransform.position;
			_sticker.transform.rotation = targetTransform.rotation;

			_sticker.transform.SetParent (Stickers.transform);
		}
	}
}
