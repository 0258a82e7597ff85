using UnityEngine;
using UnityEngine.UI;

public class ChinaSign1 : MonoBehaviour {
    public Text NumberText;
	// Use this for initialization
	void Start () {
		
	}

    /// <summary>
    /// A negative count is shown as x1. The index selects the boosters_icon_ sprite.
    /// </summary>
    public void SetSig(int index, int icount)
    {
        if (icount<0)
        {
            icount = 1;
        }
        NumberText.text = "x" + icount;
        GetComponent<Image>().sprite = Util.GetResourcesSprite("Img/ShowIcon/boosters_icon_" + index,284,200);
    }

    // Update is called once per frame
    void Update () {
		
	}
}
