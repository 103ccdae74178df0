/*
 * Fills two shared LevelSettings lists when the scene starts: the package prefabs that may be
 * spawned, and each carryable instrument's starting position and rotation.
 * LevelSettings.PrepareLevel replaces these lists with empty ones before LoadManager loads the
 * scene, so Start refills them afterwards. The nested classes are serializable records for
 * inspector data. The remaining members hold sprites, stickers and upgrades, plus helpers for the
 * speaker's sprite and the cursor.
 */
using System;
using UnityEngine;

public class GameHelper : MonoBehaviour
{
    [Serializable]
    public class AvailablePackages
    {
        public PackageInformation.TypeOfPackage type;
        public GameObject package;
    }

    [Serializable]
    public class InstrumentTransforms
    {
        public GameObject instrument;
        public Vector3 position;
        public Quaternion rotation;
    }

    [Serializable]
    public class TypeDeliveryImage
    {
        public PropertyPackage.TypeDeliveryEnum typeDelivery;
        public Sprite texture;
    }

    [Serializable]
    public class WeightStickers
    {
        public float Weight;
        public Sticker Sticker;
    }

    public TypeDeliveryImage[] typeDeliveryImages;
    public WeightStickers[] weightStickers;
    // улучшения, предлагаемые в конце дня
    public ToogleEnd[] AvailableUpdates;

    public GameObject Box;
    public GameObject Mail;
    public GameObject RoundBox;
    // инструменты, которые игрок может унести
    public GameObject[] instruments;

    public Sprite me;
    public Sprite client;

    private void Start()
    {
        LevelSettings.AvailablePackages.Clear();
        AddPackage(PackageInformation.TypeOfPackage.Box, Box);
        AddPackage(PackageInformation.TypeOfPackage.Mail, Mail);
        // RoundBox joins Box and Mail only when DifficultySettings reports the OnlyTypePackage
        // rule for this level.
        if (DifficultySettings.ItUseInThatLvl("OnlyTypePackage"))
        {
            AddPackage(PackageInformation.TypeOfPackage.RoundBox, RoundBox);
        }

        LevelSettings.instrumentTransforms.Clear();
        // Poses are captured at Start, before the player can move an instrument. A null entry in
        // instruments would throw here.
        foreach (GameObject instrument in instruments)
        {
            InstrumentTransforms data = new InstrumentTransforms();
            data.instrument = instrument;
            data.position = instrument.transform.position;
            data.rotation = instrument.transform.rotation;
            LevelSettings.instrumentTransforms.Add(data);
        }
    }

    private void AddPackage(PackageInformation.TypeOfPackage type, GameObject package)
    {
        AvailablePackages data = new AvailablePackages();
        data.type = type;
        data.package = package;
        LevelSettings.AvailablePackages.Add(data);
    }

    internal Sprite GetSpriteWhoSpeacking(string who)
    {
        // Any other value, null included, gives the client sprite.
        if (who == "me")
        {
            return me;
        }
        return client;
    }

    internal static void SetCursor(bool visible)
    {
        Cursor.visible = visible;
        // A shown cursor is left free and a hidden one is locked.
        Cursor.lockState = visible ? CursorLockMode.None : CursorLockMode.Locked;
    }
}
