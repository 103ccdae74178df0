/*
 * Switch with three modes, chosen by type, that turns a ConveyorController and a Scaner found
 * among its children on or off, and for toggles also a Phone. Active() handles a press.
 * FixedUpdate then runs the cooldown, the toggle's auto-off timer and the press-mode pulse, and
 * moves the button or MeshToChangePosition between its two positions. DoorIsLock forces hold
 * deactivators and pressed toggles off. Both Active and DoorIsLock end by returning every button
 * in UnHoldThis to its unpressed position.
 */
using UnityEngine;
using System;

public class ButtonScript : MonoBehaviour
{
	public Type type;

	public bool Deactivator = false;

	public string parameter;

	/// <summary>
	/// Seconds a toggle stays on before FixedUpdate switches it off by itself; 0 or less leaves it
	/// on until it is pressed again.
	/// </summary>
	public float TimeDoToogleOff;

	private float TimeDoToogleOffLeft;

	private bool NeedToToogleOff;

	private ConveyorController CC;
	private Scaner SCM;
	public Phone PS;

	/// <summary>
	/// Press-mode pulse flags: Active sets ActiveB, the next FixedUpdate turns the conveyor on and
	/// hands over to DeactiveB, and the step after that turns it off, so the conveyor is on for a
	/// single physics step.
	/// </summary>
	private bool ActiveB = false;
	private bool DeactiveB = false;

	//Позиция при нажатии
	public Vector3 positionPressed;
	//Начальная позиция (без нажатия)
	private Vector3 positionUnPressed;
	//Таймер задержки (чтобы одновременно не нажимало 2 переключателя)
	private float timeToChill;
	//Нажат ли переключатель
	private bool pressed;

	/// <summary>
	/// Buttons sent back to their unpressed position whenever this one is pressed or DoorIsLock
	/// runs; null entries are skipped.
	/// </summary>
	public ButtonScript[] UnHoldThis;

	public AudioSource SoundPress;
	public AudioSource UnSoundPress;

	[Header("Если нажимать нужно другой объект то заполнить здесь:")]
	public GameObject MeshToChangePosition;
	public Vector3 PositionPlusThis;

    private void Start()
	{
		// The rest position is the one the button has at Start, so positionPressed must be given
		// in the same local space.
		positionUnPressed = transform.localPosition;
		CC = GetComponentInChildren<ConveyorController>();
		SCM = GetComponentInChildren<Scaner>();
	}

	private void FixedUpdate()
	{
		if(timeToChill > 0)
			timeToChill -= Time.deltaTime;

		if(type == Type.Toogle)
		{
			// Once the armed countdown runs out, the pending auto-off turns the conveyor and
			// scanner off; the phone is not touched.
			if(TimeDoToogleOffLeft > 0)
			{
				TimeDoToogleOffLeft -= Time.deltaTime;
			}
			else
			if(NeedToToogleOff)
			{
				if(CC != null)
					CC.SetInDeactive();

				if (SCM != null)
                    SCM.SetInDeactive();

				pressed = false;
				NeedToToogleOff = false;

				if(UnSoundPress != null)
					UnSoundPress.Play();
			}

			if(pressed)
			{
				PressButton();
			}
			else
			{
				UnpressButton();
			}
		}

		if(type == Type.Press)
		{
			if(ActiveB)
			{
				if(CC != null)
				{
					DeactiveB = true;
					ActiveB = false;
					CC.SetInActive();

					PressButton();
				}
			}
			else
			if(DeactiveB)
			{
				if(CC != null)
				{
					DeactiveB = false;
					CC.SetInDeactive();

					UnpressButton();
				}
			}
		}
	}

	internal void DoorIsLock()
	{
		if (type == Type.Hold)
		{
			if (Deactivator == true)
			{
				if (CC != null)
				{
					CC.SetInDeactive();

					PressButton();
				}
			}
		}
		else if (type == Type.Toogle)
		{
			// This cooldown means a press that arrives within 0.3 s of the door forcing the toggle
			// off is ignored by Active.
			timeToChill = 0.3f;
			if (pressed == true)
			{
				if (CC != null)
					CC.SetInDeactive();

				if (SCM != null)
                    SCM.SetInDeactive();

				pressed = false;
				NeedToToogleOff = false;
			}
		}

		foreach (ButtonScript bs in UnHoldThis)
		{
			if(bs != null)
				bs.UnpressButton();
		}
	}

	//Кнопка перемещается в исходную позицию
	public void UnpressButton()
	{
		if (MeshToChangePosition != null)
		{
			if (Vector3.zero != MeshToChangePosition.transform.localPosition)
			{
				// Lerp with t = 1 returns its second argument, so the button snaps straight to
				// rest instead of animating.
				MeshToChangePosition.transform.localPosition = Vector3.Lerp(PositionPlusThis, Vector3.zero, 1.0f);
			}
		}
		else if (transform.localPosition != positionUnPressed)
		{
			transform.localPosition = Vector3.Lerp(positionPressed, positionUnPressed, 1.0f);
		}
	}

	//Кнопка перемещается в нажатую позицию
	public void PressButton()
	{
		if(MeshToChangePosition != null)
		{
			if (MeshToChangePosition.transform.localPosition != PositionPlusThis)
			{
				MeshToChangePosition.transform.localPosition = Vector3.Lerp(Vector3.zero, PositionPlusThis, 1.0f);
			}
		}
		else if (transform.localPosition != positionPressed)
		{
			transform.localPosition = Vector3.Lerp(positionUnPressed, positionPressed, 1.0f);
		}
	}

	//Нажатие кнопки
	public void Active()
	{
		if(type == Type.Press)
		{
			// Sound and the training step happen only on the first press; repeated calls before
			// the pulse starts just keep ActiveB set.
			if(!ActiveB)
            {
				if (SoundPress != null)
                    SoundPress.Play();

                SetTrainingByButton();
			}
			ActiveB = true;
		}
		else
		if(type == Type.Hold)
		{
			if(Deactivator == true)
			{
				if(CC != null)
				{
					CC.SetInDeactive();

					PressButton();
				}
			}
			else
			{
				if(CC != null)
					CC.SetInActive();

				PressButton();
			}
		}
		else
		if (type == Type.Toogle)
		{
			// The toggle flips at most once per 0.3 s; calls inside that window do nothing, not
			// even play a sound.
			if (timeToChill <= 0)
			{
				if (SoundPress != null)
                    SoundPress.Play();

                SetTrainingByButton();

				timeToChill = 0.3f;
				if (pressed)
				{
					if (CC != null)
                        CC.SetInDeactive();

					if (SCM != null)
                        SCM.SetInDeactive();
                    
					pressed = false;
					NeedToToogleOff = false;
				}
				else
				{
					// Auto-off is armed only when switching on; any manual or door-driven
					// switch-off clears the pending flag, so the timer cannot fire later.
					if (TimeDoToogleOff > 0)
					{
						TimeDoToogleOffLeft = TimeDoToogleOff;
						NeedToToogleOff = true;
					}
						
					if (CC != null)
                        CC.SetInActive();

					if (SCM != null)
						SCM.SetInActive();

					if (PS != null)
                        PS.SetInActive(parameter);

					pressed = true;
				}
			}
		}

		foreach (ButtonScript bs in UnHoldThis)
		{
			if(bs != null)
			{
				bs.UnpressButton();
			}
		}
	}

	private void SetTrainingByButton()
	{
        // Advances the current help window only when it is waiting for this exact button.
        if (LevelSettings.CurrentHelpWindow != null && LevelSettings.CurrentHelpWindow.NeedPressButton == this)
            LevelSettings.CurrentHelpWindow.SetActiveNext();
    }

	//Тип переключателя
	public enum Type
	{
		Press,
		Hold,
		Toogle
	}

}
