// Replacement of the Spine C# runtime's timeline pieces (Timeline, CurveTimeline, TranslateTimeline,
// Animation.binarySearch) that src/Spine/RotateTimeline.cs builds on, written for this project from
// those callers. The bone fields the timelines touch are internal, as in the runtime, so the
// scripts' assembly and the tests are let in.
using System;
using System.Collections.Generic;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Assembly-CSharp")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

namespace Spine
{
    public interface Timeline
    {
        /// <summary>Poses the skeleton at <paramref name="time"/>, mixed in by <paramref name="alpha"/> (1 = fully).</summary>
        void Apply(Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha);
    }

    public static class Animation
    {
        /// <summary>
        /// <paramref name="values"/> holds frames <paramref name="step"/> floats apart, each starting
        /// with its time. Returns the index of the first frame whose time is greater than
        /// <paramref name="target"/>, never the first frame (so at least step, at most the last frame).
        /// </summary>
        internal static int binarySearch(float[] values, float target, int step)
        {
            int low = 1, high = values.Length / step - 1;
            while (low < high)
            {
                int mid = (low + high) / 2;
                if (values[mid * step] > target) high = mid; else low = mid + 1;
            }
            return low * step;
        }
    }

    /// <summary>
    /// A timeline whose keys are eased into each other: each span from key i to key i + 1 is linear
    /// (the default), stepped or a cubic Bézier from (0,0) to (1,1).
    /// </summary>
    public abstract class CurveTimeline : Timeline
    {
        const float LINEAR = 0, STEPPED = 1, BEZIER = 2;
        readonly float[] curves; // per span: kind, cx1, cy1, cx2, cy2

        public CurveTimeline(int frameCount) { curves = new float[Math.Max(frameCount, 1) * 5]; }

        public abstract void Apply(Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha);

        public void SetLinear(int frameIndex) { curves[frameIndex * 5] = LINEAR; }
        public void SetStepped(int frameIndex) { curves[frameIndex * 5] = STEPPED; }

        public void SetCurve(int frameIndex, float cx1, float cy1, float cx2, float cy2)
        {
            int i = frameIndex * 5;
            curves[i] = BEZIER;
            curves[i + 1] = cx1; curves[i + 2] = cy1; curves[i + 3] = cx2; curves[i + 4] = cy2;
        }

        /// <summary>Eases <paramref name="percent"/> (0..1 through the span after key frameIndex).</summary>
        public float GetCurvePercent(int frameIndex, float percent)
        {
            int i = frameIndex * 5;
            float kind = curves[i];
            if (kind == STEPPED) return percent >= 1 ? 1 : 0;
            if (kind != BEZIER || percent <= 0 || percent >= 1) return percent;
            // x(t) rises from 0 to 1 when the control x's lie in 0..1: bisect for the t giving x = percent.
            double lo = 0, hi = 1, t = percent;
            for (int n = 0; n < 40; n++)
            {
                t = (lo + hi) / 2;
                if (Bezier(t, curves[i + 1], curves[i + 3]) < percent) lo = t; else hi = t;
            }
            return (float)Bezier((lo + hi) / 2, curves[i + 2], curves[i + 4]);
        }

        /// <summary>One coordinate of the curve from 0 to 1 with control values c1, c2.</summary>
        static double Bezier(double t, double c1, double c2)
        {
            double u = 1 - t;
            return 3 * u * u * t * c1 + 3 * u * t * t * c2 + t * t * t;
        }
    }

    /// <summary>Keys a bone's position. frames holds time, x, y triples; keys are added to the setup pose.</summary>
    public class TranslateTimeline : CurveTimeline
    {
        protected static int LAST_FRAME_TIME = -3;
        protected static int FRAME_X = 1;
        protected static int FRAME_Y = 2;

        internal int boneIndex;
        internal float[] frames; // time, x, y, ...

        public TranslateTimeline(int frameCount) : base(frameCount) { frames = new float[frameCount * 3]; }

        public void SetFrame(int frameIndex, float time, float x, float y)
        {
            frameIndex *= 3;
            frames[frameIndex] = time;
            frames[frameIndex + 1] = x;
            frames[frameIndex + 2] = y;
        }

        public override void Apply(Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha)
        {
            float[] frames = this.frames;
            if (time < frames[0]) return; // before the first key
            Bone bone = skeleton.bones[boneIndex];

            if (time >= frames[frames.Length - 3]) // at or after the last key
            {
                bone.x += (bone.data.x + frames[frames.Length - 2] - bone.x) * alpha;
                bone.y += (bone.data.y + frames[frames.Length - 1] - bone.y) * alpha;
                return;
            }

            int frameIndex = Animation.binarySearch(frames, time, 3);
            float lastX = frames[frameIndex - 2], lastY = frames[frameIndex - 1];
            float frameTime = frames[frameIndex];
            float percent = 1 - (time - frameTime) / (frames[frameIndex + LAST_FRAME_TIME] - frameTime);
            percent = GetCurvePercent(frameIndex / 3 - 1, percent < 0 ? 0 : (percent > 1 ? 1 : percent));

            bone.x += (bone.data.x + lastX + (frames[frameIndex + FRAME_X] - lastX) * percent - bone.x) * alpha;
            bone.y += (bone.data.y + lastY + (frames[frameIndex + FRAME_Y] - lastY) * percent - bone.y) * alpha;
        }
    }
}
