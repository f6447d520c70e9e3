// Replacement of the Spine C# runtime's Skeleton, Bone, BoneData and Event, cut to what
// src/Spine/RotateTimeline.cs reads, written for this project.
using System.Collections.Generic;

namespace Spine
{
    /// <summary>A bone's setup pose.</summary>
    public class BoneData
    {
        internal string name;
        internal float x, y, rotation, scaleX = 1, scaleY = 1;

        public BoneData(string name) { this.name = name; }
    }

    /// <summary>A bone's current pose; starts at the setup pose.</summary>
    public class Bone
    {
        internal BoneData data;
        internal float x, y, rotation, scaleX, scaleY;

        public Bone(BoneData data)
        {
            this.data = data;
            SetToSetupPose();
        }

        public void SetToSetupPose()
        {
            x = data.x; y = data.y;
            rotation = data.rotation;
            scaleX = data.scaleX; scaleY = data.scaleY;
        }
    }

    public class Skeleton
    {
        public List<Bone> bones;

        public Skeleton(params Bone[] bones) { this.bones = new List<Bone>(bones); }
    }

    /// <summary>A keyed event an animation fires.</summary>
    public class Event
    {
        public Event(string name) { Name = name; }
        public string Name { get; private set; }
    }
}
