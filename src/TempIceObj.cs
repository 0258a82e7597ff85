using UnityEngine;

/// <summary>
/// 保存关卡时的临时冰块数据：冰块key和序号（0为锚点，1为被覆盖的格子）
/// </summary>
public class TempIceObj
{
	public string key;
	public int index;
}
