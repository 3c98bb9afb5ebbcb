// Stand-in for the engine's UI (Text, Image, Button, Slider, UnityEvent) and for DOTween's
// DOAnchorPos / OnComplete, which no registry serves.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg) { foreach (var c in calls.ToArray()) c(arg); }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour { }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : MonoBehaviour
    {
        float mValue;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get { return mValue; }
            set
            {
                // The value is neither clamped nor rounded, unlike Unity's Slider, which keeps it
                // between minValue and maxValue.
                if (mValue == value)
                    return;
                mValue = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>Moves a RectTransform's anchoredPosition over its duration in scaled time.</summary>
    public class Tween
    {
        internal static readonly List<Tween> running = new List<Tween>();
        internal RectTransform target;
        internal Vector2 from, to;
        internal float duration, elapsed;
        internal TweenCallback onComplete;

        // False once the tween has ended.
        internal bool Step(float dt)
        {
            if (target == null)
                return false;
            elapsed += dt;
            float t = duration > 0 ? System.Math.Min(elapsed / duration, 1) : 1;
            // Motion is linear, unlike DOTween, whose default ease is OutQuad.
            target.anchoredPosition = Vector2.Lerp(from, to, t);
            if (t < 1)
                return true;
            onComplete?.Invoke();
            return false;
        }
    }

    public class Tweener : Tween { }

    public static class ShortcutExtensions
    {
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            // snapping is ignored here, where DOTween would round the positions to whole numbers.
            var t = new Tweener { target = target, from = target.anchoredPosition, to = endValue, duration = duration };
            Tween.running.Add(t);
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
