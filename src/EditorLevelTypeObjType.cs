/// <summary>
/// 目标格子的状态：NONE 未选择，SELECT 已选择棋子。
/// </summary>
public enum EditorLevelTypeObjType
{
	NONE = 0,
	//已选择
	SELECT,
}
