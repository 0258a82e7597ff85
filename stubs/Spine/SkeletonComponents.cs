// Stand-in for the Spine Unity runtime (Esoteric Software, spine-unity, namespace Spine.Unity):
// SkeletonRenderer, SkeletonAnimation and SkeletonGraphic as MonoBehaviours that keep a Skeleton's values
// and an AnimationState, advanced by the component's own Update over simulated time. Nothing is drawn.
// Initialize(true) starts over with a new Skeleton and AnimationState (handlers on the old state stay
// with it) and plays the starting animation, if one is set.
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        public string initialSkinName;
        public bool initialFlipX, initialFlipY;
        [NonSerialized] public bool valid;
        [NonSerialized] Skeleton _skeleton;
        [NonSerialized] object _skeletonOwner;

        public Skeleton skeleton
        {
            get { Initialize(false); return _skeleton; }
            set { _skeleton = value; _skeletonOwner = this; }
        }

        public Skeleton Skeleton { get { return skeleton; } }

        /// <summary>True while this component holds its own skeleton (a clone starts without one).</summary>
        protected bool IsInitialized { get { return valid && _skeleton != null && ReferenceEquals(_skeletonOwner, this); } }

        public virtual void Awake() { Initialize(false); }

        /// <summary>
        /// Unlike spine-unity, which builds the skeleton from the assigned SkeletonDataAsset and
        /// leaves the component invalid without one, this always marks it valid and makes a
        /// Skeleton with no data.
        /// </summary>
        public virtual void Initialize(bool overwrite)
        {
            if (!overwrite && IsInitialized) return;
            valid = true;
            _skeleton = new Skeleton();
            _skeletonOwner = this;
            if (!string.IsNullOrEmpty(initialSkinName)) _skeleton.SetSkin(initialSkinName);
            _skeleton.FlipX = initialFlipX;
            _skeleton.FlipY = initialFlipY;
        }

        public virtual void ClearState() { }

        /// <summary>
        /// Empty here, while in spine-unity LateUpdate rebuilds the skeleton's mesh each frame.
        /// </summary>
        public virtual void LateUpdate() { }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        public float timeScale = 1f;
        public bool loop;
        [SerializeField] protected string _animationName;
        [NonSerialized] AnimationState _state;

        public AnimationState state
        {
            get { Initialize(false); return _state; }
        }

        public AnimationState AnimationState { get { return state; } }

        /// <summary>The animation on track 0 (null when none); setting it plays that animation with `loop`.</summary>
        public string AnimationName
        {
            get
            {
                if (!IsInitialized) return _animationName;
                TrackEntry entry = _state.GetCurrent(0);
                return entry == null ? null : entry.Animation.Name;
            }
            set
            {
                if (!IsInitialized) { _animationName = value; return; }
                if (_animationName == value && _state.GetCurrent(0) != null && _state.GetCurrent(0).Animation.Name == value) return;
                _animationName = value;
                if (string.IsNullOrEmpty(value)) _state.ClearTrack(0);
                else _state.SetAnimation(0, value, loop);
            }
        }

        public override void Initialize(bool overwrite)
        {
            if (!overwrite && IsInitialized) return;
            base.Initialize(overwrite);
            _state = new AnimationState();
            _state.Owner = this;
            if (!string.IsNullOrEmpty(_animationName)) _state.SetAnimation(0, _animationName, loop);
        }

        public override void ClearState()
        {
            if (_state != null) _state.ClearTracks();
        }

        public virtual void Update()
        {
            Update(Time.deltaTime);
        }

        /// <summary>
        /// Only advances the AnimationState, while spine-unity also applies the state to the
        /// skeleton and updates its world transform.
        /// </summary>
        public virtual void Update(float deltaTime)
        {
            if (!IsInitialized) return;
            _state.Update(deltaTime * timeScale);
        }
    }

    public class SkeletonGraphic : MonoBehaviour
    {
        public string initialSkinName;
        public string startingAnimation;
        public bool startingLoop;
        public float timeScale = 1f;
        public bool freeze;
        public bool unscaledTime;
        public bool raycastTarget;
        public Color color = Color.white;
        [NonSerialized] Skeleton _skeleton;
        [NonSerialized] AnimationState _state;
        [NonSerialized] object _owner;

        bool IsInitialized { get { return _skeleton != null && ReferenceEquals(_owner, this); } }

        public bool IsValid { get { return IsInitialized; } }

        public Skeleton Skeleton
        {
            get { Initialize(false); return _skeleton; }
            set { Initialize(false); _skeleton = value; }
        }

        public AnimationState AnimationState
        {
            get { Initialize(false); return _state; }
        }

        public virtual void Awake() { Initialize(false); }

        /// <summary>
        /// Needs no SkeletonDataAsset here, unlike spine-unity.
        /// </summary>
        public virtual void Initialize(bool overwrite)
        {
            if (!overwrite && IsInitialized) return;
            _owner = this;
            _skeleton = new Skeleton();
            if (!string.IsNullOrEmpty(initialSkinName)) _skeleton.SetSkin(initialSkinName);
            _state = new AnimationState();
            _state.Owner = this;
            if (!string.IsNullOrEmpty(startingAnimation)) _state.SetAnimation(0, startingAnimation, startingLoop);
        }

        public void Clear() { _skeleton = null; _state = null; _owner = null; }

        public virtual void Update()
        {
            if (freeze) return;
            Update(unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
        }

        public virtual void Update(float deltaTime)
        {
            if (!IsInitialized) return;
            _state.Update(deltaTime * timeScale);
        }
    }
}
