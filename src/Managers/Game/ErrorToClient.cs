using UnityEngine;

public class ErrorToClient : MonoBehaviour
{
    /// <summary>
    /// показывает ошибку игроку и пишет её в лог
    /// </summary>
    internal static void Write(string text)
    {
        GameObject canvas = GameObject.Find("CanvasObjects");
        UIScripts ui = canvas != null ? canvas.GetComponent<UIScripts>() : null;
        if (ui != null && ui.ErrorLogText != null)
        {
            ui.ErrorLogText.text += text + "\n";
            if (ui.ErrorLog != null)
            {
                ui.ErrorLog.gameObject.SetActive(true);
            }
        }
        Debug.LogError(text);
    }

    /// <summary>
    /// только пишет в лог (например, нет перевода)
    /// </summary>
    internal static void WriteJustText(string text)
    {
        Debug.LogError(text);
    }
}
