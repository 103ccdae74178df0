using UnityEngine;

public class GameSettings : MonoBehaviour
{
    public enum LanguageEnum
    {
        rus,
        eng,
        chn,
        der,
        por,
        fr,
        pl,
        kor,
        turk,
        jap,
        swe,
        esp
    }

    // игрок, выбранный в меню (слот 1..4, 0 - ещё не выбран)
    public static SaveLoad.Player Player;
    public static int CurrentPlayer = 0;
    public static bool GamePause = false;
    // длина цикла спавна, по которому PackageGroup раскидывает посылки групп
    public const int CountSpawnedPackage = 10;
}
