/*
 * A picker tile: InitObj stores a game-object key and shows its candy sprite, where the table type
 * is 1-based. select sends that key to the slot registered in EditorLevelSelect.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditorLevelSelectObj : MonoBehaviour
{
    string Key;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void InitObj(string key)
    {
        Key = key;
        Image sp = GetComponent<Image>();

        int type = int.Parse(Singleton<DataManager>.Instance.dDataGameObj[key]["type"]);
        sp.sprite = GameController.Instance.CandySprite[type - 1];
    }

    public void select()
    {
        EditorLevelType.mEditorLevelType.LevelSelect.SetActive(false);
        EditorLevelSelect.mEditorLevelSelect.levelTypeObj.change(Key);

    }
}
