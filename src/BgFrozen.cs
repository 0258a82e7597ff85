/*
 * Applies a localized font to one label when the object starts, passing the first language color
 * twice; Update does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class BgFrozen : MonoBehaviour
{
    public Text PANDASKILLREMARK;
    void Start()
    {
        Singleton<DataManager>.Instance.SetLanguageFont(PANDASKILLREMARK, Singleton<DataManager>.Instance.LanguageColor[0], Singleton<DataManager>.Instance.LanguageColor[0], 0.0f, "PANDASKILLREMARK", "Public");
    }

    // Update is called once per frame
    void Update()
    {

    }
}
