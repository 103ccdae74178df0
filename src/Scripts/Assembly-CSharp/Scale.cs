/*
 * Weighing scale. On each physics step it sums the masses of the ScalePlate components linked to
 * it and moves the shown value toward that sum. It then writes the value to a text and, if set,
 * moves valueTransform between two poses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Scale : MonoBehaviour {

    float value=0;
    public Text text;
    public Transform Plate;
    public GameObject[] ActivatedElements;
    public float maxValue;
    public Transform valueTransform;
    public Vector3 minPosition;
    public Vector3 maxPosition;
    public Vector3 minRotation;
    public Vector3 maxRotation;
    public ScalePlate scalePlate;
    public List<ScalePlate> scalesPlate;
    public float raznica = 0.995f;

    private void FixedUpdate()
    {
        if (valueTransform != null)
        {
            valueTransform.localRotation = Quaternion.identity;
        }
        // The target is zero whenever the watched plate is inactive.
        float NeedValue = GetValueFromColliders();

        float raznica = 0;
        if (value != NeedValue)
        {
            if(NeedValue==0)
            {
                raznica = SetValueToZero();
            }
            else
            {
                // When rising, each step is a hundredth of the gap, at least 0.5, and never past
                // the target: from 0 toward 200 it steps by 2, and toward 20 by 0.5. A lower
                // non-zero target is reached in one step, because the 0.5 minimum would overshoot
                // and is clamped to the gap.
                raznica = (NeedValue - value) / 100;
                if (raznica < 0.5f)
                    raznica = 0.5f;

                if (NeedValue<value+raznica)
                {
                    raznica = NeedValue - value;
                }
            }
        }
        value += raznica;


       if(text!=null)
            SetValue();
    }

    private float SetValueToZero()
    {
        // Falls by a tenth of the value, at least 1, stopping at zero: 50 drops by 5, 5 drops by
        // 1, and 0.4 drops by 0.4.
        float raznica = (-value) / 10;
        if(raznica>-1)
        {
            raznica = -1;
        }
        if(0>value+raznica)
        {
            raznica = -value;
        }
            
        return raznica;
    }

    private float GetValueFromColliders()
    {
        float totalMass = 0;
        if(scalePlate!=null && scalePlate.isActive)
        {
            foreach (ScalePlate plate in scalesPlate)
            {
                if (plate == null)
                    continue;
                // Sticker-tagged plates and destroyed entries add no weight.
                if (plate.tag == "Sticker")
                    continue;
                totalMass += plate.mass;
            }
        }
        return totalMass;
    }

    private void SetValue()
    { 
        
            text.text = Math.Round(value, 2).ToString();
            if (valueTransform != null && maxValue > 0)
            {
                // Percent is capped at 100; with maxValue 200 and value 50, the pointer sits a
                // quarter of the way from the min pose to the max pose.
                float percent = Math.Min((value / maxValue) * 100, 100);
                Vector3 newPos = minPosition + ((maxPosition - minPosition) / 100) * percent;
                Vector3 newRot = minRotation + ((maxRotation - minRotation) / 100) * percent;
                valueTransform.localPosition = newPos;
                valueTransform.localEulerAngles = newRot;
            }

    }
}
