/*
 * Board helpers. GetPositionByRowCol spaces cells CandySzie apart, so row 2, column 3 gives
 * (3·CandySzie, 2·CandySzie, 0). ListPlus builds a new list holding the candies of both lists plus
 * obj, each kept once in first-seen order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 棋盘工具
/// </summary>
public class Ulti
{
    //格子的本地坐标：第0行在最下面，第0列在最左边，(0,0) 格在原点（列*CandySzie，行*CandySzie，同 PassLevel 洗牌的落点）；
    //棋盘的父物体负责把棋盘放到屏幕上（游戏里 GameLogic 按关卡大小居中，编辑器里是场景里的位置）
    public static Vector3 GetPositionByRowCol(int row, int col)
    {
        return new Vector3(col * DataManager.CandySzie, row * DataManager.CandySzie, 0);
    }

    //合并两个列表，去掉重复，再加上 obj
    public static List<CandyObj> ListPlus(List<CandyObj> list1, List<CandyObj> list2, CandyObj obj)
    {
        List<CandyObj> list = new List<CandyObj>();
        for (int i = 0; i < list1.Count; i++)
        {
            if (!list.Contains(list1[i]))
            {
                list.Add(list1[i]);
            }
        }
        for (int i = 0; i < list2.Count; i++)
        {
            if (!list.Contains(list2[i]))
            {
                list.Add(list2[i]);
            }
        }
        // obj goes last unless either list already held it, so even a list1 with repeats yields no
        // duplicates.
        if (!list.Contains(obj))
        {
            list.Add(obj);
        }
        return list;
    }
}
