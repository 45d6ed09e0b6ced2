// Stand-in for the Spine runtime (Spine, Spine.Unity), not the renderer: there is no skeleton data
// here, so every animation lasts one second and Complete fires at the end of each loop.
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        public string Name { get; internal set; }
    }

    public class TrackEntry
    {
        public Animation animation;
        internal bool loop;
        internal float time;
        public event AnimationState.TrackEntryDelegate Complete;
        internal void OnComplete() => Complete?.Invoke(this);
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        const float Duration = 1;
        TrackEntry current;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) =>
            current = new TrackEntry { animation = new Animation { Name = animationName }, loop = loop };

        public TrackEntry GetCurrent(int trackIndex) => current;

        public void Update(float delta)
        {
            TrackEntry entry = current;
            if (entry == null) return;
            float before = entry.time;
            entry.time += delta;
            if (entry.loop ? (int)(entry.time / Duration) > (int)(before / Duration) : before < Duration && entry.time >= Duration)
                entry.OnComplete();
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonGraphic : MonoBehaviour
    {
        public AnimationState AnimationState { get; } = new AnimationState();

        void Update() => AnimationState.Update(Time.deltaTime);
    }
}
