using UnityEngine;

public class CloseImgScript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Forwards the close request to the skill panel.
    /// </summary>
    public void CloseSkill()
    {
        SkillLevel.action.CloseSkill();
    }
}
