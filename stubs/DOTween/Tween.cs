// Stands in for DOTween (DG.Tweening): Tween, Tweener and Sequence, advanced each frame by DOTween's update.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>
    /// Only three eases exist in this stub, whereas DOTween's Ease has many more.
    /// </summary>
    public enum Ease { Linear, InOutSine, OutQuad }
    public enum PathMode { Ignore, Full3D }
    public enum AxisConstraint { None, X }

    public abstract class Tween
    {
        internal float elapsed;
        internal float duration;
        internal bool done;
        internal bool paused;
        internal Action onComplete;
        bool started;

        public float fullPosition
        {
            get { return elapsed; }
            set { Goto(value); }
        }

        public float Duration()
        {
            return duration;
        }

        /// <summary>
        /// Takes no argument here; DOTween's Kill(bool complete = false) can first jump the tween
        /// to its end and fire OnComplete.
        /// </summary>
        public virtual void Kill()
        {
            done = true;
        }

        internal void Goto(float time)
        {
            if (done)
            {
                return;
            }
            if (!started)
            {
                started = true;
                Begin();
            }
            elapsed = Math.Clamp(time, 0, duration);
            Apply(elapsed);
            if (!done && elapsed >= duration)
            {
                done = true;
                onComplete?.Invoke();
            }
        }

        protected virtual void Begin()
        {
        }

        protected abstract void Apply(float time);
    }

    public class Tweener : Tween
    {
        readonly Func<Action<float>> begin;
        Action<float> set;
        Ease ease = Ease.OutQuad;

        internal Tweener(float duration, Func<Action<float>> begin)
        {
            this.duration = duration;
            this.begin = begin;
            DOTween.tweens.Add(this);
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tweener OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        protected override void Begin()
        {
            set = begin();
        }

        protected override void Apply(float time)
        {
            float k = duration > 0 ? time / duration : 1;
            if (ease == Ease.InOutSine)
            {
                k = (float)(1 - Math.Cos(Math.PI * k)) / 2;
            }
            else if (ease == Ease.OutQuad)
            {
                k = k * (2 - k);
            }
            set(k);
        }
    }

    public class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();
        readonly List<float> starts = new List<float>();

        internal Sequence()
        {
            DOTween.tweens.Add(this);
        }

        public Sequence Append(Tween t)
        {
            DOTween.tweens.Remove(t);
            items.Add(t);
            starts.Add(duration);
            duration += t.duration;
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        public override void Kill()
        {
            base.Kill();
            foreach (Tween t in items)
            {
                t.Kill();
            }
        }

        protected override void Apply(float time)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (time >= starts[i])
                {
                    items[i].Goto(time - starts[i]);
                }
            }
        }
    }
}
