/*
 * Plays the Spine "add" animation once, and whenever a track entry ends, reinitializes the
 * skeleton and loops "static" on track 0.
 */
using UnityEngine;

public class player_pandaCs : MonoBehaviour
{
    void Start()
    {
        var skelet = GetComponent<Spine.Unity.SkeletonAnimation> ();
        skelet.Initialize (true);
        skelet.state.SetAnimation (0, "add", false);

        skelet.state.End += ( state , trackIndex) =>  {
			skelet.Initialize (false);
			skelet.state.SetAnimation (0, "static", true);
		};
    }

    // Update is called once per frame
    void Update()
    {

    }
}
