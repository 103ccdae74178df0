// Stand-in for Unity's UI (UnityEngine.UI): the widgets keep what is set on them; no layout is computed, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public enum CanvasUpdate { Prelayout = 0, Layout = 1, PostLayout = 2, PreRender = 3, LatePreRender = 4, MaxUpdateValue = 5 }

    public abstract class UIBehaviour : MonoBehaviour { }

    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        string textField = "";
        public virtual string text { get => textField; set => textField = value ?? ""; }
        public FontStyle fontStyle { get; set; }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }

    public class Selectable : UIBehaviour { public bool interactable { get; set; } = true; }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        bool on = true;
        public bool isOn { get => on; set => on = value; }
        public void Rebuild(CanvasUpdate executing) { }
    }

    public class Slider : Selectable
    {
        float v;
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1;
        public float value
        {
            get => v;
            set { var n = Mathf.Clamp(value, Math.Min(minValue, maxValue), Math.Max(minValue, maxValue)); v = n; }
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }

        int v;
        public List<OptionData> options { get; set; } = new List<OptionData>();
        public Text captionText { get; set; }
        public int value
        {
            get => v;
            set { var n = Mathf.Clamp(value, 0, Math.Max(0, options.Count - 1)); v = n; RefreshShownValue(); }
        }
        public void ClearOptions() { options.Clear(); v = 0; RefreshShownValue(); }
        public void AddOptions(List<OptionData> list) { options.AddRange(list); RefreshShownValue(); }
        public void AddOptions(List<string> list) { foreach (var s in list) options.Add(new OptionData(s)); RefreshShownValue(); }
        public void RefreshShownValue() { if (captionText != null) captionText.text = v < options.Count ? options[v].text : ""; }
    }

    public abstract class LayoutGroup : UIBehaviour { }
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup { }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public int constraintCount { get; set; } = 2;
    }

    public class ContentSizeFitter : UIBehaviour
    {
        /// <summary>
        /// Both bodies are empty, so the RectTransform keeps the size it has. Unity resizes it to
        /// the content's preferred size on an axis whose fit mode asks for that.
        /// </summary>
        public void SetLayoutHorizontal() { }
        public void SetLayoutVertical() { }
    }

    public static class LayoutRebuilder
    {
        /// <summary>
        /// Empty, so no sizes or positions change. Unity recomputes the layout under layoutRoot at
        /// once.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
