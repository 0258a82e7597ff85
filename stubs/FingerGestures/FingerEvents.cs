// Stand-in for FingerGestures (William Ravaine): the finger event types that its detectors send by
// SendMessage ("OnFingerDown", "OnFingerUp", "OnFingerMove"...), with their values only. Nothing here
// detects touches; whoever passes input on (the host) makes these events and sends them.
using UnityEngine;

public enum FingerMotionPhase { None = 0, Started, Updated, Ended }

public class FingerGestures : MonoBehaviour
{
    /// <summary>One finger on the screen.</summary>
    public class Finger
    {
        public Finger(int index) { Index = index; }
        public int Index { get; private set; }
        public bool IsDown { get; set; }
        public bool WasDown { get; set; }
        public Vector2 Position { get; set; }
        public Vector2 StartPosition { get; set; }
        public Vector2 PreviousPosition { get; set; }
        public Vector2 DeltaPosition { get { return Position - PreviousPosition; } }
        public float StartTime { get; set; }
        public bool IsMoving { get; set; }
        public override string ToString() { return "Finger" + Index; }
    }
}

public class FingerEvent
{
    public string Name { get; set; }
    public FingerGestures.Finger Finger { get; set; }
    public Vector2 Position { get; set; }
    public GameObject Selection { get; set; }
    public override string ToString() { return GetType().Name + " " + Position; }
}

public class FingerDownEvent : FingerEvent { }

public class FingerUpEvent : FingerEvent
{
    public float TimeHeldDown { get; set; }
}

public class FingerMotionEvent : FingerEvent
{
    public FingerMotionPhase Phase { get; set; }
    public float ElapsedTime { get; set; }
}
