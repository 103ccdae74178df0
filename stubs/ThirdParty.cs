// Stand-ins for outside code the scripts use: Steamworks (Steam's sign-in and achievements service; here achievements
// are only recorded in memory), the DepthOfField image effect (values kept, nothing drawn) and the cakeslice Outline asset.
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public struct AppId_t
    {
        public uint m_AppId;
        public AppId_t(uint value) { m_AppId = value; }
        public override string ToString() => m_AppId.ToString();
    }

    public struct CGameID
    {
        public ulong m_GameID;
        public CGameID(AppId_t nAppID) { m_GameID = nAppID.m_AppId; }
        public override string ToString() => m_GameID.ToString();
    }

    public static class SteamUtils
    {
        public static AppId_t GetAppID() => new AppId_t(480);
    }

    public static class SteamUserStats
    {
        internal static readonly HashSet<string> unlocked = new HashSet<string>();
        public static bool SetAchievement(string pchName) { unlocked.Add(pchName); return true; }
        public static bool GetAchievement(string pchName, out bool pbAchieved) { pbAchieved = unlocked.Contains(pchName); return true; }
        public static bool StoreStats() => true;
    }
}

namespace UnityStandardAssets.ImageEffects
{
    public class DepthOfField : MonoBehaviour
    {
        public float aperture = 0.5f;
        public Transform focalTransform;
    }
}

namespace cakeslice
{
    public class Outline : MonoBehaviour
    {
        public int color;
    }
}
