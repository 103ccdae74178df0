/*
 * Lets the player grab, carry, rotate, throw and drop physics objects in front of the camera, and
 * also presses buttons and peels stickers off boxes. Update handles input in a set order: pick up,
 * drop, unstick, buttons, then key hints; FixedUpdate steers the held rigidbody by setting its
 * velocity toward a point ahead of the camera. The held object lives in target, flagged by
 * target_in_hand and mirrored in LevelSettings.GameObjectInHand, and ClearTarget is the common
 * exit that restores gravity and camera rotation.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using System.Collections.Generic;


public class PlayerPickUp : MonoBehaviour {
	public float target_rotating_speed = 20;
	public float target_throw_power = 10;
	public float target_distance_to_player = 3;
	public float distanceScroll;

	GameObject target;
	LookTarget lookTarget;
	ColliderInstrument colliderInstrument;
	Rigidbody target_rigidbody;
	bool target_in_hand;
	RaycastHit _hit;
	
	PlayerMoveAndRotate script_PlayerMoveAndRotate;
	Transform camera_transform;

	float player_last_rotation;

	/// <summary>
	/// Countdown that limits hint rebuilding to once per 0.1 seconds.
	/// </summary>
	float timeToHelpTips;

	public Transform test;
	public float test2;
	public Vector3 test3;

	GameObject Stickers;
	bool thereIsStickers;

	public DepthOfField DOF;

	void Start () {
	
		script_PlayerMoveAndRotate = GetComponent<PlayerMoveAndRotate>();
		camera_transform = Camera.main.transform;

		GameSettings.GamePause = false;
		Stickers = GameObject.Find ("Stickers");
		SetMouseSpeed ();
		SetThrowPower ();
	}

	void SetThrowPower() {
		// Each ThrowPower entry in the unlocked list adds 10, so two entries turn the default 10
		// into 30.
		foreach (ToogleEnd.Type instrument in LevelSettings.UnlockInstruments) {
			if (instrument == ToogleEnd.Type.ThrowPower) {
				target_throw_power += 10;
			}
		}
	}

	float SpeedRotate;
	public void SetMouseSpeed() {
		target_rotating_speed = GameSettings.Player.settings.mouseSensitivity / 4;

		// Rotation sensitivity below 10 is raised to 10, so box turning never drops under that
		// floor.
		if (GameSettings.Player.settings.rotateSensitivity < 10) {
			SpeedRotate = 10;
		}
		else {
			SpeedRotate = GameSettings.Player.settings.rotateSensitivity;
		}
	}

	void Update () {
		if (GameSettings.GamePause) {
			return;
		}
		TryToPickUpObject ();
		TryToDropObject ();
		TryToEraseSticker ();
		TryToButton ();
		DrawHelp ();

		// the page keys are read each frame, as key-downs last one frame
		if (target != null && target.tag == "Book" && Input.GetKey (GameSettings.Player.settings.PickUp)) {
			if (Input.GetKeyDown (GameSettings.Player.settings.PreviousPage)) {
				target.GetComponent<Book>().ChangePage(false);
			}
			if (Input.GetKeyDown (GameSettings.Player.settings.NextPage)) {
				target.GetComponent<Book>().ChangePage(true);
			}
		}
	}

	void FixedUpdate () {
		MoveAndRotateObject ();
	}

	void DrawHelp() {
		if (timeToHelpTips > 0) {
			timeToHelpTips -= Time.deltaTime;
			return;
		}

		// Each rebuild raycasts from the camera, so the hints are refreshed every 0.1 seconds
		// rather than every frame.
		timeToHelpTips = 0.1f;
		getHelpTexts ();
		
	}

	void getHelpTexts() {
		// The list is replaced, not cleared, so hints from the previous pass never linger.
		LevelSettings.CurrentKeyImages = new List<Settings.KeyImage> ();

		if (!target_in_hand) {
			Ray ray = new Ray (camera_transform.position, camera_transform.forward);
			// The reach of every raycast here is target_distance_to_player + 4, 7 units with the
			// defaults, the same distance at which a held object is dropped.
			bool thereIsHit = Physics.Raycast (ray, out _hit, target_distance_to_player + 4);
			if (thereIsHit) {
				if (_hit.transform.tag == "Box" 
				    || _hit.transform.tag == "Sticker"
				    || _hit.transform.tag == "Instrument"
				    || _hit.transform.tag == "Book") {
					LevelSettings.CurrentKeyImages.Add(Settings.KeyImage.GetByTypeButton(Settings.TypeButton.PickUp));
				}

				// Unstick is only offered for a box when the level uses the WeightStickers
				// feature.
				if (_hit.transform.tag == "Box"  && DifficultySettings.ItUseInThatLvl("WeightStickers", false)) {
					LevelSettings.CurrentKeyImages.Add(Settings.KeyImage.GetByTypeButton(Settings.TypeButton.Unstick));
				}
			}

		} else {
			if (target.tag == "Box" 
			    || target.tag == "Sticker"
			    || target.tag == "Instrument"
			    || target.tag == "Book") {
				LevelSettings.CurrentKeyImages.Add(Settings.KeyImage.GetByTypeButton(Settings.TypeButton.Throw));
			}

			if (target.tag == "Box" 
			    || target.tag == "Sticker") {
				LevelSettings.CurrentKeyImages.Add(Settings.KeyImage.GetByTypeButton(Settings.TypeButton.ChangeDistance));

				LevelSettings.CurrentKeyImages.Add(Settings.KeyImage.GetByTypeButton(Settings.TypeButton.TurnLeft));

				LevelSettings.CurrentKeyImages.Add(Settings.KeyImage.GetByTypeButton(Settings.TypeButton.TurnRight));

				LevelSettings.CurrentKeyImages.Add(Settings.KeyImage.GetByTypeButton(Settings.TypeButton.PressToRotate));
			}

			if (target.tag == "Book") {
				LevelSettings.CurrentKeyImages.Add(Settings.KeyImage.GetByTypeButton(Settings.TypeButton.PreviusPage));
				LevelSettings.CurrentKeyImages.Add(Settings.KeyImage.GetByTypeButton(Settings.TypeButton.NextPage));
			}
		}
	}


	void TryToButton() {
		if (!target_in_hand) {
			// This runs every frame the pick-up key is held with empty hands, so a ButtonScript
			// under the crosshair gets Active called repeatedly, not once.
			if (Input.GetKey (GameSettings.Player.settings.PickUp)
			    || Input.GetKey (GameSettings.Player.settings.PressToRotate) && Input.GetKey (GameSettings.Player.settings.PickUp)) {
				Ray ray = new Ray (camera_transform.position, camera_transform.forward);
				bool thereIsHit = Physics.Raycast (ray, out _hit, target_distance_to_player + 4);
				if (thereIsHit) {
					if (_hit.collider.transform.tag == "Button") {
						_hit.collider.transform.gameObject.GetComponent<ButtonScript> ().Active ();
					}
				}
			}
		}
	}

	/// <summary>
	/// Must run after target_in_hand is set, since it checks that flag.
	/// </summary>
	void ActivateInstrument() {
		if (target_in_hand && target.tag == "Instrument") {
			target.GetComponent<Instrument> ().SetInstrumentInActive ();
		}
	}

	void DeactivateInstrument() {
		// Both checks need target_in_hand still true, which is why ClearTarget calls this before
		// resetting the flag.
		if (target_in_hand && target != null && target.tag == "Instrument") {
			target.GetComponent<Instrument> ().SetInstrumentInDeactive ();
		}

		if (target_in_hand && target != null && target.tag == "Book") {
			target.GetComponent<Book>().CloseBook();
		}
	}

	void TryToEraseSticker() {
		if (!target_in_hand && Input.GetKeyDown(GameSettings.Player.settings.Unstick)) {
			Ray ray = new Ray (camera_transform.position, camera_transform.forward);
			// The mask 1 << 8 limits this raycast to layer 8.
			bool thereIsHit = Physics.Raycast (ray, out _hit, target_distance_to_player + 4, (1 << 8));
			if (thereIsHit) {
				Transform _target = _hit.collider.transform;
				if (_target.tag == "Sticker") {
					Sticker _sticker = _target.GetComponent<Sticker>();
					if (_sticker == null || !_sticker.InStick) {
						return;
					}

					// The loose sticker gets its own rigidbody back, with a push of 1 unit per
					// second along its forward axis.
					Rigidbody rb = _target.gameObject.AddComponent<Rigidbody>();
					rb.mass = 1;
					rb.collisionDetectionMode = CollisionDetectionMode.Continuous;
					rb.velocity = _target.transform.forward;

					// The text component is looked up before the reparent below, because
					// afterwards the sticker no longer sits under the box.
					CreateNFillText ts = _sticker.GetComponentInParent<CreateNFillText>();
					_target.transform.SetParent(Stickers.transform);
					_sticker.InStick = false;
					_sticker.ItsWaitingForTarget = false;
					// Chill of 1 makes Sticker wait one second before trying to stick again, and
					// clearing every dot's target stops getTarget reporting the old box.
					_sticker.Chill = 1;
					foreach (DotSticker dots in _sticker.DotsCollider) {
						dots.target = null;
					}
				
					if (ts != null && ts.Data != null) {
						ts.Data.Weight.DeleteSticker (_sticker);
					}
				}
			}
		}
	}

	void MoveAndRotateObject() {
		if (target != null) {
			float distance = Vector3.Distance (transform.position, target.transform.position);
			// Beyond reach, 7 units by default, the object is let go.
			if (distance > target_distance_to_player + 4) {
				ClearTarget();
				return;
			}
			if (target.tag == "Book") {
				BookMoveAndRotate();
			}
			else if(target.tag == "Instrument") {
				InstrumentMoveAndRotate();
			} else {
				BoxMoveAndRotate();
			}
			// Throwing sets the velocity and releases; a sticker flies at a third of the power,
			// e.g. 10 / 3, about 3.3 units per second.
			if (Input.GetKey (GameSettings.Player.settings.Throw)) {
				float power = 1;
				if (target.tag == "Sticker") {
					power = 3;
				}
				target_rigidbody.velocity = camera_transform.forward * target_throw_power / power;
				ClearTarget ();
			}
		}
	}

	void InstrumentMoveAndRotate() {
		KeepObjectForwardPlayerWithoutRotation(0.5f);
	}

	/// <summary>
	/// Pulls the object toward a point 1.3 units ahead of the camera by making its velocity the
	/// offset times 900 times the time step, 18 times the offset at a 0.02 step, and turns it to
	/// the camera's angles plus any LookTarget offset. A non-zero right shifts the point sideways
	/// by that much and 0.5 units down; instruments use 0.5.
	/// </summary>
	void KeepObjectForwardPlayerWithoutRotation(float right = 0) {
		if (target_rigidbody != null) {
			
			target_rigidbody.freezeRotation = true;
			target_rigidbody.freezeRotation = false;

			Vector3 new_velocity = new Vector3 (0, 0, 0);
			if (right == 0) {
				new_velocity = (camera_transform.position - (target.transform.position - camera_transform.forward * 1.3f)) * 900 * Time.deltaTime;
			} else {
				float addPosition = 0;

				addPosition = 0.5f;
				new_velocity = (camera_transform.position + camera_transform.forward * 1.3f + camera_transform.right * right + (-camera_transform.up * addPosition) - target.transform.position) * 900 * Time.deltaTime;
			}
			target_rigidbody.velocity = new_velocity;
			Vector3 cameraRotation = camera_transform.eulerAngles;
			if (lookTarget != null) {
				cameraRotation += lookTarget.plusRotation;
			}

			target_rigidbody.MoveRotation(Quaternion.Euler(cameraRotation));
		}
	}

	void BookMoveAndRotate() {
		KeepObjectForwardPlayerWithoutRotation();
	}


	/// <summary>
	/// Position and spin only change while the pick-up key is held; then the turn keys roll the
	/// object around the camera's forward axis and the scroll wheel shifts its distance.
	/// </summary>
	void BoxMoveAndRotate () {
		if (target_rigidbody == null) {
			ClearTarget();
			return;
		}
		Vector3 addTorqueX = new Vector3 (0, 0, 0);
		Vector3 addTorqueZ = new Vector3 (0, 0, 0);
		Vector3 addTorqueY = new Vector3 (0, 0, 0);
		
		if (Input.GetKey (GameSettings.Player.settings.PickUp)) {
			
			target_rigidbody.freezeRotation = true;
			target_rigidbody.freezeRotation = false;

			float TestY = 0;

			if (Input.GetKey(GameSettings.Player.settings.TurnLeft)) {
				TestY = 0.2f * SpeedRotate * Mathf.Deg2Rad;
			}

			// Checked second, so TurnRight wins when both turn keys are held.
			if (Input.GetKey(GameSettings.Player.settings.TurnRight)) {
				TestY = -0.2f * SpeedRotate * Mathf.Deg2Rad;
			}
			
			addTorqueY = camera_transform.forward * TestY;
			distanceScroll += Input.GetAxis ("Mouse ScrollWheel");

			// Only a lower bound is applied here: -2.3 for stickers, -1 for everything else.
			if (target.tag == "Sticker") {
				if (distanceScroll < -2.3f) {
					distanceScroll = -2.3f;
				}
			} else {
				if (distanceScroll < -1) {
					distanceScroll = -1;
				}
			}
		}

		// Holding PressToRotate takes the mouse from the camera, so mouse X and Y spin the box
		// around the camera's up and right axes.
		if (Input.GetKey(GameSettings.Player.settings.PickUp) 
		    && Input.GetKey (GameSettings.Player.settings.PressToRotate)) {
			if (script_PlayerMoveAndRotate != null) {
				script_PlayerMoveAndRotate.can_rotate = false;
			}
		
			float Y = Input.GetAxis ("Mouse X") * target_rotating_speed;
			float X = Input.GetAxis ("Mouse Y") * target_rotating_speed;

			addTorqueX = camera_transform.right * X * (SpeedRotate / 100) * Mathf.Deg2Rad;
			addTorqueZ = -camera_transform.up * Y * (SpeedRotate / 100) * Mathf.Deg2Rad;

			KeepBoxPositionForwardPlayer ();

		} else if (Input.GetKey(GameSettings.Player.settings.PickUp)) {
			if (script_PlayerMoveAndRotate != null) {
				script_PlayerMoveAndRotate.can_rotate = true;
			}
			KeepBoxPositionForwardPlayer ();
		}

		Vector3 zeroVector  = new Vector3 (0, 0, 0);

		// Angular velocity is only overwritten when some input produced torque; otherwise physics
		// keeps the current spin. For example, TurnLeft with SpeedRotate 10 and rotating speed 20
		// at a 0.02 step gives 0.2 × 10 × 0.0175 × 100 × 20 × 0.02, about 1.4 rad/s.
		if (addTorqueZ != zeroVector || addTorqueX != zeroVector || addTorqueY != zeroVector) {
			target_rigidbody.angularVelocity = (addTorqueX + addTorqueZ + addTorqueY) * 100 * target_rotating_speed * Time.deltaTime;
		}
	}

	void TryToDropObject() {
		// Releasing PickUp, or releasing PressToRotate while PickUp is already up, lets go.
		if (Input.GetKeyUp (GameSettings.Player.settings.PickUp) 
		    || Input.GetKeyUp (GameSettings.Player.settings.PressToRotate) && !Input.GetKey (GameSettings.Player.settings.PickUp)) {
			ClearTarget ();
		}

		if (target_in_hand) {
			// A held object destroyed or deactivated elsewhere is forgotten here without
			// ClearTarget, resetting the hand state and restoring the instrument's player
			// collision.
			if (target == null || !target.gameObject.activeSelf) {
				LevelSettings.GameObjectInHand = null;
				player_last_rotation = 0;
				target_in_hand = false;
				script_PlayerMoveAndRotate.can_rotate = true;
				distanceScroll = 0;
				if (colliderInstrument != null) {
					colliderInstrument.ColliderPlayerOn();
				}
				if (target != null) {
					script_PlayerMoveAndRotate.can_rotate = true;
					if (target_rigidbody != null) {
						target_rigidbody.WakeUp ();
					}
					target.transform.position = new Vector3 (target.transform.position.x, target.transform.position.y, target.transform.position.z);
					if (target_rigidbody != null) {
						target_rigidbody.freezeRotation = false;
						target_rigidbody.useGravity = true;
					}
				}
				target = null;
			}
		}
	}

	void TryToPickUpObject() {
		if (!target_in_hand) {
			if (Input.GetKeyDown (GameSettings.Player.settings.PickUp)
			    || Input.GetKeyDown (GameSettings.Player.settings.PressToRotate) && Input.GetKeyDown (GameSettings.Player.settings.PickUp)) {
				Ray ray = new Ray (camera_transform.position, camera_transform.forward);
				bool thereIsHit = Physics.Raycast (ray, out _hit, target_distance_to_player + 4);
				if (thereIsHit) {
					// Depth of field focuses on whatever the ray hit, pickable or not, except
					// instruments; ClearTarget later sets the aperture back to 0.
					if (DOF != null && _hit.transform.tag != "Instrument") {
						DOF.focalTransform = _hit.transform;
						DOF.aperture = 0.5f;
					}
					if (_hit.transform.tag == "Box" 
					    || _hit.transform.tag == "Sticker"
					    || _hit.transform.tag == "Instrument"
					    || _hit.transform.tag == "Book"
					    || _hit.transform.tag == "Sheet") {
						target = _hit.transform.gameObject;
						LevelSettings.GameObjectInHand = target;
						// The Rigidbody is fetched and used without a check, and gravity stays off
						// while the object is held.
						target_rigidbody = target.GetComponent<Rigidbody> ();
						target_rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
						target_rigidbody.useGravity = false;
						lookTarget = target.GetComponent<LookTarget>();
						colliderInstrument = target.GetComponent<ColliderInstrument>();
						if (colliderInstrument != null) {
							colliderInstrument.ColliderPlayerOff();
						}
						target_in_hand = true;
						player_last_rotation = transform.eulerAngles.y;
						if (player_last_rotation > 180) {
							player_last_rotation = -(player_last_rotation - (player_last_rotation - 180)*2);
						}
						// Order matters: ActivateInstrument needs target_in_hand, and the sticker
						// branch below overrides the distance SetDistanceScroll sets here.
						ActivateInstrument();
						SetDistanceScroll();
						SetTrainingByPickUp();
					}
					if (_hit.transform.tag == "Book") {
						_hit.transform.gameObject.GetComponent<Book>().OpenBook();
					}
					if (_hit.transform.tag == "Sticker") {
						// Stickers start at the closest allowed distance and with no drag, so they
						// come right up to the camera.
						distanceScroll = -2.3f;
						_hit.transform.gameObject.GetComponent<Rigidbody>().drag = 0;
					}
					if (_hit.transform.tag == "Box") {
						LevelSettings.GameStart = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Keeps the object near its pickup distance but never farther than target_distance_to_player -
	/// 1: an object 5 units away with the default 3 gives 2, capped to -1, while one 1.5 away gives
	/// -1.5.
	/// </summary>
	void SetDistanceScroll() {
		distanceScroll = 0;

		float distance = Vector3.Distance (target.transform.position, transform.position);
		distanceScroll = distance - target_distance_to_player;

		if (distanceScroll > -1) {
			distanceScroll = -1;
		}
	}

	void SetTrainingByPickUp() {
		if (LevelSettings.CurrentHelpWindow != null) {
			if (LevelSettings.CurrentHelpWindow.NeedPickUpSomethingBox) {
				CreateNFillText ts = target.GetComponent<CreateNFillText>();
				
				if (ts == null) {
					ts = target.GetComponentInChildren<CreateNFillText>();
				}

				if (ts == null) {
					ts = target.GetComponentInParent<CreateNFillText>();
				}

				if (ts != null) {
					LevelSettings.CurrentHelpWindow.SetActiveNext();
				}
			}
			// Both checks can fire on one pickup, advancing the help window twice.
			if (LevelSettings.CurrentHelpWindow.NeedPickUpTag != string.Empty) {
				if (target.tag == LevelSettings.CurrentHelpWindow.NeedPickUpTag) {
					LevelSettings.CurrentHelpWindow.SetActiveNext();
				}
			}
		}
	}

	/// <summary>
	/// Resets depth of field even with nothing held; the CreateNFillText search then covers the
	/// object, its children and its parents.
	/// </summary>
	void ClearTarget() {
		if (DOF != null) {
			DOF.aperture = 0;
		}

		if (target == null)
		{
			return;	
		}
		CreateNFillText ts = target.GetComponent<CreateNFillText> ();
		if (ts == null) {
			ts = target.GetComponentInChildren<CreateNFillText> ();
		}

		if (ts == null) {
			ts = target.GetComponentInParent<CreateNFillText> ();
		}
		if (ts != null) {
			// Records the player's position, not the object's, at the moment of release.
			ts.lastPositionWhenDrop = transform.position;
		}

		if(target_rigidbody != null) {
			target_rigidbody.interpolation = RigidbodyInterpolation.None;
			target_rigidbody.useGravity = true;
		}
	
		if (target.tag == "Instrument") {
			// Instruments get a small forward push as they are let go.
			target_rigidbody.AddForce(camera_transform.forward * 3);
		}
		
		LevelSettings.GameObjectInHand = null;
		// Called before target_in_hand is cleared, since DeactivateInstrument checks it.
		DeactivateInstrument();
		player_last_rotation = 0;
		target_in_hand = false;
		thereIsStickers = false;
		script_PlayerMoveAndRotate.can_rotate = true;
		distanceScroll = 0;
		
		if (colliderInstrument != null) {
			colliderInstrument.ColliderPlayerOn();
		}
		
		if (target != null) {
			script_PlayerMoveAndRotate.can_rotate = true;
			if (target_rigidbody != null) {
				target_rigidbody.WakeUp ();
			}
			target.transform.position = new Vector3 (target.transform.position.x, target.transform.position.y, target.transform.position.z);
			if (target_rigidbody != null) {
				target_rigidbody.freezeRotation = false;
				target_rigidbody.useGravity = true;
			}
		}
		target = null;
	}


	void KeepBoxPositionForwardPlayer () {

        if (target_rigidbody != null)
        {
		    float heightZFromPlayer = 0;

		    if (target.tag == "Sheet") {
			    heightZFromPlayer = 0.5f;
		    }

		    // Goal point is camera + forward × (camera-to-player distance +
		    // target_distance_to_player − sheet offset + distanceScroll) − centerOfMass, and the
		    // velocity is that goal minus the object's position, times 900 × time step. With
		    // defaults and distanceScroll -1 the point lies 2 units past the camera-to-player
		    // distance; a Sheet sits 0.5 closer.
		    Vector3 new_velocity = (camera_transform.position - (target.transform.position - (camera_transform.forward * Vector3.Distance (camera_transform.position, transform.position) + camera_transform.forward * target_distance_to_player - camera_transform.forward * heightZFromPlayer + camera_transform.forward * distanceScroll) + target_rigidbody.centerOfMass)) * 900 * Time.deltaTime;
		    target_rigidbody.velocity = new_velocity;
		
		    RotateTargetWithPlayer ();
        }
	}

	void RotateTargetWithPlayer() {

	}
}
