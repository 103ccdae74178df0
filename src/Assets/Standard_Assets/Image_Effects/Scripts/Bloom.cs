/*
 * Enumerations for the bloom blend choice (Screen or Add) and the HDR mode (Auto, On, Off).
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects

{
    public enum BloomScreenBlendMode
    {
        Screen = 0,
        Add = 1,
    }

    public enum HDRBloomMode
    {
        Auto = 0,
        On = 1,
        Off = 2,
    }
}
