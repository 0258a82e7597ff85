// Stand-in for the Spine runtime (Esoteric Software, spine-csharp, namespace Spine): AnimationState with
// its tracks and Start/End/Complete/Event notifications, TrackEntry, Event/EventData, and a Skeleton
// that keeps only values (skin, bones, slots). There is no skeleton data and nothing is drawn: each
// animation lasts AnimationState.DefaultDuration seconds of simulated time (1 s); one that doesn't loop
// raises Complete and End when it runs out and leaves its track empty. The events named in
// AnimationState.Events for an animation (by default the "use" event of the "use" animation) are
// raised halfway through it.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class EventData
    {
        public EventData(string name) { Name = name; }
        public string Name { get; private set; }
        public int Int { get; set; }
        public float Float { get; set; }
        public string String { get; set; }
        public override string ToString() { return Name; }
    }

    public class Event
    {
        public Event(float time, EventData data) { Time = time; Data = data; }
        public EventData Data { get; private set; }
        public float Time { get; private set; }
        public int Int { get; set; }
        public float Float { get; set; }
        public string String { get; set; }
        public override string ToString() { return Data.Name; }
    }

    public class Animation
    {
        public Animation(string name, float duration) { Name = name; Duration = duration; }
        public string Name { get; private set; }
        public float Duration { get; set; }
        public override string ToString() { return Name; }
    }

    public class TrackEntry
    {
        public AnimationState State { get; internal set; }
        public int TrackIndex { get; internal set; }
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public float Delay { get; set; }
        public float Time { get; set; }
        public float TimeScale { get; set; } = 1f;
        /// <summary>
        /// Alpha is only stored here, while Spine weights the animation by it when the animation is
        /// applied.
        /// </summary>
        public float Alpha { get; set; } = 1f;
        public float Mix { get; set; } = 1f;
        public float EndTime { get { return Animation.Duration; } }
        public bool IsComplete { get { return Time >= Animation.Duration; } }
        internal TrackEntry next;

        public event AnimationState.StartEndDelegate Start;
        public event AnimationState.StartEndDelegate End;
        public event AnimationState.EventDelegate Event;
        public event AnimationState.CompleteDelegate Complete;

        internal void OnStart(AnimationState s, int i) { if (Start != null) Start(s, i); }
        internal void OnEnd(AnimationState s, int i) { if (End != null) End(s, i); }
        internal void OnEvent(AnimationState s, int i, Spine.Event e) { if (Event != null) Event(s, i, e); }
        internal void OnComplete(AnimationState s, int i, int loops) { if (Complete != null) Complete(s, i, loops); }

        public override string ToString() { return Animation == null ? "<none>" : Animation.Name; }
    }

    public class AnimationState
    {
        public delegate void StartEndDelegate(AnimationState state, int trackIndex);
        public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

        /// <summary>Seconds of simulated time every animation lasts (there is no skeleton data).</summary>
        public static float DefaultDuration = 1f;

        /// <summary>Spine events each animation raises halfway through, by animation name.</summary>
        public static readonly Dictionary<string, string[]> Events = new Dictionary<string, string[]>
        {
            { "use", new[] { "use" } },
        };

        readonly List<TrackEntry> tracks = new List<TrackEntry>();
        internal object Owner;

        public float TimeScale { get; set; } = 1f;

        public event StartEndDelegate Start;
        public event StartEndDelegate End;
        public event EventDelegate Event;
        public event CompleteDelegate Complete;

        public AnimationState() { }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex >= 0 && trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            // Any name is accepted and gets a new Animation lasting DefaultDuration, while Spine
            // looks the name up in the skeleton data and throws when it is missing.
            return SetAnimation(trackIndex, new Animation(animationName, DefaultDuration), loop);
        }

        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            if (animation == null) throw new ArgumentNullException("animation");
            TrackEntry entry = NewEntry(trackIndex, animation, loop);
            SetCurrent(trackIndex, entry);
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            return AddAnimation(trackIndex, new Animation(animationName, DefaultDuration), loop, delay);
        }

        public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
        {
            if (animation == null) throw new ArgumentNullException("animation");
            TrackEntry entry = NewEntry(trackIndex, animation, loop);
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
            {
                entry.Delay = delay > 0f ? delay : 0f;
                if (entry.Delay > 0f) { Expand(trackIndex); entry.Time = -entry.Delay; }
                SetCurrent(trackIndex, entry);
                return entry;
            }
            while (last.next != null) last = last.next;
            // A delay of 0 or less counts from the end of the animation before.
            entry.Delay = delay <= 0f ? Math.Max(0f, last.Animation.Duration + delay) : delay;
            last.next = entry;
            return entry;
        }

        public void ClearTracks()
        {
            for (int i = 0; i < tracks.Count; i++) ClearTrack(i);
        }

        public void ClearTrack(int trackIndex)
        {
            TrackEntry current = GetCurrent(trackIndex);
            if (current == null) return;
            tracks[trackIndex] = null;       // emptied first, so an End handler may set a new animation
            current.next = null;
            current.OnEnd(this, trackIndex);
            if (End != null) End(this, trackIndex);
        }

        /// <summary>Advances every track by delta seconds (scaled by TimeScale).</summary>
        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry e = tracks[i];
                if (e == null) continue;
                float prev = e.Time;
                e.Time += delta * e.TimeScale;
                if (e.Time < 0f) continue;       // still in its delay
                if (prev < 0f) prev = 0f;
                float dur = e.Animation.Duration;
                string[] names;
                Events.TryGetValue(e.Animation.Name, out names);
                if (dur <= 0f) dur = 1e-4f;
                {
                    int fromLoop = (int)(prev / dur);
                    int toLoop = e.Loop ? (int)(e.Time / dur) : 0;
                    bool stopped = false;
                    for (int k = fromLoop; k <= toLoop && !stopped; k++)
                    {
                        float loopStart = k * dur;
                        if (names != null && prev < loopStart + dur * 0.5f && e.Time >= loopStart + dur * 0.5f)
                            foreach (string n in names)
                            {
                                Raise(i, e, new Spine.Event(dur * 0.5f, new EventData(n)));
                                if (tracks.Count <= i || tracks[i] != e) { stopped = true; break; }
                            }
                        if (stopped) break;
                        if (prev < loopStart + dur && e.Time >= loopStart + dur)
                        {
                            e.OnComplete(this, i, k + 1);
                            if (Complete != null) Complete(this, i, k + 1);
                            if (tracks.Count <= i || tracks[i] != e) stopped = true;
                        }
                    }
                    if (stopped) continue;
                }
                if (tracks.Count <= i || tracks[i] != e) continue;
                if (e.next != null)
                {
                    if (e.Time >= e.next.Delay) SetCurrent(i, e.next);
                }
                else if (!e.Loop && e.Time >= dur)
                {
                    ClearTrack(i);
                }
            }
        }

        void Raise(int i, TrackEntry e, Spine.Event ev)
        {
            e.OnEvent(this, i, ev);
            if (Event != null) Event(this, i, ev);
        }

        /// <summary>Poses a skeleton: nothing to do without skeleton data.</summary>
        public bool Apply(Skeleton skeleton) { return true; }

        TrackEntry NewEntry(int trackIndex, Animation animation, bool loop)
        {
            return new TrackEntry { State = this, TrackIndex = trackIndex, Animation = animation, Loop = loop };
        }

        void Expand(int trackIndex)
        {
            while (tracks.Count <= trackIndex) tracks.Add(null);
        }

        void SetCurrent(int index, TrackEntry entry)
        {
            Expand(index);
            TrackEntry current = tracks[index];
            tracks[index] = entry;           // set first, so an End handler sees the new animation
            if (current != null)
            {
                current.next = null;
                current.OnEnd(this, index);
                if (End != null) End(this, index);
            }
            if (tracks[index] != entry) return;
            entry.OnStart(this, index);
            if (Start != null) Start(this, index);
        }

        public override string ToString()
        {
            List<string> names = new List<string>();
            foreach (TrackEntry e in tracks) if (e != null) names.Add(e.Animation.Name);
            return names.Count == 0 ? "<none>" : string.Join(", ", names);
        }
    }

    public class Skin
    {
        public Skin(string name) { Name = name; }
        public string Name { get; private set; }
        public override string ToString() { return Name; }
    }

    public class Bone
    {
        public Bone(string name) { Name = name; }
        public string Name { get; private set; }
        public float X { get; set; }
        public float Y { get; set; }
        public float Rotation { get; set; }
        public float ScaleX { get; set; } = 1f;
        public float ScaleY { get; set; } = 1f;
        /// <summary>
        /// The world position is just the local X and Y, with no parent bones, rotation or scale
        /// taken into account, while Spine computes it in UpdateWorldTransform.
        /// </summary>
        public float WorldX { get { return X; } }
        public float WorldY { get { return Y; } }
        /// <summary>
        /// This resets to zero position and rotation and unit scale, while Spine restores the setup
        /// values from the bone data.
        /// </summary>
        public void SetToSetupPose() { X = Y = Rotation = 0f; ScaleX = ScaleY = 1f; }
        public override string ToString() { return Name; }
    }

    public class Slot
    {
        public Slot(string name) { Name = name; }
        public string Name { get; private set; }
        public string AttachmentName { get; set; }
        public float R { get; set; } = 1f;
        public float G { get; set; } = 1f;
        public float B { get; set; } = 1f;
        public float A { get; set; } = 1f;
        /// <summary>
        /// This resets to white with no attachment, while Spine restores the setup colour and
        /// attachment from the slot data.
        /// </summary>
        public void SetToSetupPose() { R = G = B = A = 1f; AttachmentName = null; }
        public override string ToString() { return Name; }
    }

    /// <summary>A skeleton's values only: skin, colour, position, and bones and slots made on first lookup.</summary>
    public class Skeleton
    {
        readonly Dictionary<string, Bone> bones = new Dictionary<string, Bone>();
        readonly Dictionary<string, Slot> slots = new Dictionary<string, Slot>();

        public Skin Skin { get; set; }
        public float R { get; set; } = 1f;
        public float G { get; set; } = 1f;
        public float B { get; set; } = 1f;
        public float A { get; set; } = 1f;
        public float X { get; set; }
        public float Y { get; set; }
        public float ScaleX { get; set; } = 1f;
        public float ScaleY { get; set; } = 1f;
        public bool FlipX { get; set; }
        public bool FlipY { get; set; }
        public float Time { get; set; }

        /// <summary>
        /// A new Skin is made for any name, while Spine looks the name up in the skeleton data and
        /// throws when it is not found.
        /// </summary>
        public void SetSkin(string skinName) { Skin = skinName == null ? null : new Skin(skinName); }
        public void SetSkin(Skin newSkin) { Skin = newSkin; }

        public void SetToSetupPose() { SetBonesToSetupPose(); SetSlotsToSetupPose(); }
        public void SetBonesToSetupPose() { foreach (Bone b in bones.Values) b.SetToSetupPose(); }
        public void SetSlotsToSetupPose() { foreach (Slot s in slots.Values) s.SetToSetupPose(); }
        /// <summary>
        /// This is empty here, while Spine computes each bone's world transform from its parent
        /// chain.
        /// </summary>
        public void UpdateWorldTransform() { }
        public void Update(float delta) { Time += delta; }

        public Bone FindBone(string boneName)
        {
            if (boneName == null) return null;
            Bone b;
            // An unknown name creates a new bone, so a non-null name never gives null, while Spine
            // returns null for a bone it doesn't have.
            if (!bones.TryGetValue(boneName, out b)) bones[boneName] = b = new Bone(boneName);
            return b;
        }

        public Slot FindSlot(string slotName)
        {
            if (slotName == null) return null;
            Slot s;
            // As with bones, an unknown name makes a new slot instead of giving null as Spine
            // does.
            if (!slots.TryGetValue(slotName, out s)) slots[slotName] = s = new Slot(slotName);
            return s;
        }

        /// <summary>
        /// Any slot name and attachment name is taken, while Spine throws when the slot or the
        /// attachment is not found.
        /// </summary>
        public void SetAttachment(string slotName, string attachmentName)
        {
            Slot s = FindSlot(slotName);
            if (s != null) s.AttachmentName = attachmentName;
        }
    }
}
