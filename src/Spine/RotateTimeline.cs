/*
 * Keyframe timelines that move one skeleton bone's rotation or scale toward the value keyed at a
 * given time. Apply finds the bracketing keys with Animation.binarySearch, eases the fraction with
 * the inherited GetCurvePercent, and blends the bone toward the target by alpha.
 */
namespace Spine {
public class RotateTimeline : CurveTimeline {
	internal int boneIndex;
	internal float[] frames; // time, angle, ...

	/// <summary>
	/// Each keyframe takes two floats, time then angle, so a frameCount of 3 gives six slots.
	/// </summary>
	public RotateTimeline (int frameCount)
		: base(frameCount) {
		frames = new float[frameCount * 2];
	}

	protected static int LAST_FRAME_TIME = -2;
	protected static int FRAME_VALUE = 1;

	public int BoneIndex { get { return boneIndex; } set { boneIndex = value; } }
	public float[] Frames { get { return frames; } set { frames = value; } }

	/// <summary>Sets the time and angle of the specified keyframe.</summary>
	public void SetFrame (int frameIndex, float time, float angle) {
		// Keyframe n is stored at slot 2n for its time and slot 2n+1 for its angle.
		frameIndex *= 2;
		frames[frameIndex] = time;
		frames[frameIndex + 1] = angle;
	}

	override public void Apply (Skeleton skeleton, float lastTime, float time, System.Collections.Generic.List<Event> firedEvents, float alpha) {
		float[] frames = this.frames;
		if (time < frames[0]) return; // Time is before first frame.

		Bone bone = skeleton.bones[boneIndex];

		// Past the last key, the last angle is held. The offset from the current rotation is
		// wrapped, so a 340 degree gap becomes -20 and the bone turns the short way.
		if (time >= frames[frames.Length - 2]) { // Time is after last frame.
			float amount = bone.data.rotation + frames[frames.Length - 1] - bone.rotation;
			while (amount > 180)
				amount -= 360;
			while (amount < -180)
				amount += 360;
			bone.rotation += amount * alpha;
			return;
		}

		// Interpolate between the last frame and the current frame.
		int frameIndex = Animation.binarySearch(frames, time, 2);
		float lastFrameValue = frames[frameIndex - 1];
		float frameTime = frames[frameIndex];
		// frames[frameIndex - 2] is the previous key's time. With keys at 1 and 2 and a time of
		// 1.25, this gives 0.25 of the way through the segment.
		float percent = 1 - (time - frameTime) / (frames[frameIndex + LAST_FRAME_TIME] - frameTime);
		// The fraction is clamped to 0..1 before easing. frameIndex / 2 - 1 is the previous
		// keyframe's index, which selects the curve segment.
		percent = GetCurvePercent(frameIndex / 2 - 1, percent < 0 ? 0 : (percent > 1 ? 1 : percent));

		float amount2 = frames[frameIndex + FRAME_VALUE] - lastFrameValue;
		while (amount2 > 180)
			amount2 -= 360;
		while (amount2 < -180)
			amount2 += 360;
		// The key-to-key gap is wrapped first so the interpolation goes the short way. The target
		// is then wrapped again relative to the current rotation before alpha blending.
		amount2 = bone.data.rotation + (lastFrameValue + amount2 * percent) - bone.rotation;
		while (amount2 > 180)
			amount2 -= 360;
		while (amount2 < -180)
			amount2 += 360;
		bone.rotation += amount2 * alpha;
	}
}
public class ScaleTimeline : TranslateTimeline {
	public ScaleTimeline (int frameCount)
		: base(frameCount) {
	}

	/// <summary>
	/// Keys here take three floats (time, x, y), so the stride passed to the search and used in the
	/// last-key test is 3.
	/// </summary>
	override public void Apply (Skeleton skeleton, float lastTime, float time, System.Collections.Generic.List<Event> firedEvents, float alpha) {
		float[] frames = this.frames;
		if (time < frames[0]) return; // Time is before first frame.

		Bone bone = skeleton.bones[boneIndex];
		if (time >= frames[frames.Length - 3]) { // Time is after last frame.
			// Keyed scales are offsets from setup, so a key of 1 targets exactly the setup scale.
			bone.scaleX += (bone.data.scaleX - 1 + frames[frames.Length - 2] - bone.scaleX) * alpha;
			bone.scaleY += (bone.data.scaleY - 1 + frames[frames.Length - 1] - bone.scaleY) * alpha;
			return;
		}

		// Interpolate between the last frame and the current frame.
		int frameIndex = Animation.binarySearch(frames, time, 3);
		float lastFrameX = frames[frameIndex - 2];
		float lastFrameY = frames[frameIndex - 1];
		float frameTime = frames[frameIndex];
		float percent = 1 - (time - frameTime) / (frames[frameIndex + LAST_FRAME_TIME] - frameTime);
		percent = GetCurvePercent(frameIndex / 3 - 1, percent < 0 ? 0 : (percent > 1 ? 1 : percent));

		bone.scaleX += (bone.data.scaleX - 1 + lastFrameX + (frames[frameIndex + FRAME_X] - lastFrameX) * percent - bone.scaleX) * alpha;
		bone.scaleY += (bone.data.scaleY - 1 + lastFrameY + (frames[frameIndex + FRAME_Y] - lastFrameY) * percent - bone.scaleY) * alpha;
	}
}}
