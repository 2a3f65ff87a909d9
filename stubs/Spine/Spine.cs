// Stand-in for the Spine runtime (Spine, Spine.Unity, Spine.Unity.Modules): no skeleton file is read, so a
// skeleton has no bones and every named animation counts as present with no length. A SkeletonAnimation
// advances its AnimationState each frame: a non-looping animation completes on the next frame (raising
// Complete on its TrackEntry and on the state) and the animation queued after it takes over (raising End).
// Looping animations never complete. src/Spine holds the game's own part of the runtime (interfaces, enums).
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public delegate void TrackEntryDelegate(TrackEntry trackEntry);
    public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

    public class Animation
    {
        public Animation(string name) { Name = name; }
        public string Name { get; }
        public string name { get { return Name; } }
        public float Duration { get; set; }
    }

    public class Event { }

    public class Bone { }

    public class AtlasPage { }

    public class ExposedList<T> : List<T> { }

    public class SkeletonData
    {
        public ExposedList<Animation> Animations { get; } = new ExposedList<Animation>();
    }

    public class Skeleton
    {
        public Skeleton(SkeletonData data) { Data = data; }
        public SkeletonData Data { get; }

        /// <summary>Null: the skeleton has no bones.</summary>
        public Bone FindBone(string boneName) { return null; }
    }

    /// <summary>Mixes change nothing: animations have no length to blend.</summary>
    public class AnimationStateData
    {
        public float defaultMix;

        public void SetMix(string fromName, string toName, float duration) { }
    }

    public class TrackEntry
    {
        internal TrackEntry(int trackIndex, Animation animation, bool loop, float delay)
        {
            TrackIndex = trackIndex;
            Animation = animation;
            Loop = loop;
            Delay = delay;
        }

        public int TrackIndex { get; }
        public Animation Animation { get; }
        public Animation animation { get { return Animation; } }
        public bool Loop { get; set; }
        public float Delay { get; set; }
        public float TrackTime { get; set; }
        internal bool completed;

        public event TrackEntryDelegate Complete;
        public event TrackEntryDelegate End;

        internal void OnComplete() { Complete?.Invoke(this); }
        internal void OnEnd() { End?.Invoke(this); }
    }

    public class AnimationState
    {
        private readonly SortedDictionary<int, TrackEntry> current = new SortedDictionary<int, TrackEntry>();
        private readonly Dictionary<int, Queue<TrackEntry>> queued = new Dictionary<int, Queue<TrackEntry>>();

        public AnimationState(AnimationStateData data) { Data = data; }

        public AnimationStateData Data { get; }
        public float TimeScale { get; set; } = 1f;

        public event TrackEntryDelegate Complete;
        public event TrackEntryDelegate End;
        public event TrackEntryEventDelegate Event;

        /// <summary>True for any named animation: no skeleton file tells which ones the skeleton has.</summary>
        public bool HasAnimation(string animationName) { return !string.IsNullOrEmpty(animationName); }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            queued.Remove(trackIndex);
            if (current.TryGetValue(trackIndex, out TrackEntry old))
                Ended(old);
            var entry = new TrackEntry(trackIndex, new Animation(animationName), loop, 0f);
            current[trackIndex] = entry;
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var entry = new TrackEntry(trackIndex, new Animation(animationName), loop, delay);
            if (!current.ContainsKey(trackIndex))
                current[trackIndex] = entry;
            else
            {
                if (!queued.TryGetValue(trackIndex, out Queue<TrackEntry> queue))
                    queued[trackIndex] = queue = new Queue<TrackEntry>();
                queue.Enqueue(entry);
            }
            return entry;
        }

        public void ClearTracks()
        {
            current.Clear();
            queued.Clear();
        }

        /// <summary>Advances every track by delta seconds times TimeScale.</summary>
        public void Update(float delta)
        {
            delta *= TimeScale;
            if (delta <= 0f)
                return;
            foreach (int track in new List<int>(current.Keys))
            {
                if (!current.TryGetValue(track, out TrackEntry entry))
                    continue;
                entry.TrackTime += delta;
                if (entry.Loop || entry.completed || entry.TrackTime < entry.Delay + entry.Animation.Duration)
                    continue;
                entry.completed = true;
                entry.OnComplete();
                Complete?.Invoke(entry);
                if (current.TryGetValue(track, out TrackEntry still) && still == entry
                    && queued.TryGetValue(track, out Queue<TrackEntry> queue) && queue.Count > 0)
                {
                    Ended(entry);
                    current[track] = queue.Dequeue();
                }
            }
        }

        private void Ended(TrackEntry entry)
        {
            entry.OnEnd();
            End?.Invoke(entry);
        }
    }
}

namespace Spine.Unity
{
    public class MeshGenerator { }

    public class AtlasAsset : ScriptableObject
    {
        public string m_atlasText;
        public Material[] materials;

        public void Clear() { }
        public void GetAtlas() { }
    }

    public class SkeletonDataAsset : ScriptableObject
    {
        public byte[] skeletonData;
        public AtlasAsset[] atlasAssets;
        public float scale = 0.01f;
        private SkeletonData data;
        private AnimationStateData stateData;

        public static SkeletonDataAsset CreateRuntimeInstance(byte[] skeletonDataFile, AtlasAsset[] atlasAssets, bool initialize, float scale)
        {
            var asset = CreateInstance<SkeletonDataAsset>();
            asset.skeletonData = skeletonDataFile;
            asset.atlasAssets = atlasAssets;
            asset.scale = scale;
            if (initialize)
                asset.GetSkeletonData(true);
            return asset;
        }

        public void Clear()
        {
            data = null;
            stateData = null;
        }

        public SkeletonData GetSkeletonData(bool quiet) { return data ?? (data = new SkeletonData()); }
        public AnimationStateData GetAnimationStateData() { return stateData ?? (stateData = new AnimationStateData()); }
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        [System.NonSerialized] public Skeleton skeleton = new Skeleton(new SkeletonData());

        public virtual void Initialize(bool overwrite)
        {
            if (skeletonDataAsset != null)
                skeleton = new Skeleton(skeletonDataAsset.GetSkeletonData(false));
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        [System.NonSerialized] public AnimationState state = new AnimationState(new AnimationStateData());

        public override void Initialize(bool overwrite)
        {
            base.Initialize(overwrite);
            state.ClearTracks();
        }

        public void ClearState() { state.ClearTracks(); }

        private void Update() { state.Update(Time.deltaTime); }
    }

    public static class SkeletonExtensions
    {
        /// <summary>The bone's place in the world: bones stand at their skeleton's origin.</summary>
        public static Vector3 GetWorldPosition(this Bone bone, Transform spineGameObjectTransform) { return spineGameObjectTransform.position; }
    }
}

namespace Spine.Unity.Modules
{
    public class SlotBlendModes : MonoBehaviour
    {
        public Material multiplyMaterialSource;
        public Material screenMaterialSource;

        public void Refresh() { }
    }
}
