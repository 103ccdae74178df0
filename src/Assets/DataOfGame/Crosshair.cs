/*
 * Draws a texture centred on screen on every GUI pass; the rectangle is computed once in Start
 * from the screen and texture sizes, so later screen-size changes don't move it.
 */
using UnityEngine;

public class Crosshair : MonoBehaviour {

    public Texture2D crosshairTexture;
    Rect position;

    void Start()
    {
        if (crosshairTexture != null)
        {
            position = new Rect((Screen.width - crosshairTexture.width) / 2, (Screen.height - crosshairTexture.height) / 2, crosshairTexture.width, crosshairTexture.height);
        }
    }

    void OnGUI()
    {
        if (crosshairTexture != null)
        {
            GUI.DrawTexture(position, crosshairTexture);
        }
    }
}
