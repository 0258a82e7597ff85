/// <summary>
/// 编辑器画笔的图层类型（地形、棋子、掉落棋子、技能、冰块、传送门、传送带、障碍、顶层）。
/// </summary>
public enum EditorObjType
{
	NONE = 0,
	//地形
	SUB,
	//棋子
	OBJ,
	//掉落棋子
	OBJDROP,
	//技能
	SKILL,
	//冰块
	ICE,
	//传送门
	TRANSFER,
	//传送带
	TRANSFER2,
	//障碍
	BARRIER,
	//顶层
	TOP,
}
