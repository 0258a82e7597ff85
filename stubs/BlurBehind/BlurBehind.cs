// Stand-in for BlurBehind (a camera image effect that blurs what is behind the UI): values only,
// nothing is blurred.
using UnityEngine;

public class BlurBehind : MonoBehaviour
{
    public enum Mode { Absolute, Relative }

    public Mode mode = Mode.Relative;
    public float radius = 2.5f;
    public int iterations = 1;
    public int downsample = 1;
}
