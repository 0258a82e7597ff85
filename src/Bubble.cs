/*
 * Draws a goal bubble: an icon for the goal object plus a count of up to three digits built from
 * digit sprites. SetBubbleStyle reads the object's type from DataManager and picks the icon from
 * sprite arrays held by GameController or PassLevel. SetBubbleNumber lays out the digits and then
 * starts BaseUIAnimation.BubbleAnimation. GuideEnhanceSprite raises every part above sorting order
 * 1000 for the guide overlay, and GuideRestoreSprite puts them back at 5 to 8, with the same
 * back-to-front order in both. On tiger levels Start shifts the bubble by half a unit.
 */
using UnityEngine;

public class Bubble : MonoBehaviour
{
    public GameObject BubbleSprite;
    public GameObject Number1;
    public GameObject Number2;
    public GameObject Number3;

    /// <summary>
    /// Indices 0 to 9 are the digits used for every position of a multi-digit count. Index 10 is
    /// used only when the count is a lone zero.
    /// </summary>
    public Sprite[] LNumber;

    //引导等级
    //引导提示，目标共5个物件，气泡背景层级为5，按照棋子层级5，道具层级6，棋子遮盖层级7，数字层级8 
    public GameObject _BG;

    public GameObject _BubbleSprite;

    public GameObject _NoBG;

    /// <summary>
    /// Each field is checked first, so a bubble prefab that lacks some parts still works.
    /// </summary>
    public void GuideRestoreSprite()
    {
        if (_BG)
        {
            _BG.GetComponent<SpriteRenderer>().sortingOrder = 5;
        }

        if (_BubbleSprite)
        {
            _BubbleSprite.GetComponent<SpriteRenderer>().sortingOrder = 6;
        }

        if (_NoBG)
        {
            _NoBG.GetComponent<SpriteRenderer>().sortingOrder = 7;
        }

        if (Number1)
        {
            Number1.GetComponent<SpriteRenderer>().sortingOrder = 8;
        }

        if (Number2)
        {
            Number2.GetComponent<SpriteRenderer>().sortingOrder = 8;
        }

        if (Number3)
        {
            Number3.GetComponent<SpriteRenderer>().sortingOrder = 8;
        }
    }

	/// <summary>
	/// Keeps the restore order, with background under icon under cover under digits, just shifted
	/// above 1000.
	/// </summary>
	public void GuideEnhanceSprite(){
		if(_BG){
			_BG.GetComponent<SpriteRenderer>().sortingOrder = 1001;
		}
		
		if(_BubbleSprite){
			_BubbleSprite.GetComponent<SpriteRenderer>().sortingOrder = 1002;
		}

		if(_NoBG){
			_NoBG.GetComponent<SpriteRenderer>().sortingOrder = 1003;
		}

		if(Number1){
			Number1.GetComponent<SpriteRenderer>().sortingOrder = 1004;
		}
		
		if(Number2){
			Number2.GetComponent<SpriteRenderer>().sortingOrder = 1004;
		}

		if(Number3){
			Number3.GetComponent<SpriteRenderer>().sortingOrder = 1004;
		}
	}

    private void Start()
    {
        if (LevelManager.Instance.levelTpye == LevelsType.TIGER)
        {
            // Applied once at start, so calling it again would move the bubble twice.
            transform.localPosition = transform.localPosition + new Vector3(0.5f, 0.5f, 0);
        }
    }

    void Update()
    {
    }

    public void SetBubbleStyle(string iBoxType, ObjType objType) {
        var iCandyType = 0;

        if (objType == ObjType.CANDY) {
            var isSpecial = DataManager.Instance.dDataGameObj[iBoxType]["special"];
            // Special candies take their icon from specialtype and are drawn at half scale. Note
            // the z scale here is 0.
            if (isSpecial == "Y") {
                iCandyType = int.Parse(DataManager.Instance.dDataGameObj[iBoxType]["specialtype"]);
                BubbleSprite.gameObject.GetComponent<SpriteRenderer>().sprite = PassLevel.action.lSpecialSprite[iCandyType - 1];
                BubbleSprite.transform.localScale = new Vector3(0.5f, 0.5f, 0);
            } else {
                iCandyType = int.Parse(DataManager.Instance.dDataGameObj[iBoxType]["type"]);
                BubbleSprite.gameObject.GetComponent<SpriteRenderer>().sprite = GameController.Instance.CandySprite[iCandyType - 1];
            }
        } else if (objType == ObjType.BARRIER) {
            // Barrier icons are shrunk to 0.7.
            BubbleSprite.transform.localScale = new Vector3(0.7f, 0.7f, 1);
            iCandyType = int.Parse(DataManager.Instance.dDataGameBarrier[iBoxType]["type"]);
            BubbleSprite.gameObject.GetComponent<SpriteRenderer>().sprite = GameController.Instance.BarrierSprite[iCandyType - 1];
        } else if (objType == ObjType.TOP) {
            iCandyType = int.Parse(DataManager.Instance.dDataGameTop[iBoxType]["type"]);
            BubbleSprite.gameObject.GetComponent<SpriteRenderer>().sprite = GameController.Instance.TopSprite[iCandyType - 1];
        } else if (objType == ObjType.ICE) {
            iCandyType = int.Parse(DataManager.Instance.dDataIce[iBoxType]["resType"]);

            // Ice resType 1 to 11 collapses to 1, and 12 to 22 collapses to 12. Example: resType
            // 15 becomes 12 and uses IceSprite[11]. Values above 22 pass through unchanged.
            if (iCandyType <= 11)
            {
                iCandyType = 1;
            }
            if (iCandyType > 11 && iCandyType <= 22)
            {
                iCandyType = 12;
            }

            BubbleSprite.gameObject.GetComponent<SpriteRenderer>().sprite = GameController.Instance.IceSprite[iCandyType - 1];
        }
    }

    /// <summary>
    /// All digits are hidden first, so digits left over from an earlier, longer count do not stay
    /// visible.
    /// </summary>
    public void SetBubbleNumber(int iNumber) {
        Number1.SetActive(false);
        Number2.SetActive(false);
        Number3.SetActive(false);

        // Negative counts display as 0.
        if (iNumber <= 0) {
            iNumber = 0;
        }

        // A single digit uses only Number3, centred.
        if (iNumber < 10) {
            if (iNumber == 0) {
                Number3.gameObject.GetComponent<SpriteRenderer>().sprite = LNumber[10];
            } else {
                Number3.gameObject.GetComponent<SpriteRenderer>().sprite = LNumber[iNumber];
            }

            Number3.transform.localPosition = new Vector3(-0.007f, 0.023f, 0);
            Number3.transform.localScale = new Vector3(1, 1, 1);
            Number3.SetActive(true);
        } else if(iNumber <= 99) {
            Number1.transform.localPosition = new Vector3(-0.08f, 0.023f, 0);
            Number2.transform.localPosition = new Vector3(0.08f, 0.023f, 0);
            Number1.transform.localScale = new Vector3(1, 1, 1);
            Number2.transform.localScale = new Vector3(1, 1, 1);
            Number1.gameObject.GetComponent<SpriteRenderer>().sprite = LNumber[iNumber / 10];
            Number2.gameObject.GetComponent<SpriteRenderer>().sprite = LNumber[iNumber % 10];
            Number1.SetActive(true);
            Number2.SetActive(true);
        } else {
            // Three digits use all three slots, narrowed to 0.8 width. Example: 123 gives 1, 2 and
            // 3. The layout assumes no more than three digits.
            Number1.transform.localPosition = new Vector3(-0.14f, 0.023f, 0);
            Number2.transform.localPosition = new Vector3(-0.022f, 0.023f, 0);
            Number3.transform.localPosition = new Vector3(0.102f, 0.023f, 0);
            Number1.transform.localScale = new Vector3(0.8f, 1, 1);
            Number2.transform.localScale = new Vector3(0.8f, 1, 1);
            Number3.transform.localScale = new Vector3(0.8f, 1, 1);
            Number1.gameObject.GetComponent<SpriteRenderer>().sprite = LNumber[iNumber / 100];
            Number2.gameObject.GetComponent<SpriteRenderer>().sprite = LNumber[(iNumber / 10) % 10];
            Number3.gameObject.GetComponent<SpriteRenderer>().sprite = LNumber[iNumber % 10];
            Number1.SetActive(true);
            Number2.SetActive(true);
            Number3.SetActive(true);
        }

        BaseUIAnimation.action.BubbleAnimation(gameObject);
    }
}
