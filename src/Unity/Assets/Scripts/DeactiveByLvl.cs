/*
 * Hides an instrument object at Start when the current level does not use it, chosen by the This
 * field. Monitor and printer exclude each other. With the Monitor unlock in
 * LevelSettings.UnlockInstruments, or on levels above 1000, the printer is hidden and the monitor
 * kept. Otherwise the monitor is hidden and the printer kept only if the level uses documents.
 * Every other instrument stays active only if DifficultySettings reports its feature name as used.
 */
using UnityEngine;

public class DeactiveByLvl : MonoBehaviour
{

    public Instrument This;

    public enum Instrument
    {
        Monitor,
        Printer,
        Scaner,
        MachineScaner,
        Dosimeter,
        Phone,
        WeightStickers,
        Weighter
    }

    void Start()
    {
        if(This == Instrument.Monitor || This == Instrument.Printer)
		{
			bool Overall = false;
			if(LevelSettings.UnlockInstruments != null)
			{
				foreach (var ti in LevelSettings.UnlockInstruments)
                {
					if (ti == ToogleEnd.Type.Monitor)
                        Overall = true;
				}
			}
			if (LevelSettings.CurrentLvl > 1000)
                Overall = true;
			
            if (Overall)
            {
                if (This == Instrument.Printer)
					gameObject.SetActive(false);
            }
            else
            {
				if (This == Instrument.Monitor)
					gameObject.SetActive(false);
			}

            // The documents check applies to the printer only when the monitor is not unlocked;
            // with the unlock, the monitor stays even without documents.
            if(!Overall && This == Instrument.Printer)
            {
                if (!DifficultySettings.ItUseInThatLvl("Documents"))
                    gameObject.SetActive(false);
            }
        }

        if (This == Instrument.Scaner)
        {
            if (!DifficultySettings.ItUseInThatLvl("Documents"))
                gameObject.SetActive(false);
        }

        if(This == Instrument.MachineScaner)
        {
            if (!DifficultySettings.ItUseInThatLvl("Products"))
                gameObject.SetActive(false);
        }
    
		if(This == Instrument.Dosimeter)
		{
			if (!DifficultySettings.ItUseInThatLvl("Radioactivity"))
				gameObject.SetActive(false);
		}

		if (This == Instrument.Phone)
		{
			if (!DifficultySettings.ItUseInThatLvl("Phone"))
				gameObject.SetActive(false);
		}

        if (This == Instrument.WeightStickers)
        {
            if (!DifficultySettings.ItUseInThatLvl("WeightStickers"))
                gameObject.SetActive(false);
        }

		if (This == Instrument.Weighter)
		{
			if (!DifficultySettings.ItUseInThatLvl("Weight"))
				gameObject.SetActive(false);
		}
	}
}
