/*
 * Builds a picker grid with one tile per non-empty key of the DataManager game-object table, and
 * remembers which level-type slot will receive the picked key. EditorLevelTypeObj.Select shows the
 * panel and registers itself in levelTypeObj. A tile's select then hides the panel and hands its
 * key to that slot.
 */
using UnityEngine;
using LitJson;
using System.Linq;

public class EditorLevelSelect : MonoBehaviour
{
    public static EditorLevelSelect mEditorLevelSelect;

    public GameObject mGameObj;

    GameObject ObjTmp;

    public EditorLevelTypeObj levelTypeObj;

    void Awake()
    {
        mEditorLevelSelect = this;
    }

    void Start()
    {
        var key = Singleton<DataManager>.Instance.dDataGameObj.Keys.ToArray();
        int j = 0;
        for (int i = 0; i < Singleton<DataManager>.Instance.dDataGameObj.Keys.Count; i++)
        {
            var key1 = key[i];
            // Skipped keys don't advance j, so the grid has no gaps.
            if (key1 == string.Empty)
                continue;

            ObjTmp = Instantiate(mGameObj);
            ObjTmp.transform.SetParent(transform, false);
            EditorLevelSelectObj mEditorLevelSelectObj = ObjTmp.GetComponent<EditorLevelSelectObj>();
            mEditorLevelSelectObj.InitObj(key1);

            if (j > 0)
            {
                // Eight tiles per row, 100 units apart: j = 9 gives column 1, row 1, so (-250,
                // 80).
                ObjTmp.transform.localPosition = new Vector3(-350 + 100 * (j % 8), 180 - 100 * (j / 8), 0);
            }
            else
            {
                ObjTmp.transform.localPosition = new Vector3(-350 + 100 * j, 180, 0);
            }

            j++;
        }
    }

    public void SetActive()
    {
        EditorLevelType.mEditorLevelType.LevelSelect.SetActive(false);
    }

	public void Select (EditorLevelTypeObj _levelTypeObj)
	{
        levelTypeObj = _levelTypeObj;
    }


    // Update is called once per frame
    void Update()
    {

    }
}
