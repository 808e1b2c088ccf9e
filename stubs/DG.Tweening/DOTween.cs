// A small working replacement for DOTween, written for this game: only the calls that it makes.
// Tweens run on the engine stand-in's frames (Time.deltaTime), linearly; each reads its start value
// when it starts, lands exactly on its end value and calls OnComplete once at the end.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum LogBehaviour { ErrorsOnly }
    public enum LoopType { Restart, Yoyo }
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public abstract class Tween
    {
        internal float duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool relative, started;
        internal TweenCallback onComplete;
        /// <summary>The tween stops when this object is destroyed.</summary>
        internal UnityEngine.Object target;

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;

        /// <summary>Puts the tween at this time of its whole run, loops included; a Yoyo loop of odd index runs backward.</summary>
        internal void Goto(float time)
        {
            if (!started)
            {
                started = true;
                Begin();
            }
            int loop = (int)(time / duration);
            float local = time - loop * duration;
            if (time >= FullDuration)
            {
                loop = loops - 1;
                local = duration;
            }
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                local = duration - local;
            }
            Apply(local / duration);
        }

        internal abstract void Begin();
        internal abstract void Apply(float progress);
    }

    public class Tweener<T> : Tween
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly T endValue;
        readonly Func<T, T, float, T> lerp;
        readonly Func<T, T, T> add;
        T from, to;

        internal Tweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
            this.add = add;
        }

        internal override void Begin()
        {
            from = getter();
            to = relative ? add(from, endValue) : endValue;
        }

        /// <summary>
        /// Progress goes to lerp without easing, whereas DOTween eases with Ease.OutQuad by
        /// default. End values match, but in-between values differ.
        /// </summary>
        internal override void Apply(float progress) => setter(progress >= 1 ? to : lerp(from, to, progress));
    }

    public class Sequence : Tween
    {
        readonly List<(float start, Tween tween)> items = new List<(float, Tween)>();
        float lastStart;

        internal void Add(float start, Tween tween)
        {
            DOTween.tweens.Remove(tween);
            items.Add((start, tween));
            duration = Math.Max(duration, start + tween.FullDuration);
        }

        internal override void Begin() { }

        /// <summary>Each part that has begun is put at its own time; parts not reached yet wait.</summary>
        internal override void Apply(float progress)
        {
            float time = progress * duration;
            foreach (var (start, tween) in items.Where(i => i.tween.started || time >= i.start))
            {
                tween.Goto(Math.Max(0, time - start));
            }
        }

        public Sequence Append(Tween tween)
        {
            lastStart = duration;
            Add(duration, tween);
            return this;
        }

        public Sequence Join(Tween tween)
        {
            Add(lastStart, tween);
            return this;
        }

        public Sequence Insert(float atPosition, Tween tween)
        {
            Add(atPosition, tween);
            return this;
        }
    }

    /// <summary>Advances the tweens every frame; it lives on a hidden object kept across scene loads.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            foreach (Tween tween in DOTween.tweens.ToList())
            {
                if (!(tween.target is null) && tween.target == null)
                {
                    DOTween.tweens.Remove(tween);
                    continue;
                }
                tween.elapsed += Time.deltaTime;
                tween.Goto(tween.elapsed);
                if (tween.elapsed >= tween.FullDuration)
                {
                    DOTween.tweens.Remove(tween);
                    tween.onComplete?.Invoke();
                }
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent driver;

        /// <summary>
        /// Here all three arguments are ignored and only the driver object is made; DOTween's own
        /// Init applies the recycling, safe-mode and logging settings.
        /// </summary>
        public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour) => Play<Tween>(null);

        public static Tweener<Vector3> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
            Play(Vector(getter, setter, endValue, duration));

        internal static Tweener<Vector3> Vector(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
            new Tweener<Vector3>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b);

        public static Sequence Sequence() => Play(new Sequence());

        /// <summary>A new driver, after a fresh launch destroyed the old one, starts with no tweens.</summary>
        internal static T Play<T>(T tween, UnityEngine.Object target = null) where T : Tween
        {
            if (driver == null)
            {
                tweens.Clear();
                driver = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
                UnityEngine.Object.DontDestroyOnLoad(driver);
            }
            if (tween != null)
            {
                tween.target = target;
                tweens.Add(tween);
            }
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener<float> Float(Transform target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            DOTween.Play(new Tweener<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b), target);

        static Tweener<Vector3> Vector(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
            DOTween.Play(DOTween.Vector(getter, setter, endValue, duration), target);

        static Tweener<Quaternion> Rotation(Transform target, DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Vector3 endValue, float duration) =>
            DOTween.Play(new Tweener<Quaternion>(getter, setter, Quaternion.Euler(endValue), duration, Quaternion.Slerp, (a, b) => b * a), target);

        public static Tweener<Vector3> DOMove(this Transform target, Vector3 endValue, float duration) =>
            Vector(target, () => target.position, v => target.position = v, endValue, duration);

        public static Tweener<float> DOMoveX(this Transform target, float endValue, float duration) =>
            Float(target, () => target.position.x, x => target.position = new Vector3(x, target.position.y, target.position.z), endValue, duration);

        public static Tweener<float> DOMoveY(this Transform target, float endValue, float duration) =>
            Float(target, () => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z), endValue, duration);

        public static Tweener<Quaternion> DORotate(this Transform target, Vector3 endValue, float duration) =>
            Rotation(target, () => target.rotation, q => target.rotation = q, endValue, duration);

        public static Tweener<Quaternion> DOLocalRotate(this Transform target, Vector3 endValue, float duration) =>
            Rotation(target, () => target.localRotation, q => target.localRotation = q, endValue, duration);

        public static Tweener<Vector3> DOScale(this Transform target, Vector3 endValue, float duration) =>
            Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        public static Tweener<float> DOScaleY(this Transform target, float endValue, float duration) =>
            Float(target, () => target.localScale.y, y => target.localScale = new Vector3(target.localScale.x, y, target.localScale.z), endValue, duration);

        public static Tweener<float> DOAnchorPosY(this RectTransform target, float endValue, float duration) =>
            Float(target, () => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, duration);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetRelative<T>(this T tween) where T : Tween
        {
            tween.relative = true;
            return tween;
        }

        /// <summary>-1 loops for ever.</summary>
        public static T SetLoops<T>(this T tween, int loops, LoopType loopType) where T : Tween
        {
            tween.loops = loops;
            tween.loopType = loopType;
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }

        /// <summary>With its loops.</summary>
        public static float Duration(this Tween tween) => tween.FullDuration;
    }
}
