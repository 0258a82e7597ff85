/*
 * Spawns board effects under the candy layer. PlayParticularParticle loads a named prefab, places
 * it on a cell, sets its particle sorting order and schedules its destruction, and the named
 * effect helpers build their prefab names on top of it. Score bubbles also add their score to the
 * level total. The dropper and brush helpers tween objects supplied by the caller and destroy them
 * when the tween ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 棋盘特效：消除粒子、分数泡泡、传送门、蛋糕和派的特效，以及吸管和刷子道具的飞行。
/// 粒子按名字从 Resources 的 Prefabs/Effect/ 下加载，放在格子上，过一段时间销毁
/// </summary>
public class EffectSpawner : MonoBehaviour
{
	public static EffectSpawner spawn;

	public GameObject ScoreBubble;		//分数泡泡（子物体 score 上有 Text）

	//分数泡泡按棋子颜色着色（类型 1..6），其它为白色
	private Color[] ScoreColor = new Color[] {
		new Color(1f, 0.3f, 0.3f), new Color(1f, 0.6f, 0.1f), new Color(1f, 0.9f, 0.2f),
		new Color(0.4f, 0.9f, 0.3f), new Color(0.3f, 0.6f, 1f), new Color(0.8f, 0.4f, 1f) };

	void Awake()
	{
		spawn = this;
	}

	/// <summary>
	/// 在格子 (row, col) 上播放名为 name 的粒子，fTime 秒后销毁
	/// </summary>
	public GameObject PlayParticularParticle(string name, int row, int col, float fTime, int sortingOrder = 10)
	{
		// The name must match a prefab under Prefabs/Effect/.
		GameObject obj = Instantiate(Resources.Load("Prefabs/Effect/" + name)) as GameObject;
		obj.name = name;
		// worldPositionStays is false, so the row-column position is local to the board parent;
		// the effect gets a z offset of -1.
		obj.transform.SetParent(CandySpawner.spawn.CandyParent.transform, false);
		obj.transform.localPosition = Ulti.GetPositionByRowCol(row, col) + new Vector3(0, 0, -1);
		// Every particle renderer gets the same order, 10 by default, which is above the cells at
		// order 0.
		foreach (ParticleSystemRenderer particle in obj.GetComponentsInChildren<ParticleSystemRenderer>())
		{
			particle.sortingOrder = sortingOrder;
		}
		Destroy(obj, fTime);
		return obj;
	}

	/// <summary>
	/// 棋子消除的粒子，颜色按棋子类型
	/// </summary>
	public void PlayRemoveEffect(int row, int col, int iCandyType, float fTime)
	{
		// For example, type 3 loads "Remove3".
		PlayParticularParticle("Remove" + iCandyType, row, col, fTime);
	}

	/// <summary>
	/// 传送门的特效：type 1 入口，2 出口
	/// </summary>
	public void PlayDoorEffect(int row, int col, int type)
	{
		PlayParticularParticle("Door" + type, row, col, 1f);
	}

	/// <summary>
	/// 蛋糕被消除
	/// </summary>
	public void CakeAnimation(GameObject obj, int row, int col)
	{
		SoundController.Sound.playNow("obstacle_cake");
		PlayParticularParticle("Cake", row, col, 2f);
	}

	/// <summary>
	/// 派被消除，type 为派的类型（dDataGameObj.specialtype）
	/// </summary>
	public void PieAnimation(GameObject obj, int row, int col, int type)
	{
		PlayParticularParticle("Pie" + type, row, col, 2f);
	}

	/// <summary>
	/// 蛋糕聚合后飞向目标之前的特效
	/// </summary>
	public void GatherCakeAnimation(GameObject obj, int row, int col)
	{
		PlayParticularParticle("CakeGather", row, col, 2f);
	}

	/// <summary>
	/// 在格子上飘出这次消除得到的分数，并把它记入关卡分数
	/// </summary>
	public void CreateScoreBubble(int row, int col, int iScore, int iCandyType)
	{
		// Zero or negative scores add nothing and show no bubble.
		if (iScore <= 0)
		{
			return;
		}
		// The score is added to the level total here as well as shown.
		CalcScore.Instance.AddScore(iScore);
		GameObject obj = Instantiate(ScoreBubble) as GameObject;
		obj.name = "ScoreBubble";
		obj.transform.SetParent(CandySpawner.spawn.CandyParent.transform, false);
		Vector3 pos = Ulti.GetPositionByRowCol(row, col) + new Vector3(0, 0, -3);
		obj.transform.localPosition = pos;
		Text text = obj.transform.Find("score").GetComponent<Text>();
		text.text = "" + iScore;
		// Types 1 to 6 use ScoreColor[type-1], so type 2 uses ScoreColor[1]; other types keep the
		// prefab's text colour.
		if (iCandyType >= 1 && iCandyType <= 6)
		{
			text.color = ScoreColor[iCandyType - 1];
		}
		// The bubble rises 0.6 units over 0.8 s and is destroyed at 1 s, after the tween has
		// finished.
		obj.transform.DOLocalMove(pos + new Vector3(0, 0.6f, 0), 0.8f).SetEase(Ease.OutSine);
		Destroy(obj, 1f);
	}

	/// <summary>
	/// 吸管道具吸到棋子（Spine 的 use 事件）：开始把同色棋子吸走
	/// </summary>
	public void Createskill_dropper(CandyObj candy)
	{
		// The coroutine belongs to SkillLevel.action, so its lifetime follows that object and not
		// this spawner.
		SkillLevel.action.StartCoroutine(SkillLevel.action.DropperFlyCandy(candy));
	}

	/// <summary>
	/// 吸管的粒子沿着 waypoints 飞到同色棋子上，到达时消除它（mislaying：在地板上，消除时铺地板）
	/// </summary>
	public void Skill_dropperFly(GameObject par, Vector3[] waypoints, CandyObj candy, Vector3 pos, bool mislaying)
	{
		// The candy may already be gone after the 0.4 s flight; Unity's null check then skips it.
		// islaying is set before Destroy so that the removal sees it.
		par.transform.DOPath(waypoints, 0.4f, PathType.CatmullRom).SetEase(Ease.InSine).OnComplete(() =>
		{
			if (candy)
			{
				if (mislaying)
				{
					candy.candy.islaying = true;
				}
				candy.HideCellTips();
				candy.Destroy();
			}
			Destroy(par, 0.5f);
		});
	}

	/// <summary>
	/// 刷子道具：两把刷子分别横着、竖着扫过整行整列，扫完销毁
	/// </summary>
	public void CreateSkill_brush(GameObject rowBrush, GameObject colBrush, Vector3 rowStart, Vector3 colStart, Vector2 rowEnd, Vector2 colEnd)
	{
		SoundController.Sound.playNow("item_brush");
		rowBrush.transform.position = rowStart;
		colBrush.transform.position = colStart;
		// Each brush keeps its own start z while moving to its 2D end point over 0.8 s, and is
		// destroyed when its move completes.
		rowBrush.transform.DOMove(new Vector3(rowEnd.x, rowEnd.y, rowStart.z), 0.8f).SetEase(Ease.InOutSine).OnComplete(() =>
		{
			Destroy(rowBrush);
		});
		colBrush.transform.DOMove(new Vector3(colEnd.x, colEnd.y, colStart.z), 0.8f).SetEase(Ease.InOutSine).OnComplete(() =>
		{
			Destroy(colBrush);
		});
	}
}
