// Stand-in for the custom avatar animation library (namespace CustomAvatarAnimation): clip data read
// by the content manager, and a player that gives the bone transforms of a clip at its position.
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;

namespace CustomAvatarAnimation
{
    /// <summary>
    /// One bone's transform from a moment of a clip on.
    /// </summary>
    public class Keyframe
    {
        public int Bone;
        public Matrix Transform;

        [XmlIgnore]
        public TimeSpan Time;

        /// <summary>
        /// Time as written in the clip's file, an XML duration such as PT0.5S.
        /// </summary>
        [XmlElement("Time")]
        public string TimeText
        {
            get { return XmlConvert.ToString(Time); }
            set { Time = XmlConvert.ToTimeSpan(value); }
        }
    }

    /// <summary>
    /// A clip as it is loaded from content.
    /// </summary>
    public class CustomAvatarAnimationData
    {
        public string Name;
        public List<Keyframe> Keyframes = new List<Keyframe>();

        [XmlIgnore]
        public TimeSpan Length;

        [XmlElement("Length")]
        public string LengthText
        {
            get { return XmlConvert.ToString(Length); }
            set { Length = XmlConvert.ToTimeSpan(value); }
        }
    }

    public class CustomAvatarAnimationPlayer
    {
        const int BONE_COUNT = 71;

        TimeSpan length;
        List<Keyframe> keyframes;
        TimeSpan currentPosition = TimeSpan.Zero;

        public CustomAvatarAnimationPlayer(string name, TimeSpan length, List<Keyframe> keyframes)
        {
            this.length = length;
            this.keyframes = keyframes;
        }

        public TimeSpan Length { get { return length; } }

        public TimeSpan CurrentPosition
        {
            get { return currentPosition; }
            set { currentPosition = value; }
        }

        /// <summary>
        /// Moves the clip on; a looping clip wraps past its end, any other stops at it.
        /// </summary>
        public void Update(TimeSpan elapsed, bool loop)
        {
            currentPosition += elapsed;
            if (loop && length > TimeSpan.Zero)
            {
                while (currentPosition >= length)
                    currentPosition -= length;
            }
            else if (currentPosition > length)
                currentPosition = length;
        }

        /// <summary>
        /// Each bone's transform from its last keyframe at or before the current position, or
        /// identity before its first.
        /// </summary>
        public IList<Matrix> BoneTransforms
        {
            get
            {
                Matrix[] transforms = new Matrix[BONE_COUNT];
                TimeSpan[] times = new TimeSpan[BONE_COUNT];
                for (int i = 0; i < BONE_COUNT; i++)
                {
                    transforms[i] = Matrix.Identity;
                    times[i] = TimeSpan.MinValue;
                }

                foreach (Keyframe keyframe in keyframes)
                {
                    if (keyframe.Time <= currentPosition && keyframe.Time >= times[keyframe.Bone])
                    {
                        transforms[keyframe.Bone] = keyframe.Transform;
                        times[keyframe.Bone] = keyframe.Time;
                    }
                }
                return transforms;
            }
        }
    }
}
