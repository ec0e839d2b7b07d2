// Stand-in for UnityEngine.UI and UnityEngine.Events: texts, images, buttons, toggles and the events a scene wires.
// Not Unity: nothing is drawn; the player reads these objects to print the screen.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToList())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { calls.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToList())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// Sprite is declared in UnityEngine.UI here, while Unity's Sprite lives in UnityEngine.
    /// </summary>
    public class Sprite : Object
    {
    }

    // The alpha a graphic is drawn with, fading over time after CrossFadeAlpha.
    public class CanvasRenderer
    {
        float from = 1f;
        float to = 1f;
        float start;
        float duration;

        public void SetAlpha(float alpha)
        {
            from = to = alpha;
            duration = 0f;
        }

        public float GetAlpha()
        {
            return duration <= 0f ? to : from + (to - from) * Mathf.Clamp01((Time.time - start) / duration);
        }

        internal void Fade(float alpha, float seconds)
        {
            from = GetAlpha();
            to = alpha;
            start = Time.time;
            duration = seconds;
        }
    }

    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f);
        public CanvasRenderer canvasRenderer { get; } = new CanvasRenderer();

        /// <summary>
        /// ignoreTimeScale is ignored, and the fade always runs on Time.time.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            canvasRenderer.Fade(alpha, duration);
        }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class ToggleGroup : MonoBehaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();

        public bool allowSwitchOff { get; set; }

        public IEnumerable<Toggle> ActiveToggles() { return toggles.Where(t => t.isOn); }
    }

    public class Toggle : Selectable
    {
        bool on;
        ToggleGroup toggleGroup;

        public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();

        public ToggleGroup group
        {
            get { return toggleGroup; }
            set
            {
                toggleGroup?.toggles.Remove(this);
                toggleGroup = value;
                toggleGroup?.toggles.Add(this);
            }
        }

        // Turning one toggle of a group on turns the others off; the last one on stays on unless the group allows none.
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value || (!value && toggleGroup != null && !toggleGroup.allowSwitchOff && !toggleGroup.toggles.Any(t => t != this && t.on)))
                {
                    return;
                }
                on = value;
                if (on && toggleGroup != null)
                {
                    foreach (Toggle other in toggleGroup.toggles.Where(t => t != this).ToList())
                    {
                        other.isOn = false;
                    }
                }
                onValueChanged.Invoke(on);
            }
        }
    }
}
