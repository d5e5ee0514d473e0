// Stand-in for the DOTween tweening library (DG.Tweening): delayed calls and a camera shake. Tweens
// advance in the Update of a hidden object that is kept across scene loads.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal bool unscaled;
        internal float elapsed;

        /// <summary>Moves the tween on by dt seconds; true once it is over.</summary>
        internal abstract bool Advance(float dt);
    }

    sealed class DelayedCall : Tween
    {
        internal float delay;
        internal TweenCallback callback;

        internal override bool Advance(float dt)
        {
            elapsed += dt;
            // Within a millionth, so that 50 frames of 0.02 s make a second.
            if (elapsed < delay - 1e-6f)
            {
                return false;
            }
            callback();
            return true;
        }
    }

    /// <summary>Shakes a camera: a random offset within strength, vibrato times a second, then back where it was.</summary>
    public class Tweener : Tween
    {
        internal Transform target;
        internal Vector3 origin;
        internal float duration;
        internal float strength;
        internal float interval;
        float nextShake;

        internal override bool Advance(float dt)
        {
            if (!target)
            {
                return true;
            }
            elapsed += dt;
            if (elapsed >= duration)
            {
                target.position = origin;
                return true;
            }
            if (elapsed >= nextShake)
            {
                nextShake += interval;
                float angle = UnityEngine.Random.Range(0f, 360f) * Mathf.Deg2Rad, distance = UnityEngine.Random.Range(0f, strength);
                target.position = origin + new Vector3(Mathf.Cos(angle) * distance, Mathf.Sin(angle) * distance);
            }
            return false;
        }
    }

    public static class DOVirtual
    {
        /// <summary>Calls back after delay seconds: unscaled time by default, game time when ignoreTimeScale is false.</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            return TweenRunner.Add(new DelayedCall { delay = delay, callback = callback, unscaled = ignoreTimeScale });
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3, int vibrato = 10, float randomness = 90)
        {
            // A shake started during another ends where the first one started.
            var running = TweenRunner.Running().OfType<Tweener>().FirstOrDefault(t => t.target == target.transform);
            var shake = new Tweener { target = target.transform, origin = running?.origin ?? target.transform.position, duration = duration, strength = strength, interval = 1f / vibrato };
            return TweenRunner.Add(shake);
        }
    }

    class TweenRunner : MonoBehaviour
    {
        static TweenRunner runner;
        readonly List<Tween> tweens = new List<Tween>();

        internal static T Add<T>(T tween) where T : Tween
        {
            if (!runner)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            runner.tweens.Add(tween);
            return tween;
        }

        internal static IEnumerable<Tween> Running() => runner ? runner.tweens : Enumerable.Empty<Tween>();

        void Update()
        {
            foreach (var tween in tweens.ToList())
            {
                try
                {
                    if (tween.Advance(tween.unscaled ? Time.unscaledDeltaTime : Time.deltaTime))
                    {
                        tweens.Remove(tween);
                    }
                }
                catch (Exception e)
                {
                    tweens.Remove(tween);
                    Debug.Log(e);
                }
            }
        }
    }
}
