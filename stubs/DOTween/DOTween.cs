// Stand-in for DOTween and DOTweenAnimation (DG.Tweening): tweens advance each frame on scaled
// time and really move, turn, scale or colour their target.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear, InSine, OutSine, InQuad, OutQuad, InOutQuad, InBack, OutBack }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, LocalAxisAdd }
    public delegate void TweenCallback();

    public class Tween
    {
        internal object target;
        internal float duration, elapsed, delay;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1, doneLoops;
        internal LoopType loopType;
        internal bool relative, started, backwards, paused, killed, complete, autoKill = true;
        internal Func<bool, Action<float>> setup;
        Action<float> apply;
        public TweenCallback onComplete;

        internal void Update(float dt)
        {
            if (killed || paused) return;
            if (target is UnityEngine.Object o && !o) { killed = true; return; }
            if (delay > 0) { delay -= dt; if (delay > 0) return; dt = -delay; }
            if (!started) { started = true; apply = setup(relative); }
            if (backwards)
            {
                elapsed -= dt;
                if (elapsed <= 0) { elapsed = 0; paused = true; }
                Apply();
                return;
            }
            elapsed += dt;
            while (elapsed >= duration)
            {
                doneLoops++;
                if (loops >= 0 && doneLoops >= loops)
                {
                    elapsed = duration;
                    doneLoops--;
                    Apply();
                    doneLoops++;
                    paused = complete = true;
                    if (autoKill) killed = true;
                    onComplete?.Invoke();
                    return;
                }
                elapsed = duration <= 0 ? 0 : elapsed - duration;
            }
            Apply();
        }

        void Apply()
        {
            float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
            if (loopType == LoopType.Yoyo && doneLoops % 2 == 1) t = 1 - t;
            apply(Eased(ease, t));
        }

        static float Eased(Ease e, float t)
        {
            const float c1 = 1.70158f, c3 = c1 + 1;
            switch (e)
            {
                case Ease.InSine: return 1 - Mathf.Cos(t * Mathf.PI / 2);
                case Ease.OutSine: return Mathf.Sin(t * Mathf.PI / 2);
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return t * (2 - t);
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                case Ease.InBack: return c3 * t * t * t - c1 * t * t;
                case Ease.OutBack: return 1 + c3 * (t - 1) * (t - 1) * (t - 1) + c1 * (t - 1) * (t - 1);
                default: return t;
            }
        }

        /// <summary>A tween at its end stays there, as in DOTween; one played backwards can play again.</summary>
        internal void Play() { if (!complete) { paused = false; backwards = false; } }
        internal void PlayBackwards() { if (started) { paused = complete = false; backwards = true; } }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener To(object target, float duration, Func<bool, Action<float>> setup)
        {
            var t = new Tweener { target = target, duration = duration, setup = setup };
            tweens.Add(t);
            return t;
        }

        internal static void Step()
        {
            foreach (var t in tweens.ToArray()) t.Update(Time.deltaTime);
            tweens.RemoveAll(t => t.killed);
        }

        internal static int ForTarget(object target, Action<Tween> action)
        {
            int n = 0;
            foreach (var t in tweens) if (t.target == target && !t.killed) { action(t); n++; }
            return n;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.relative = isRelative; return t; }
    }

    public static class ShortcutExtensions
    {
        static Tweener Vector(Transform tr, float d, Func<Vector3> get, Action<Vector3> set, Vector3 end) =>
            DOTween.To(tr, d, rel =>
            {
                var from = get();
                var to = rel ? from + end : end;
                return t => set(from + (to - from) * t);
            });

        public static Tweener DOMove(this Transform tr, Vector3 end, float d) => Vector(tr, d, () => tr.position, v => tr.position = v, end);
        public static Tweener DOLocalMove(this Transform tr, Vector3 end, float d) => Vector(tr, d, () => tr.localPosition, v => tr.localPosition = v, end);
        public static Tweener DOScale(this Transform tr, Vector3 end, float d) => Vector(tr, d, () => tr.localScale, v => tr.localScale = v, end);

        static Tweener Axis(Transform tr, float d, Func<float> get, Action<float> set, float end) =>
            DOTween.To(tr, d, rel =>
            {
                float from = get(), to = rel ? from + end : end;
                return t => set(from + (to - from) * t);
            });

        /// <summary>
        /// The snapping argument is ignored here; DOTween rounds the tweened values to whole
        /// numbers when it is true.
        /// </summary>
        public static Tweener DOMoveX(this Transform tr, float end, float d, bool snapping = false) =>
            Axis(tr, d, () => tr.position.x, x => tr.position = new Vector3(x, tr.position.y, tr.position.z), end);
        public static Tweener DOLocalMoveX(this Transform tr, float end, float d) =>
            Axis(tr, d, () => tr.localPosition.x, x => tr.localPosition = new Vector3(x, tr.localPosition.y, tr.localPosition.z), end);
        public static Tweener DOLocalMoveY(this Transform tr, float end, float d) =>
            Axis(tr, d, () => tr.localPosition.y, y => tr.localPosition = new Vector3(tr.localPosition.x, y, tr.localPosition.z), end);

        public static Tweener DORotate(this Transform tr, Vector3 end, float d) =>
            DOTween.To(tr, d, rel =>
            {
                var from = tr.rotation;
                var to = rel ? from * Quaternion.Euler(end) : Quaternion.Euler(end);
                return t => tr.rotation = Quaternion.Slerp(from, to, t);
            });

        public static Tweener DOLocalRotate(this Transform tr, Vector3 end, float d, RotateMode mode = RotateMode.Fast) =>
            DOTween.To(tr, d, rel =>
            {
                var from = tr.localRotation;
                if (mode == RotateMode.LocalAxisAdd || rel) return t => tr.localRotation = from * Quaternion.Euler(end * t);
                var to = Quaternion.Euler(end);
                return t => tr.localRotation = Quaternion.Slerp(from, to, t);
            });

        /// <summary>
        /// DOTween builds a Sequence for a jump. Here a single linear Tweener adds jumpPower times
        /// |sin(π·numJumps·t)| to the straight path, so with numJumps 2 the peaks fall at t 0.25
        /// and 0.75.
        /// </summary>
        public static Tweener DOLocalJump(this Transform tr, Vector3 end, float jumpPower, int numJumps, float d) =>
            DOTween.To(tr, d, rel =>
            {
                var from = tr.localPosition;
                var to = rel ? from + end : end;
                return t => tr.localPosition = from + (to - from) * t + new Vector3(0, jumpPower * Math.Abs(Mathf.Sin(t * Mathf.PI * numJumps)), 0);
            }).SetEase(Ease.Linear);

        public static Tweener DOOrthoSize(this Camera cam, float end, float d) =>
            DOTween.To(cam, d, rel =>
            {
                // SetRelative has no effect here; in DOTween a relative tween adds end to the
                // starting size. The same holds for DOColor below.
                float from = cam.orthographicSize;
                return t => cam.orthographicSize = from + (end - from) * t;
            });

        public static Tweener DOColor(this Graphic g, Color end, float d) =>
            DOTween.To(g, d, rel =>
            {
                var from = g.color;
                return t => g.color = Color.Lerp(from, end, t);
            });

        /// <summary>Pauses every tween of this target.</summary>
        public static int DOPause(this Component target) => DOTween.ForTarget(target, t => t.paused = true);
        /// <summary>Turns every tween of this target the other way.</summary>
        public static int DOFlip(this Component target) => DOTween.ForTarget(target, t => t.backwards = !t.backwards);
    }

    public enum DOTweenAnimationType { Move, LocalMove, LocalRotate, Scale, Color, Fade }

    /// <summary>A tween set up in the inspector: the host fills these fields as the editor would.</summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        public DOTweenAnimationType animationType;
        public float duration = 1, delay;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType;
        public string id = "";
        public bool isRelative, autoPlay = true, autoKill = true;
        public Vector3 endValueV3;
        public float endValueFloat;
        public Color endValueColor = Color.white;
        public UnityEvent onComplete = new UnityEvent();
        [NonSerialized] Tween tween;

        void Start()
        {
            if (autoPlay && tween == null) Create();
        }

        void Create()
        {
            var tr = transform;
            // Color and Fade work only on a Graphic here, whereas DOTweenAnimation also drives
            // targets such as a SpriteRenderer or a CanvasGroup.
            var graphic = GetComponent<Graphic>();
            switch (animationType)
            {
                case DOTweenAnimationType.Move: tween = tr.DOMove(endValueV3, duration); break;
                case DOTweenAnimationType.LocalMove: tween = tr.DOLocalMove(endValueV3, duration); break;
                case DOTweenAnimationType.LocalRotate: tween = tr.DOLocalRotate(endValueV3, duration); break;
                case DOTweenAnimationType.Scale: tween = tr.DOScale(endValueV3, duration); break;
                case DOTweenAnimationType.Color: tween = graphic.DOColor(endValueColor, duration); break;
                case DOTweenAnimationType.Fade:
                    tween = graphic.DOColor(new Color(graphic.color.r, graphic.color.g, graphic.color.b, endValueFloat), duration); break;
            }
            tween.ease = easeType;
            tween.delay = delay;
            tween.autoKill = autoKill;
            tween.SetLoops(loops, loopType).SetRelative(isRelative);
            tween.onComplete = onComplete.Invoke;
        }

        public void DOPlay()
        {
            if (tween == null) Create();
            else if (!tween.killed) tween.Play();
        }

        public void DOPlayBackwards() => tween?.PlayBackwards();

        /// <summary>
        /// fromHere is ignored. The new tween reads its start values when it first runs, so it
        /// always starts from the current state, which DOTween does only when fromHere is true.
        /// </summary>
        public void DORestart(bool fromHere = false)
        {
            if (tween != null) tween.killed = true;
            Create();
        }

        public void DOPause()
        {
            if (tween != null) tween.paused = true;
        }

        public void DOPlayById(string id)
        {
            foreach (var a in GetComponents<DOTweenAnimation>()) if (a.id == id) a.DOPlay();
        }

        public void DOPlayAllById(string id)
        {
            foreach (var mb in Engine.behaviours.ToArray())
                if (mb is DOTweenAnimation a && a.id == id && a.gameObject.activeInHierarchy) a.DOPlay();
        }
    }
}
