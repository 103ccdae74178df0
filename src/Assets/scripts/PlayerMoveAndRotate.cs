/*
 * Moves the player's rigidbody from held direction keys and turns the main camera from the mouse
 * each frame unless the game is paused. Key factors ramp toward ±1 and scale the camera's forward
 * and right vectors, and moving triggers footstep sounds. Other scripts switch can_move and
 * can_rotate off to take over the keys or mouse, and Start must have GameSettings.Player loaded
 * before SetMouseSpeed reads it.
 */
using UnityEngine;

public class PlayerMoveAndRotate : MonoBehaviour {
	public Transform targetToLook;
	public bool JustRotate;

	public WalkSounds walkSound;

	public float velosity;

	public float mouse_sensitivity = 3f;
	public float mouse_smooth = 100;
	public float max_degrees_look_up = 70;
	public float max_degrees_look_down = 70;

	public bool can_move = true;
	public bool can_rotate = true;
	public float player_speed = 10;

	Vector3 camera_new_vector3;
	Transform camera_transform;

	Rigidbody object_rigidbody;

	/// <summary>
	/// W and D climb toward 1 and S and A fall toward -1, by 0.05 per frame, so full speed takes
	/// about 20 frames.
	/// </summary>
	float W, S, D, A;

	void Start () {
		camera_transform = Camera.main.transform;
		object_rigidbody = GetComponent<Rigidbody> ();
		can_move = true;
		can_rotate = true;

		if (GameSettings.Player == null) {
			GameSettings.Player = SaveLoad.LoadPLayerData (1);
		}
		
		if (GameSettings.Player == null) {
			GameSettings.Player = SaveLoad.LoadPLayerData (1);
		}

		SetMouseSpeed ();
	}

	public void SetMouseSpeed() {
		mouse_sensitivity = GameSettings.Player.settings.mouseSensitivity / 17f;
	}

	void FixedUpdate () {
	}

	void Update() {
		if (GameSettings.GamePause) {
			return;
		}
		
		CheckPlayerData ();
		MovePlayer ();
		RotatePlayer ();
	}
		
	void CheckPlayerData() {
	}

	void MovePlayer() {
		if (!can_move || JustRotate) {
			return;
		}

		bool forward = Input.GetKey (GameSettings.Player.settings.Forward);
		bool back = Input.GetKey (GameSettings.Player.settings.Back);

		bool right = Input.GetKey (GameSettings.Player.settings.Right);
		bool left = Input.GetKey (GameSettings.Player.settings.Left);

		// A released key's factor eases back by 0.05 per frame, which only shows while another
		// direction key keeps movement on.
		if (!forward) {
			if (W > 0) {
				W -= 0.05f;
			}
		}

		if (!back) {
			if (S < 0) {
				S += 0.05f;
			}
		}

		if (!right) {
			if (D > 0) {
				D -= 0.05f;
			}
		}

		if (!left) {
			if (A < 0) {
				A += 0.05f;
			}
		}
		
		// Halving every frame, vertical part included, brakes the body fast when no key is held,
		// as nothing below then sets velocity.
		object_rigidbody.velocity = object_rigidbody.velocity / 2;

		if (forward || back || left || right) {
			if (forward) {
				if (W < 1) {
					W += 0.05f;
				}
			}
			if (back) {
				if (S > -1) {
					S -= 0.05f;
				}
			}

			if (right) {
				if (D < 1) {
					D += 0.05f;
				}
			}

			if (left) {
				if (A > -1) {
					A -= 0.05f;
				}
			}


			Vector3 forwardVelocity = (camera_transform.forward * (W + S));
			Vector3 sideVelocity = (camera_transform.right * (A + D));

			Vector3 resultVelocity = (forwardVelocity + sideVelocity) * player_speed;
			resultVelocity.y = 0;


			object_rigidbody.velocity = resultVelocity;
			walkSound.itsWalk();
		}
	}

	float GetLower(float z) {
		float z_fall = z;
		float sentives = 1.1f;
		if (z > 0) {
			if (z <= sentives) {
				z = 0;
			}
			z -= sentives;
		} else if (z < 0) {
			if (z >= -sentives) {
				z = 0;
			}
			z += sentives;
		}

		return z_fall;
	}


	void RotatePlayer() {
		if (!can_rotate) {
			return;
		}
		float x = Input.GetAxis ("Mouse Y");
		float y = Input.GetAxis ("Mouse X");

		if (x == 0 && y == 0) {
			return;
		}

		y = y * mouse_sensitivity; 
		x = x * mouse_sensitivity;

		camera_new_vector3 = transform.eulerAngles + new Vector3 (transform.eulerAngles.x, y, transform.eulerAngles.z);
		camera_new_vector3 = camera_transform.eulerAngles + new Vector3(-x, y, 0);

		CorrectOrientation();
		// Lerp clamps its factor at 1, so with mouse_smooth 100 any frame longer than 10 ms
		// applies the new angles fully.
		camera_new_vector3 = Vector3.Lerp(camera_transform.eulerAngles, camera_new_vector3, Time.deltaTime * mouse_smooth);

		camera_transform.eulerAngles = camera_new_vector3;
	}

	void CorrectOrientation(){
		float x = camera_new_vector3.x;
		// Pitch from 0 to 180 looks down and is capped at max_degrees_look_down; 180 to 360 looks
		// up and is kept at or above 360 minus max_degrees_look_up, 290 with the default.
		if(x <= 180 && x >= 0){
			if(x > max_degrees_look_down){
				x = max_degrees_look_down;
			}
		}else if(x > 180 && x <= 360){
			if(x < 360 - max_degrees_look_up){
				x = 360 - max_degrees_look_up;
			}
		}
		camera_new_vector3.x = x;
	}
}
