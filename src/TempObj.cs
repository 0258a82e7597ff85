using UnityEngine;

/// <summary>
/// 保存关卡时的临时数据：一个格子的物体key和它在多格物体中的序号（0为锚点）
/// </summary>
public class TempObj
{
	public string key;
	public int index;
}
