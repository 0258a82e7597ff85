/*
 * Finds its GamePanelUI among its parents and compares its own GameObject with that panel's five
 * booster buttons to pick which stock to read. It then shows the count, or the plus sign when the
 * stock is zero or less.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 对局界面道具按钮上的数量（挂在 GamePanelUI 的 Gskill_xxx 上，按它是哪一个按钮取对应道具的库存）：
/// 有库存显示数量，没有了显示 +（点按钮去买）
/// </summary>
public class SkilliNumber : MonoBehaviour
{
	public Text iNumber;			//数量
	public GameObject Add;			//没有库存时的 +

	void Start()
	{
		Init();
	}

	/// <summary>
	/// 按库存刷新显示（用掉、买到时 GamePanelUI.ResetSkillIcon 调用）
	/// </summary>
	public void Init()
	{
		GamePanelUI panel = GetComponentInParent<GamePanelUI>();
		int iCount = 0;
		if (gameObject == panel.Gskill_spoon)
		{
			iCount = Singleton<UserManager>.Instance.getSkill_spoon(true);
		}
		else if (gameObject == panel.Gskill_dropper)
		{
			iCount = Singleton<UserManager>.Instance.getSkill_dropper(true);
		}
		else if (gameObject == panel.Gskill_brush)
		{
			iCount = Singleton<UserManager>.Instance.getSkill_brush(true);
		}
		else if (gameObject == panel.Gskill_xipai)
		{
			iCount = Singleton<UserManager>.Instance.getSkill_xipai(true);
		}
		else if (gameObject == panel.Gskill_cream)
		{
			iCount = Singleton<UserManager>.Instance.getSkill_cream(true);
		}
		iNumber.text = "" + iCount;
		iNumber.gameObject.SetActive(iCount > 0);
		// A GameObject matching none of the five buttons keeps iCount at 0 and so shows the plus
		// sign.
		Add.SetActive(iCount <= 0);
	}
}
