// The stand-in's host side (NOT Unity API): it plays Unity's part for the example program and the tests —
// runs frames, sets input, makes prefabs, resets the world, points Application.dataPath somewhere.
//
// A frame (Host.Frame): the key changes set since the last frame take effect; pending Starts; FixedUpdate (skipped
// while Time.timeScale == 0); Update; LateUpdate; coroutines; due Destroys; then a pending SceneManager.LoadScene
// (scene objects destroyed, SceneManager.sceneLoaded raised, where the host builds the new scene). OnGUI is not called.
// Physics events are delivered by the host itself, e.g. go.SendMessage("OnTriggerEnter", otherCollider,
// SendMessageOptions.DontRequireReceiver) or go.SendMessage("OnCollisionEnter", new Collision(otherCollider), ...).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Host
    {
        // Application.dataPath (the save folder). null = "<current directory>/Game_Data". Created when read. Reset() keeps it.
        public static string DataPath { get => Application.dataPath; set => Application.dataPathField = value; }
        // Set by Application.Quit().
        public static bool QuitRequested { get; set; }
        // Build index of the current scene (changed at the end of the frame in which LoadScene was called).
        public static int LoadedScene => Engine.activeScene;
        // Destroys every object (scene and prefabs, without calling their scripts), clears pending Starts, Destroys,
        // coroutines and scene load; resets Time, Input, Cursor, Screen, QualitySettings, AudioListener, achievements,
        // QuitRequested and the scene index (0). sceneLoaded subscribers, Random and DataPath are left as they are.
        public static void Reset()
        {
            foreach (var g in Engine.objects) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
            foreach (var o in Resources.cache.Values) o.destroyed = true;
            Engine.objects.Clear(); Engine.behaviours.Clear(); Engine.startQueue.Clear(); Engine.destroyQueue.Clear();
            Engine.coroutines.Clear(); Resources.cache.Clear();
            Engine.pendingScene = null; Engine.activeScene = 0; Engine.frame = 0;
            Time.Reset(); Input.Reset(); Screen.Reset(); QualitySettings.Reset();
            Cursor.visible = true; Cursor.lockState = CursorLockMode.None;
            AudioListener.volume = 1; AudioListener.pause = false;
            Physics.queriesHitTriggers = true;
            ClearAchievements();
            QuitRequested = false;
        }

        public static void ClearAchievements() => Steamworks.SteamUserStats.unlocked.Clear();

        public static void Frame(float step = 0.02f)
        {
            if (Engine.inFrame) throw new InvalidOperationException("Host.Frame called inside a frame");
            Engine.inFrame = true;
            try
            {
                Engine.frame++;
                Time.Advance(step);
                Input.BeginFrame();
                Engine.RunStarts();
                if (Time.timeScale > 0) Engine.Broadcast(Engine.FixedUpdate);
                Engine.Broadcast(Engine.Update);
                Engine.Broadcast(Engine.LateUpdate);
                Engine.RunCoroutines();
                Engine.RunDestroys();
                Engine.RunSceneLoad();
            }
            finally { Input.EndFrame(); Engine.inFrame = false; }
        }

        public static void Frames(int count, float step = 0.02f) { for (int i = 0; i < count; i++) Frame(step); }

        // The key is held from the next frame on (GetKeyDown during that frame only); false releases it likewise (GetKeyUp).
        public static void SetKey(KeyCode key, bool down) => Input.pending.Add((key, down));
        // Down during the next frame, released at the frame after (which sees GetKeyUp).
        public static void PressKey(KeyCode key) { Input.pending.Add((key, true)); Input.pressed.Add(key); }
        public static void SetAxis(string name, float value) => Input.axes[name] = value;

        // A prefab: not in the scene (no Awake/OnEnable/Start/Update, not found by GameObject.Find). Objects parented
        // under it become part of it. Instantiate(prefab) puts a copy in the scene.
        // Add components to a child after parenting it under the prefab (a new GameObject starts in the scene).
        public static GameObject MakePrefab(string name) => new GameObject(name, true, false);
    }
}
