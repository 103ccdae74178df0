/*
 * Drives a handheld scanner or a dosimeter, chosen by type, once SetInstrumentInActive switches it
 * on. The scanner casts up to 17 rays and, at most once a second, sends a newly found barcode's
 * CreateNFillText to the monitor or printer, and also to the phone when the AutoPhone unlock is
 * present. The dosimeter casts 9 rays at barcodes or boxes every step and moves value toward the
 * target's radioactivity, which is shown as text and as a needle between a min and a max pose.
 * Switching the dosimeter off lets value decay to zero, and beeps come faster as value grows.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class Instrument : MonoBehaviour
{

    public TypeOfInstrument type;
    public GameObject[] ActivatedElements;
    public GameObject[] DeactivatedElements;

	/// <summary>
	/// Scanner cooldown in seconds; it is reset to 1 only after a hit, so while nothing is in view
	/// the rays are cast every physics step.
	/// </summary>
	private float seconds = 0;
	private Monitor monitor = null;
	private Printer printer = null;
	/// <summary>
	/// Current reading shared by the dosimeter logic, the zero decay, SetValue and the beep rate.
	/// </summary>
	private float value = 0;
	private bool NeedToZero = false;
	public Text text;
	public float maxValue;
	//Куда будем регулировать (круглый инструмент)
	public Transform valueTransform;
    public Vector3 minPosition;
    public Vector3 maxPosition;
    public Vector3 minRotation;
    public Vector3 maxRotation;
    public Transform positionToScan;
	[Header("Sounds")]
	public AudioSource Audio;
	public AudioSource AudioWhenGetTarget;
    public float minValueToSounds;
    public float secondsToSounds;
    private float currentSecondsToSounds;
    /// <summary>
    /// Last box sent on; that same box is not sent again until 3 s after it was sent.
    /// </summary>
    private CreateNFillText lastTarget;
    private float timeToClearLastTarget;
	private bool IsScanerOnline;
	public Phone currentPhone;

	public enum TypeOfInstrument
    {
        Scaner,
        Dosimeter
    }

    // Use this for initialization
    void Start()
    {
        if (type == TypeOfInstrument.Scaner)
        {
            GameObject m = GameObject.Find("Monitor");
            if (m != null)
                monitor = m.GetComponent<Monitor>();

            GameObject p = GameObject.Find("Printer");
            if (p != null)
                printer = p.GetComponent<Printer>();

			// The phone is searched for only when the AutoPhone unlock is present: first on the
			// object named Phone, then on its parents, then on its children.
			foreach (var u in LevelSettings.UnlockInstruments)
			{
				if (u == ToogleEnd.Type.AutoPhone)
				{
					GameObject phone = GameObject.Find("Phone");
					if (phone == null)
					{
						Debug.LogError("Не нашел телефон на уровне! Скрипт 'Instrument'");
						return;
					}

					currentPhone = phone.GetComponent<Phone>();
					if (currentPhone == null)
					{
						currentPhone = phone.GetComponentInParent<Phone>();
						if (currentPhone == null)
						{
							currentPhone = phone.GetComponentInChildren<Phone>();
							if (currentPhone == null)
							{
								Debug.LogError("Не нашел компоненту телефона! Скрипт 'Instrument'");
								return;
							}
						}
					}
				}
			}
		}
    }

    //Каждый кадр будем опрашивать Раз в 1 секунду существует ли штрих код или коробка в зоне видимости
    void FixedUpdate()
    {
		// Runs after the dosimeter is switched off, lowering value each step through
		// SetValueToZero until it reaches 0.
		if (NeedToZero)
		{
			value += SetValueToZero();

			if (value <= 0)
			{
				NeedToZero = false;
				value = 0;
			}

			SetValue();
		}

		if (IsScanerOnline)
        {
		    if(type == TypeOfInstrument.Scaner)
                ScanerOnline();

			if (type == TypeOfInstrument.Dosimeter)
                DosimeterOnline();
        }

        Sounds();

        // Clears lastTarget once its 3 s have run out, so the same box can be sent again.
        if(lastTarget != null && timeToClearLastTarget > 0)
        {
            timeToClearLastTarget -= Time.deltaTime;
        }
        else
        {
            lastTarget = null;
        }
    }

    private void Sounds()
    {
        if (Audio == null)
            return;

		if (currentSecondsToSounds > 0)
		{
			// Countdown speed scales with value, so a beep comes roughly every secondsToSounds /
			// value seconds; e.g. secondsToSounds 1 and value 4 give about 4 beeps a second, and
			// at value 0 the countdown stops.
			currentSecondsToSounds -= Time.deltaTime * value;
		}
		else
		{
			currentSecondsToSounds = secondsToSounds;
			if(value > minValueToSounds)
				Audio.Play();
		}
	}

	private void SetValue()
	{
		//Показания
		text.text = Math.Round(value, 2).ToString();

		//если есть что крутить
		if (valueTransform != null && maxValue > 0)
		{
			//Стрелка на весах не двигается если вышло за предел
			float calcValue = Math.Min((value / maxValue) * 100.0f, 100.0f);

			// The percentage of maxValue, capped at 100, places the needle linearly between the
			// min and max pose; e.g. maxValue 200 and value 50 give 25, a quarter of the way.
			Vector3 newPosition = minPosition + ((maxPosition - minPosition) / 100) * calcValue;
			Vector3 newRotation = minRotation + ((maxRotation - minRotation) / 100) * calcValue;

			valueTransform.localPosition = newPosition;
			valueTransform.localEulerAngles = newRotation;
		}
	}

	internal void SetInstrumentInActive()
    {
        foreach (GameObject g in ActivatedElements)
            g.SetActive(true);

        foreach (GameObject g in DeactivatedElements)
            g.SetActive(false);

		if(type == TypeOfInstrument.Scaner)
		{
			IsScanerOnline = true;
			NeedToZero = false;
		}
		
		if (type == TypeOfInstrument.Dosimeter)
        {
            IsScanerOnline = true;
            NeedToZero = false;
        }
    }

    internal void SetInstrumentInDeactive()
    {
        seconds = 0;

        foreach (GameObject g in ActivatedElements)
            g.SetActive(false);

        foreach (GameObject g in DeactivatedElements)
            g.SetActive(true);

		if(type == TypeOfInstrument.Scaner)
		{
			IsScanerOnline = false;
		}

		if(type == TypeOfInstrument.Dosimeter)
        {
            IsScanerOnline = false;
            // Only the dosimeter decays to zero when switched off; the scanner's value is left as
            // it is.
            NeedToZero = true;
        }
    }

    private void DosimeterOnline()
    {
        float rad = 0;

        //Получаем информацию с цели
        CreateNFillText cnft = getTargetByDosimeter();

        if (cnft != null)
        {
            rad = 0;

			if (cnft.Data != null)
			{
				rad = cnft.Data.Radioactivity.Radioactivity;
				if (rad > maxValue)
					rad = maxValue;
			}
		}

		//Просчитываем нужность упадета или прироста
		float newValue = 0;
		if (value != rad)
		{
			// No target, no data and zero radioactivity all give rad 0, which leads to a gradual
			// decay rather than a jump.
			if(rad == 0)
			{
				newValue = SetValueToZero();
			}
			else
			{
				// Rising toward rad moves by (rad - value) / 100 per step, at least 1 and never
				// past rad: from 0 toward 50 takes 50 steps of 1, and toward 300 starts with steps
				// of 3. A lower non-zero rad is reached in one step, because the minimum step of 1
				// overshoots and is replaced by rad - value.
				newValue = (rad - value) / 100;
				if (newValue < 1)
				{
					newValue = 1;
				}

				if (rad < value + newValue)
				{
					newValue = rad - value;
				}
			}
		}

		value += newValue;

		SetValue();
	}

	private float SetValueToZero()
	{
		float newValue = 0;
		// Value falls by value / 100 per step, at least 0.5 and never below 0: value 100 drops by
		// 1, value 20 drops by 0.5, and value 0.3 goes straight to 0.
		newValue = (-value / 100);

		if (newValue > -0.5f)
		{
			newValue = -0.5f;
		}

		if (0 > value + newValue)
		{
			newValue = -value;
		}

		return newValue;
	}

	//Если включен сканер
	private void ScanerOnline()
    {
        if (seconds > 0)
            seconds -= Time.deltaTime;
        else
        {
            CreateNFillText cnft = getTargetByScaner();

            if (cnft == null)
                return;

            seconds = 1;

            // The same box as last time is skipped without a sound, although the 1 s cooldown has
            // already restarted.
            if(cnft == lastTarget)
            {
                return;
            }

            lastTarget = cnft;
            timeToClearLastTarget = 3;

			if (AudioWhenGetTarget != null)
                AudioWhenGetTarget.Play();

			// Monitor and printer are looked up again only when neither was found, the monitor
			// first and the printer only if the monitor is still missing; GameObject.Find returns
			// active objects only.
			if (printer == null && monitor == null)
			{
				GameObject m = GameObject.Find("Monitor");
				if (m != null)
					monitor = m.GetComponent<Monitor>();
			}
			//Монитор обработает информацию
			if (monitor != null)
                monitor.SetVars(cnft);

			if (monitor == null && printer == null)
			{
				GameObject p = GameObject.Find("Printer");
				if (p != null)
					printer = p.GetComponent<Printer>();
			}
			//Принтер обработает информацию
			if (printer != null)
                printer.SetVars(cnft);

			if (currentPhone != null)
				currentPhone.AutoPhone(cnft);
		}
    }

    //Получить цель по дозиметру
    private CreateNFillText getTargetByDosimeter()
    {
        CreateNFillText DataOut = null;

        Transform source = transform;
        if (positionToScan != null)
        {
            source = positionToScan;
        }

        // Nine directions: straight ahead plus eight offsets of 0.2 along up and right. The first
        // ray that hits a tagged target wins, so the centre ray has priority.
        Vector3[] dirsToCast = new Vector3[9] {

        //Луч вперед
        source.forward,

        //Лучи вперед + сдвиги
        source.forward + source.up * 0.2f + source.right * 0.2f,
        source.forward - source.up * 0.2f - source.right * 0.2f,
        source.forward - source.up * 0.2f + source.right * 0.2f,
        source.forward + source.up * 0.2f - source.right * 0.2f,
        source.forward + source.up * 0.2f,
        source.forward - source.up * 0.2f,
        source.forward + source.right * 0.2f,
        source.forward - source.right * 0.2f,

        };

        foreach (Vector3 str in dirsToCast)
        {
            Debug.DrawLine(source.position + str, source.position + str * 10);

            DataOut = getRayCastDosimeter(str);
            if (DataOut != null)
            {
                break;
            }
        }

        return DataOut;
    }

    private CreateNFillText getRayCastDosimeter(Vector3 str)
    {
        CreateNFillText cnft = null;

        //Раз в секунду идет луч вперед
        RaycastHit hit;
        Ray RayToCast = new Ray((positionToScan != null ? positionToScan : transform).position, str);
        // Ray normalises the direction, so every ray reaches 8 units. Only the first collider hit
        // counts, so anything in front hides a target behind it.
        if (Physics.Raycast(RayToCast, out hit, 8))
        {
            Transform t = hit.collider.transform;
            if (t.tag == "Barcode" || t.tag == "Box")
            {
                cnft = t.GetComponentInParent<CreateNFillText>();
                if (cnft == null)
                    cnft = t.GetComponent<CreateNFillText>();
            }
        }

        return cnft;
    }

    //Получаем цель для сканера
    private CreateNFillText getTargetByScaner()
    {
        CreateNFillText DataOut = null;

        Transform source = transform;
        if (positionToScan != null)
        {
            source = positionToScan;
        }

        // Same pattern as the dosimeter plus a second, tighter ring of 0.1 offsets, for 17 rays in
        // all.
        Vector3[] dirsToCast = new Vector3[17] {

        //Луч вперед
        source.forward,

        //Лучи вперед + сдвиги
        source.forward + source.up * 0.2f + source.right * 0.2f,
        source.forward - source.up * 0.2f - source.right * 0.2f,
        source.forward - source.up * 0.2f + source.right * 0.2f,
        source.forward + source.up * 0.2f - source.right * 0.2f,
        source.forward + source.up * 0.2f,
        source.forward - source.up * 0.2f,
        source.forward + source.right * 0.2f,
        source.forward - source.right * 0.2f,

        source.forward + source.up * 0.1f + source.right * 0.1f,
        source.forward - source.up * 0.1f - source.right * 0.1f,
        source.forward - source.up * 0.1f + source.right * 0.1f,
        source.forward + source.up * 0.1f - source.right * 0.1f,
        source.forward + source.up * 0.1f,
        source.forward - source.up * 0.1f,
        source.forward + source.right * 0.1f,
        source.forward - source.right * 0.1f,

        };

        foreach (Vector3 str in dirsToCast)
        {
            Debug.DrawLine(source.position + str, source.position + str * 10);

            DataOut = getRayCastScaner(str);
            if (DataOut != null)
            {
                break;
            }
        }

        return DataOut;
    }

    private CreateNFillText getRayCastScaner(Vector3 str)
    {
        CreateNFillText cnft = null;
        
        //Раз в секунду идет луч вперед
        RaycastHit hit;
        Ray RayToCast = new Ray((positionToScan != null ? positionToScan : transform).position, str);
        if (Physics.Raycast(RayToCast, out hit, 8))
        {
            Transform t = hit.collider.transform;
            // Unlike the dosimeter, only the Barcode tag is accepted, not Box.
            if (t.tag == "Barcode")
            {
                cnft = t.GetComponentInParent<CreateNFillText>();
                if (cnft == null)
                    cnft = t.GetComponent<CreateNFillText>();
            }
        }

        return cnft;
    }
}
