/*
 * Wolf-level health display: Start shows LevelManager.wolfHp with a full bar, and SetBlood stores
 * a new health and bar fraction and redraws both.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 狼关的血条：狼剩下的血（数字和进度条），和打狼要消除的目标图标（lWolf，按目标的顺序）
/// </summary>
public class WolfUI : MonoBehaviour
{
	public GameObject[] lWolf;		//目标图标（SpriteRenderer）

	public Image Blood;				//血条（fillAmount）
	public Text BloodText;			//剩下的血

	private int iBlood;
	private float fBlood = 1f;

	void Start()
	{
		SetBlood(Singleton<LevelManager>.Instance.wolfHp, 1f);
	}

	/// <summary>
	/// 狼被打：剩下的血 iHp，血条的比例 fPercent
	/// </summary>
	public void SetBlood(int iHp, float fPercent)
	{
		iBlood = iHp;
		fBlood = fPercent;
		UpdateBlood();
	}

	/// <summary>
	/// 血条和数字显示成当前的血
	/// </summary>
	public void UpdateBlood()
	{
		// Negative health is clamped in the stored field too, so it shows as 0.
		if (iBlood < 0)
		{
			iBlood = 0;
		}
		BloodText.text = "" + iBlood;
		// The bar tweens to fBlood over 0.3 seconds with DOTween.
		Blood.DOFillAmount(fBlood, 0.3f);
	}
}
