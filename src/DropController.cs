/*
 * Settles a grid of pieces. FixedUpdate starts a pass whenever the previous pass has finished and
 * 0.02 s have gone by. Each pass pulls pieces straight down, spawns new ones into cells open
 * upward, sends pieces through paired portals, slides them diagonally past cells that cannot feed
 * from above, and moves them along function "1" transfer paths. Belt chains (function "2") rotate
 * only after a player move, once IEcheckUserMove has seen every piece settle and raised
 * isUserTransfer. The shared state is the [row, column] grids of CandySpawner, TopSpawner and
 * GribSpawner plus level data from LevelManager and DataManager, with row 0 as the bottom row.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class DropController : MonoBehaviour
{
    /// <summary>
    /// Set to this instance in Start. If more than one DropController runs Start, the last one
    /// wins.
    /// </summary>
    public static DropController Controlle;

    /// <summary>
    /// Raised by IEcheckUserMove once the board has settled after a player move. _DropAndSpawn
    /// clears it only when it actually runs the belts, so the belt step carries over from pass to
    /// pass until every piece is NORMAL and not shaking.
    /// </summary>
    public bool isUserTransfer = false;

    /// <summary>
    /// Time.time at which FixedUpdate last started a pass. Together with the 0.02 s check it keeps
    /// starts at least that far apart.
    /// </summary>
    public float time = 0;
    public float DELAY=0.2f;
    void Start()
    {
        Controlle = this;
    }

    /// <summary>
    /// True while no pass is running. FixedUpdate clears it before starting DropAndSpawn, and
    /// _DropAndSpawn sets it back on both of its exits, so two passes never overlap.
    /// </summary>
    public bool isDropEnd = true;
    /// <summary>
    /// Result of the latest whole-board check. It is used only inside _DropAndSpawn.
    /// </summary>
    bool isMove = true;
    /// <summary>
    /// Delays the pass by 0.01 s, then runs the whole pass at once.
    /// </summary>
    public IEnumerator DropAndSpawn ()
    {
        yield return new WaitForSeconds (0.01f);

        	
		_DropAndSpawn();	

  
    }

    /// <summary>
    /// One settling pass. The lenient whole-board check gates gravity and path movement. Any game
    /// state other than Playering ends the pass at once. The belt step runs only while
    /// isUserTransfer is raised and the strict check finds every piece NORMAL and not shaking.
    /// </summary>
    public void _DropAndSpawn()
    {
  
            isMove = isCanMove(false);

            // Leaving early still sets isDropEnd; without it FixedUpdate would never start another
            // pass.
            if(GameLogic.action.mGameState!=GameState.Playering){
              isDropEnd = true;
              return;
            }
			if (isMove && PassLevel.action.isRestChange==false)    //判断 是否可以有下落 或 消除
			{
				CandySpawner.spawn.ClearCandyDropObjArray();

				Drop();

                // Cells are indexed [row, column]. Here i runs over columns and j over rows.
                for(int i=0;i<Singleton< LevelManager >.Instance.GribVisibleSize.width;i++)    //从第一行（最下面一行）开始检查
                {
                    for(int j=0;j<Singleton< LevelManager >.Instance.GribVisibleSize.height;j++)    //从第一行（最下面一行）开始检查
                    {  
                        if(CandySpawner.spawn.CandyObjArray[j,i]!=null){
                            // Any piece in a remove state or in MOVE, or an active isWolfSkill,
                            // sets isMove to false.
                            if (CandySpawner.spawn.CandyObjArray[j,i].candy.State == CandyState.REMOVE 
                                || CandySpawner.spawn.CandyObjArray[j,i].candy.State == CandyState.REMOVING 
                                || CandySpawner.spawn.CandyObjArray[j,i].candy.State == CandyState.REMOVEEND 
                                || CandySpawner.spawn.CandyObjArray[j,i].candy.State == CandyState.MOVE 
                                || PassLevel.action.isWolfSkill) {
                                isMove = false;    
                            }
                        }             
                    }
                }

				// Moves pieces along function "1" transfer paths and fills empty path starts with
				// new pieces.
				checkHui();		                
				// A player move hands control to IEcheckUserMove, which later raises
				// isUserTransfer. Clearing isUserMove right after starting it keeps later passes
				// from starting a second poller for the same move.
				if (GameLogic.action.isUserMove)    
				{
					StartCoroutine (IEcheckUserMove ());     
					GameLogic.action.isUserMove = false;
				}

				
			}

			if (isUserTransfer)    
			{

				// The strict check also refuses any piece that is not NORMAL or is shaking, so
				// belts never rotate a piece that is still animating.
				isMove = isCanMove(true);
				if (isMove)    
				{
					isUserTransfer = false;
					UserMoveAction ();
					// Recomputed after the belts have moved their contents.
					isMove = isCanMove(false);
				} 
				else    
				{
					isMove = false;
				}
			}


        isDropEnd = true;

    }

    //检查所有掉落物是否已经停止掉落
    public bool isCanMove(bool isCheckMove = false)
    {


        // Board-wide check over every visible cell: any piece in REMOVE, MOVING, REMOVING,
        // REMOVEEND or WAIT makes the result false. In the default mode a piece in MOVE does not
        // block. An empty board gives true.
        bool b = true;
        for(int i=0;i<Singleton< LevelManager >.Instance.GribVisibleSize.width;i++)
        {
            for(int j=0;j<Singleton< LevelManager >.Instance.GribVisibleSize.height;j++)
            {
                if(CandySpawner.spawn.CandyObjArray[j,i]){
                    //如果有生成的掉落物处于 正在下落 状态      或    有生成的掉落物处于 正在消除 状态
                    if (CandySpawner.spawn.CandyObjArray[j,i].candy.State == CandyState.REMOVE 
                        || CandySpawner.spawn.CandyObjArray[j,i].candy.State == CandyState.MOVING 
                        || CandySpawner.spawn.CandyObjArray[j,i].candy.State == CandyState.REMOVING 
                        || CandySpawner.spawn.CandyObjArray[j,i].candy.State == CandyState.REMOVEEND 
                        || CandySpawner.spawn.CandyObjArray[j,i].candy.State == CandyState.WAIT) {
                            b = false;    //不能进行掉落或消除 操作
                            // continue skips the strict check for this cell; the result is already
                            // false.
                            continue;        
                    }
                }
                // With isCheckMove every piece must also be NORMAL and not shaking, which in
                // addition rejects MOVE and any other state.
                if(isCheckMove){
                    if(CandySpawner.spawn.CandyObjArray[j,i]){
                        if(CandySpawner.spawn.CandyObjArray[j,i].candy.State!=CandyState.NORMAL ||CandySpawner.spawn.CandyObjArray[j,i].candy.isShake){
                            b = false; 
                        }
                    }
                    
                }
                
            }
        }
           
        return b;            
    }

    //检测掉落物状态函数
    public IEnumerator IEcheckUserMove ()
    {
        // Polls every 0.01 s until no piece is removing, moving, waiting or shaking. On the first
        // still poll it calls Drop once more to fill the gaps the move left, yields once more and
        // leaves the loop. Only then is isUserTransfer raised, and the next _DropAndSpawn consumes
        // it.
        bool isCheck = true;
        while (isCheck) 
        {       
            isCheck = false;
            for (int i = 0; i < Singleton< LevelManager >.Instance.GribVisibleSize.width; i++) 
            {
                for (int j = 0; j < Singleton< LevelManager >.Instance.GribVisibleSize.height; j++) 
                {
                    if(CandySpawner.spawn.CandyObjArray[j,i]){
                      if (CandySpawner.spawn.CandyObjArray[j,i].candy.State == CandyState.REMOVE 
                        || CandySpawner.spawn.CandyObjArray[j,i].candy.State == CandyState.REMOVING 
                        || CandySpawner.spawn.CandyObjArray[j,i].candy.State == CandyState.REMOVEEND 
                        || CandySpawner.spawn.CandyObjArray[j,i].candy.State == CandyState.MOVE 
                        || CandySpawner.spawn.CandyObjArray[j,i].candy.State == CandyState.MOVING 
                        || CandySpawner.spawn.CandyObjArray[j,i].candy.State == CandyState.WAIT 
                        ||CandySpawner.spawn.CandyObjArray[j,i].candy.isShake                        
                        )
                      {
                        isCheck = true;    //有掉落物正在处于消除 或 下落 状态，则不允许进行掉落 或 消除 操作
                      }
                    }   
                }
            }

            if (!isCheck) 
            {
                Drop();	                              
            }
            // The yield sits inside the loop, so polling never spins within a single frame, not
            // even on the final round after Drop.
            yield return new WaitForSeconds (0.01f);
        }

        isUserTransfer = true;
    }


    public void UserMoveAction ()
    {
        // A reset in progress drops this belt step. The caller has already cleared isUserTransfer,
        // so the step is not retried.
        if (PassLevel.action.isRestChange) {
            return;
        }

        useTransfer ();

    }

    //掉落操作
    public void Drop ()
    {
         // Five passes in a fixed order: straight falls of existing pieces in every column,
         // spawning into empty cells open upward, portal moves, diagonal slides under stopper
         // cells, and diagonal slides under tops whose downmove is not Y.
         for (int i = 0; i < Singleton< LevelManager >.Instance.GribVisibleSize.width; i++)    //有格子被消掉
         {
             fallExistingByCol (i);    //则将其上方格子向下移动
         }

         for (int i = 0; i < Singleton< LevelManager >.Instance.GribVisibleSize.width; i++)     //从第一行（最下面一行）开始检查
         {
             // Counts spawns in this column during this pass. It restarts at 0 for each column, so
             // the first spawn gets 1. Example: empty rows 2 and 3, both open upward, give
             // createAndDropObjByPoint(1, 2, col) and then (2, 3, col).
             int createNum = 0;
            for (int j = 0; j < Singleton< LevelManager >.Instance.GribVisibleSize.height; j++)     //从第一行（最下面一行）开始检查
             {
                    // Cells with no grid object are holes and are never filled.
                    if(isNullGrid(j,i)){
                        continue;
                    }
                    if (CandySpawner.spawn.CandyObjArray[j,i] == null)    //如果该格子没有掉落物
                    {
                        // 要补充的格子 向上找 直到找到 不能补充的为止
                        bool isCansum = true;
                        for(int k=j;k<Singleton< LevelManager >.Instance.GribVisibleSize.height;k++) {

                            if(!isCanMove(k,i)) {
                                isCansum = false;
                                break;
                            }

                            if (TopSpawner.spawn.TopObjArray[k,i]) {

                                string _id = TopSpawner.spawn.TopObjArray[k,i].top.Key;
                                if (_id == "O") {
                                    isCansum = false;
                                    break;
                                }
                            }
                            
                            // At a cell holding a piece the walk ends here, before that cell's
                            // seam is checked.
                            if (CandySpawner.spawn.CandyObjArray[k,i]) {

                                if(CandySpawner.spawn.CandyObjArray[k,i].candy.State == CandyState.MOVE) {
                                    isCansum = false;        
                                }
                                break;
                            }
                            
                            // The seam between row k and row k+1 counts as closed when this cell's
                            // top has top1 or the top one row up has top2. Every vertical seam
                            // check in this class uses this pair.
                            TopObj toppp = TopSpawner.spawn.TopObjArray[k,i];    //创建掉落物所在点上的顶层物体对象
                            if(toppp) {
                                if(toppp.top1) {
                                    isCansum = false;
                                    break;
                                }
                            }
                            
                            if(k+1<Singleton< LevelManager >.Instance.GribVisibleSize.height) {
                                TopObj _top = TopSpawner.spawn.TopObjArray [k+1, i];
                                if(_top) {
                                    if(_top.top2) {
                                        isCansum = false;
                                        break;
                                    }                            
                                }
                            }
                        }
                        
                        if (isCansum) {
                            createNum ++;
                            StartCoroutine (CandySpawner.spawn.createAndDropObjByPoint (createNum, j, i));    //创建该掉落物(createnum是指在地图上的第几列)
                        }

                    }

             }
            
        }


         //掉落的第二次检查    1.      上一次检查是检查有目标 掉落方式（即下方没有掉落物与顶层物体（宝箱或冰块））
         //第二次检查 2.   检查有目标 掉落物 的 卡片  进行漏水操作
         //（即向下查找的路径上 能不能停留 
         //有目标掉落物时分两种情况
         //1）上下两个掉落物中（后者是目标掉落物）后者是生成后下落的  （这种情况  会向下查找  直到找到掉落物后者是 不能下落的 掉落物 与 其相连（无顶层物体）
         //2）上下两个目标掉落物上方是现存的且已检查掉落的 （这种情况下  若这两个目标掉落物能进行漏水操作 则会在原先基础上向下查找  直到找到掉落物后者是 不能下落的 掉落物 与 其相连（无顶层物体））
         
        for (int i = 0; i < Singleton< LevelManager >.Instance.GribVisibleSize.width; i++) {
            
            for (int j = 0; j < Singleton< LevelManager >.Instance.GribVisibleSize.height; j++) {

                if(isNullGrid(j,i)){
                    continue;
                }

                // Portal pass: from each empty playable cell it walks upward, passing over pieces,
                // until it reaches a cell that cannot move. If an "O" top comes first, Door is
                // called for that cell, which may be well above the empty cell j.
                if (CandySpawner.spawn.CandyObjArray[j,i] == null) {
                    
                    // 要补充的格子 向上找 直到找到 不能补充的为止
                    for(int k=j;k<Singleton< LevelManager >.Instance.GribVisibleSize.height;k++) {

                        if(!isCanMove(k,i)) {   //当 向上找到的第k个掉落物 还在移动或未检查时
                            break;
                        }
                        
                        if (TopSpawner.spawn.TopObjArray[k,i]) {

                            string _id = TopSpawner.spawn.TopObjArray[k,i].top.Key;
                            if (_id == "O") {
                                Door (k, i);
                                break;           //退出for循环
                            }

                        }                
                    }
                    
                }
                
            }
            
        }


        
        for (int i = 0; i < Singleton< LevelManager >.Instance.GribVisibleSize.width; i++) {
            

            for (int j = 0; j < Singleton< LevelManager >.Instance.GribVisibleSize.height; j++) {  

                if(isNullGrid(j,i)){
                    continue;
                }

                if (CandySpawner.spawn.CandyObjArray[j,i] == null)    //如果该格子没有掉落物
                { 
                    
                    // 要补充的格子 向上找 直到找到 不能补充的为止
                    for(int k=j;k<Singleton< LevelManager >.Instance.GribVisibleSize.height;k++) { //从第一行（最下面一行）开始检查

                        // Diagonal pass: walking up from the empty cell, the first cell that is a
                        // stopper gets DropFunctionMerge, which tries to feed the cell under it
                        // from the sides. A stopper is a hole, a piece whose iscanmovedown is not
                        // Y, a top whose downremove is not Y, a sub whose ismovedown is not Y, or
                        // a closed seam below the cell. A column open all the way up gets no call.
                        if(isNullGrid(k,i)) {
                            DropFunctionMerge (k, i);
                            break;
                        }
  
                        //检测掉落物能否往下掉落
                        string subKey = Singleton<LevelManager>.Instance.sub[k,i];
                        string _subKey = LevelManager.GetSubKeyByID(subKey);

                        if(CandySpawner.spawn.CandyObjArray[k,i]) { 
                            string _id = CandySpawner.spawn.CandyObjArray[k,i].candy.Key;
                            if(Singleton<DataManager>.Instance.dDataGameObj[_id]["iscanmovedown"]!="Y") {    //不允许往下漏水
                                DropFunctionMerge (k, i);
                                break;
                            }
                        }
                        
                        if(TopSpawner.spawn.TopObjArray[k,i]) {
                            string _id = TopSpawner.spawn.TopObjArray[k,i].top.Key;
                            if(Singleton<DataManager>.Instance.dDataGameTop[_id]["downremove"]!="Y") {    //不允许往下漏水
                                DropFunctionMerge (k, i);
                                break;
                            }  
                        }
                        
                        if(Singleton<DataManager>.Instance.dDataGameSub[_subKey]["ismovedown"]!="Y") { //不允许掉落物往下掉落    
                            DropFunctionMerge (k, i);
                            break;
                        }
                        
                        TopObj toppp = TopSpawner.spawn.TopObjArray[k,i];    //创建掉落物所在点上的顶层物体对象
                        if(toppp) {    
                            if(toppp.top2) {    //不允许掉落物往下掉落
                                DropFunctionMerge (k, i);
                                break;
                            }
                        }
                        
                        if(k-1>=0) {
                            TopObj _top = TopSpawner.spawn.TopObjArray [k-1, i];
                            if(_top) {
                                if(_top.top1) {    //不允许往下漏水
                                    DropFunctionMerge (k, i);
                                    break;
                                }                            
                            }
                        }
                    }
                    
                }
                
            }

        }

        // Final pass: in each column the lowest top whose downmove is not Y gets
        // DropFunctionMerge, so the cell under it can be fed diagonally. The break limits this to
        // one top per column.
        for (int i = 0; i < Singleton< LevelManager >.Instance.GribVisibleSize.width; i++) {
            for (int j = 0; j < Singleton< LevelManager >.Instance.GribVisibleSize.height; j++) {    //循环所有掉落物
                if(TopSpawner.spawn.TopObjArray[j,i]) {
                    TopObj toppp = TopSpawner.spawn.TopObjArray[j,i];
                    if(Singleton<DataManager>.Instance.dDataGameTop[toppp.top.Key]["downmove"]!="Y") {    //不允许往下漏水
                        DropFunctionMerge (j, i);
                        break;
                    }            
                }
            }            
        }
    }

    //检查下方子物体是否可以掉落过来
    public  bool isCanSupplement(int row,int col)
    {
        //检测掉落物能否往下掉落
        string subKey = Singleton<LevelManager>.Instance.sub[row,col];
        // Runs the same data checks as the tail of isCanMove(row, col): sub ismovedown, piece
        // iscanmovedown and top downmove must each be "Y". It has no piece-state check.
        // checkcanSupplement uses it to ask whether a diagonal source cell may give up a piece.
        string _subKey = LevelManager.GetSubKeyByID(subKey);
        if(Singleton<DataManager>.Instance.dDataGameSub[_subKey]["ismovedown"]!="Y") {
            return false;
        }
        
        if(CandySpawner.spawn.CandyObjArray[row,col]) { 
            string _id = CandySpawner.spawn.CandyObjArray[row,col].candy.Key;
            if(Singleton<DataManager>.Instance.dDataGameObj[_id]["iscanmovedown"]!="Y") {
                return false;
            }
        }
        
        if(TopSpawner.spawn.TopObjArray!= null && TopSpawner.spawn.TopObjArray[row,col]) {
            TopObj toppp = TopSpawner.spawn.TopObjArray[row,col];
            
            if(Singleton<DataManager>.Instance.dDataGameTop[toppp.top.Key]["downmove"]!="Y") {
                return false;
            }
            
        }

        return true;
        
    }
    //当掉落物正上方是掉落不动的掉落物,进行的漏水操作
    public void DropFunctionMerge (int j,int col)    //创建新掉落物后的第三次检查   若   目标掉落物 的   下一个对角线格子位置    可以掉入目标掉落物 则 进行掉落
    {
        // Tries to fill the cell one row below j from its upper diagonals; b and a record whether
        // a left or right slide happened. Example: j = 5 targets row 4. Row 4 must be below the
        // top row, because moveDownL and moveDownR read row 5 as the source row.
        bool b = false;
        bool a = false;
        
        int nextRow = j - 1;
        if (nextRow >= 0&&nextRow<Singleton< LevelManager >.Instance.GribVisibleSize.height - 1) {
            // A target that cannot move ends the attempt without trying lower rows.
            if(!isCanMove(nextRow,col)) {
                return;
            }

            // Random.Range(0, 1000) gives 0 to 999, so each side goes first half the time. Both
            // sides are always called, and the one called first gets the first chance at the cell.
            if (UnityEngine.Random.Range (0, 1000) < 500) {
                b = moveDownL(nextRow, col);
                a = moveDownR (nextRow, col);
            }
            else {
                a = moveDownR (nextRow, col);
                b = moveDownL(nextRow, col);
            }

            // When nothing slid and the target holds no piece, ismovel and ismover only test
            // whether a diagonal source could feed it, without moving anything. If neither could,
            // recursion moves the target down one row. It stops at row 0, at a cell that cannot
            // move, at a hole, or once a slide or a possible source is found.
            if(!b&&!a&&CandySpawner.spawn.CandyObjArray[nextRow, col] == null) {
                if(isNullGrid(nextRow,col)) {
                    return;
                }

                b = ismovel (nextRow, col) ;
                a = ismover (nextRow, col) ;

                if(!b&&!a) {
                    DropFunctionMerge(nextRow,col);    //否则 按原方向  查找     若没有找到 则 向上查找
                }
            }
        }


    }

    //当目标脚底下是顶层物体的检查
    public bool ismovel(int row,int col) {  //漏水顶层物体 = 1
        // Tests, without moving anything, whether the empty cell (row, col) could be fed from
        // (row+1, col-1). The four wall checks refuse only when both L-shaped routes are closed.
        // One route goes across then down: the column seam at row+1, then the vertical seam in
        // col. The other goes down then across: the vertical seam in col-1, then the column seam
        // at row. A column seam is closed by top3 on the right-hand cell's top or top4 on the
        // left-hand cell's top.
        if(isNullGrid(row,col)) {
         return false;
        }

        if(col - 1 <0) {
            return false;
        }
        if(row + 1 >= Singleton< LevelManager >.Instance.GribVisibleSize.height) {    //如果竖排格子数量 减1 小于 目标掉落物的row下标 或 目标掉落物 左边的格子小于0 或 目标掉落物下方格子不存在
            return false;
        }


         TopObj top1 = TopSpawner.spawn.TopObjArray[row + 1, col];
         TopObj top2 = TopSpawner.spawn.TopObjArray[row, col];
         // Both vertical seams are closed.
         if(top1&&top1.top2||top2&&top2.top1) {
        
        TopObj top5 = TopSpawner.spawn.TopObjArray[row + 1, col- 1];
        TopObj top6 = TopSpawner.spawn.TopObjArray[row, col - 1];
             if(top5&&top5.top2||top6&&top6.top1){
                        return false;
            }
        }
        TopObj top3 = TopSpawner.spawn.TopObjArray[row + 1, col- 1];
        TopObj top4 = TopSpawner.spawn.TopObjArray[row , col - 1];
    // The vertical seam in col-1 and the column seam at row+1 are both closed.
    if(top3&&top3.top2||top4&&top4.top1) {
        TopObj top9 = TopSpawner.spawn.TopObjArray[row + 1, col];
        TopObj top7 = TopSpawner.spawn.TopObjArray[row + 1, col- 1];
            if(top9&&top9.top3||top7&&top7.top4) {
                return false;
            }
        }
        TopObj top11 = TopSpawner.spawn.TopObjArray[row + 1, col];
        TopObj top10 = TopSpawner.spawn.TopObjArray[row, col];
        // The vertical seam in col and the column seam at row are both closed.
        if(top11&&top11.top2||top10&&top10.top1) {
            TopObj top12 = TopSpawner.spawn.TopObjArray[row , col];
            TopObj top13 = TopSpawner.spawn.TopObjArray[row , col- 1];
            if(top12&&top12.top3||top13&&top13.top4) {
                return false;
            }
        }
        TopObj top14 = TopSpawner.spawn.TopObjArray[row , col];
        TopObj top15 = TopSpawner.spawn.TopObjArray[row , col - 1];
		// Both column seams are closed.
		if(top14&&top14.top3||top15&&top15.top4) {
            TopObj top16 = TopSpawner.spawn.TopObjArray[row + 1 , col];
            TopObj top17 = TopSpawner.spawn.TopObjArray[row + 1 , col - 1];
            if(top16&&top16.top3||top17&&top17.top4) {
                return false;
            }
        }

        // Moves to the upper-left source cell; for example, target (3, 2) checks source (4, 1).
        col--;    //目标掉落物的左边格子（向左）
        row++;    //目标掉落物左边格子的 右上格子（漏水  检查）
        if(col>=0)
            return checkcanSupplement (row, col);
        return false;
    }

    /// <summary>
    /// Mirror of ismovel toward (row+1, col+1). The same column-seam rule applies, with col as the
    /// left-hand cell.
    /// </summary>
    public bool ismover(int row,int col) {
        if(isNullGrid(row,col)) {
         return false;
        }
        if(col + 1 >=Singleton< LevelManager >.Instance.GribVisibleSize.width) {
            return false;
        }

        if(row + 1 >= Singleton< LevelManager >.Instance.GribVisibleSize.height) {
            return false;
        }



         TopObj top1 = TopSpawner.spawn.TopObjArray[row + 1, col];
         TopObj top2 = TopSpawner.spawn.TopObjArray[row, col];
         if(top1&&top1.top2||top2&&top2.top1) {
        
        TopObj top5 = TopSpawner.spawn.TopObjArray[row + 1, col+ 1];
        TopObj top6 = TopSpawner.spawn.TopObjArray[row, col + 1];
             if(top5&&top5.top2||top6&&top6.top1){
                return false;
             }
        }
        TopObj top3 = TopSpawner.spawn.TopObjArray[row + 1, col+ 1];
        TopObj top4 = TopSpawner.spawn.TopObjArray[row , col + 1];
    if(top3&&top3.top2||top4&&top4.top1) {
        TopObj top9 = TopSpawner.spawn.TopObjArray[row + 1, col];
        TopObj top7 = TopSpawner.spawn.TopObjArray[row + 1, col+ 1];
            if(top9&&top9.top4||top7&&top7.top3) {
                return false;
            }
        }
        TopObj top11 = TopSpawner.spawn.TopObjArray[row + 1, col];
        TopObj top10 = TopSpawner.spawn.TopObjArray[row, col];
        if(top11&&top11.top2||top10&&top10.top1) {
            TopObj top12 = TopSpawner.spawn.TopObjArray[row , col];
            TopObj top13 = TopSpawner.spawn.TopObjArray[row , col+ 1];
            if(top12&&top12.top4||top13&&top13.top3) {
                return false;
            }
        }
        TopObj top14 = TopSpawner.spawn.TopObjArray[row , col];
        TopObj top15 = TopSpawner.spawn.TopObjArray[row , col + 1];
		if(top14&&top14.top4||top15&&top15.top3) {
            TopObj top16 = TopSpawner.spawn.TopObjArray[row + 1 , col];
            TopObj top17 = TopSpawner.spawn.TopObjArray[row + 1 , col + 1];
            if(top16&&top16.top4||top17&&top17.top3) {
                return false;
            }
        }

        // The source is the upper-right cell; for example, target (3, 2) checks (4, 3).
        row++;
        col++;
        if(col<Singleton< LevelManager >.Instance.GribVisibleSize.width)
            return checkcanSupplement (row, col);
        return false;
    }

    /// <summary>
    /// Answers whether a diagonal source cell can supply a piece. Once isCanSupplement passes, an
    /// occupied source counts whatever the piece's state. An empty source counts if walking up its
    /// column through movable cells reaches a NORMAL piece before any closed seam. Failing that, it
    /// counts when the column is open upward with no "O" top and the first piece met, if any, is
    /// not in MOVE.
    /// </summary>
    public bool checkcanSupplement(int row,int col) {

        if(!isCanSupplement (row, col)) {
            return false;
        }

        CandyObj candy = CandySpawner.spawn.CandyObjArray[row, col];

        //如果左上 或右上有物体 则随机掉落
        if(candy) {
            return true;
        }    

        if(candy==null)
        {
            if(isNullGrid(row,col)) {
                return false;
            }

            for(int k=row;k<Singleton< LevelManager >.Instance.GribVisibleSize.height;k++) { //从第一行（最下面一行）开始检查
                if(!isCanMove(k,col)) {   //当 向上找到的第k个掉落物 还在移动或未检查时
                    break;
                }
                TopObj top1  = null;
                if(k + 1<Singleton< LevelManager >.Instance.GribVisibleSize.height) {

                   top1  = TopSpawner.spawn.TopObjArray[k+1,col];
                }
                TopObj top2 = TopSpawner.spawn.TopObjArray[k,col];
                if(top1&&top1.top2||top2&&top2.top1) {    //不允许掉落物往下掉落
                    return false;
                }
                if(CandySpawner.spawn.CandyObjArray[k,col]) {
                    if(CandySpawner.spawn.CandyObjArray[k,col].candy.State == CandyState.NORMAL) {
                        return true;
                    }
                    break;
                }  
            }
        }
        
        // 要补充的格子 向上找 直到找到 不能补充的为止
        if(CandySpawner.spawn.CandyObjArray[row,col] == null) {
            // Second walk repeats the spawn test from Drop: no cell that cannot move and no "O"
            // top on the way, and the first piece, if any, not in MOVE.
            bool isCan = true;
            for(int i=row;i<Singleton< LevelManager >.Instance.GribVisibleSize.height;i++) { //从第一行（最下面一行）开始检查

                if(!isCanMove(i,col)) {
                    isCan = false;
                    break;
                }
                
                if (TopSpawner.spawn.TopObjArray[i,col]) {
                    string _id = TopSpawner.spawn.TopObjArray[i,col].top.Key;
                    if (_id == "O") {
                        isCan = false;
                        break;          

                    }
                }
                
                if(CandySpawner.spawn.CandyObjArray[i,col]) {

                    if(CandySpawner.spawn.CandyObjArray[i,col].candy.State == CandyState.MOVE) {
                        isCan = false;        
                    }
                    break;
                }

            }

            if(isCan) {
                return true;
            }
        }
        return false;
    }

    //当目标左下格子可以掉落下来
    public bool moveDownL(int row,int col) {



        // Slides the upper-left piece into the empty cell (row, col). The source cell must be
        // movable, at least one L-shaped route around the walls must be open (the same four checks
        // as ismovel), and the piece must not be in MOVE, REMOVING or WAIT. Returns true only when
        // DropTo was called. The caller has to keep row+1 inside the grid, which DropFunctionMerge
        // does.
        if(isNullGrid(row,col)) {
            return false;
        }

        if(CandySpawner.spawn.CandyObjArray[row,col]!=null) {
            return false;
        }

        if(col - 1 >= 0) {

            if(!isCanMove(row+1,col-1)) {
                return false;
            }

            TopObj top1 = TopSpawner.spawn.TopObjArray[row + 1, col];
            TopObj top2 = TopSpawner.spawn.TopObjArray[row, col];
            if(top1&&top1.top2||top2&&top2.top1) {
                
                TopObj top5 = TopSpawner.spawn.TopObjArray[row + 1, col- 1];
                TopObj top6 = TopSpawner.spawn.TopObjArray[row, col - 1];
                if(top5&&top5.top2||top6&&top6.top1){
                    return false;
                }
            }
            TopObj top3 = TopSpawner.spawn.TopObjArray[row + 1, col- 1];
            TopObj top4 = TopSpawner.spawn.TopObjArray[row , col - 1];
            if(top3&&top3.top2||top4&&top4.top1) {
                TopObj top9 = TopSpawner.spawn.TopObjArray[row + 1, col];
                TopObj top7 = TopSpawner.spawn.TopObjArray[row + 1, col- 1];
                if(top9&&top9.top3||top7&&top7.top4) {
                    return false;
                }
            }
            TopObj top11 = TopSpawner.spawn.TopObjArray[row + 1, col];
            TopObj top10 = TopSpawner.spawn.TopObjArray[row, col];
            if(top11&&top11.top2||top10&&top10.top1) {
                TopObj top12 = TopSpawner.spawn.TopObjArray[row , col];
                TopObj top13 = TopSpawner.spawn.TopObjArray[row , col- 1];
                if(top12&&top12.top3||top13&&top13.top4) {
                    return false;
                }
            }
             TopObj top14 = TopSpawner.spawn.TopObjArray[row , col];
             TopObj top15 = TopSpawner.spawn.TopObjArray[row , col - 1];
            if(top14&&top14.top3||top15&&top15.top4) {
                TopObj top16 = TopSpawner.spawn.TopObjArray[row + 1 , col];
                TopObj top17 = TopSpawner.spawn.TopObjArray[row + 1 , col - 1];
                if(top16&&top16.top3||top17&&top17.top4) {
                    return false;
                }
            }       
            
            if(CandySpawner.spawn.CandyObjArray[row + 1, col - 1] != null) {    //如果掉落物左上 格子 的掉落物 是中止性掉落物     
                if (CandySpawner.spawn.CandyObjArray[row + 1, col - 1].candy.State == CandyState.MOVE || CandySpawner.spawn.CandyObjArray[row + 1, col - 1].candy.State == CandyState.REMOVING || CandySpawner.spawn.CandyObjArray[row + 1, col - 1].candy.State == CandyState.WAIT) { //如果 左上 掉落物 移动中  正在等待消除  
                    return false;    
                }   

                CandySpawner.spawn.CandyObjArray[row + 1, col - 1].candy.binclinedDrop = true;    //斜着落下
                CandySpawner.spawn.CandyObjArray[row + 1, col - 1].DropTo (row, col);    //该掉落物 向下移动
                return true;

            }
        }

        return false;
    }

    /// <summary>
    /// Pulls existing pieces straight down in one column. For each empty playable cell, from the
    /// bottom up, it walks upward through movable cells and stops before crossing a closed seam.
    /// The first piece met is dropped into the empty cell if it is NORMAL, and left where it is
    /// otherwise. Example: rows 1 and 2 empty and a NORMAL piece at row 3 with no walls gives
    /// DropTo(1, col).
    /// </summary>
    public void fallExistingByCol (int col)
    {
         //对任意一列的掉落物
         for (int i = 0; i < Singleton< LevelManager >.Instance.GribVisibleSize.height; i++)     //第一行（最下面一行）开始检查
         {
            CandyObj candy = CandySpawner.spawn.CandyObjArray[i,col];
            if (candy == null)    //如果格子是空格子
             {
                if(isNullGrid(i,col)) {
                    continue;
                }
                 //要补充的格子 向上找      直到找到 不能补充掉落物的格子为止
                        for(int row=i;row<Singleton< LevelManager >.Instance.GribVisibleSize.height;row++)     //第一行（最下面一行）开始检查
                        {
                            
                            // A cell that cannot move ends the walk, for example one whose piece
                            // is in MOVE or whose sub forbids falling, so nothing above it is
                            // pulled through.
                            if(!isCanMove(row,col))     //也是上一列继续往下落       //当 向上找到的第k个掉落物 还在移动或未检查时
                                break;

                            // For a piece the seam below it is checked; for an empty cell the seam
                            // above it.
                            if(CandySpawner.spawn.CandyObjArray[row,col])     // 如果 要补充的格子  向上找 直到找到掉落物  
                            {
                                TopObj _top = TopSpawner.spawn.TopObjArray [row, col];
                                if (_top) 
                                {
                                    if (_top.top2)    //如果该物体上方是顶层物体2  则停止对该格子物体上方物体的查找
                                        break;
                                }
                                if(row-1>=0)
                                {
                                    TopObj _top1 = TopSpawner.spawn.TopObjArray [row-1, col];
                                    if (_top1) 
                                    {
                                        if (_top1.top1)    //如果该物体下方是顶层物体1  则停止对该格子物体上方物体的查找
                                            break;
                                    }
                                }
                            }
                            else
                            {
                                TopObj _top = TopSpawner.spawn.TopObjArray [row, col];    //如果 要补充的格子  向上找 没有找到掉落物
                                if (_top) 
                                {
                                    if (_top.top1)    //如果该物体下方是顶层物体1  则停止对该格子物体上方物体的查找
                                        break;
                                }
                                
                                if(row+1<Singleton< LevelManager >.Instance.GribVisibleSize.height)
                                {
                                    TopObj _top1 = TopSpawner.spawn.TopObjArray [row+1, col];    
                                    if (_top1) 
                                    {
                                        if (_top1.top2)    //如果该物体上方是顶层物体2  则停止对该格子物体上方物体的查找
                                            break;
                                    }
                                }
                            }

                            if (CandySpawner.spawn.CandyObjArray[row,col])    //如果找到掉落物
                            {
                                if(CandySpawner.spawn.CandyObjArray[row,col].candy.State == CandyState.NORMAL){    //如果该掉落物为非检查掉落状态
                                    CandySpawner.spawn.CandyObjArray[row,col].DropTo (i, col);    //该掉落物向下掉落  第row行
                                }
         
                                break;                                    
                            }   
                        }
                         
                 
             }
            
         }

    }

    /// <summary>
    /// Mirror of moveDownL that takes the piece from the upper-right cell (row+1, col+1). The walls
    /// are checked with col as the left-hand cell of each column seam.
    /// </summary>
    public bool moveDownR(int row, int col)
    {   if(isNullGrid(row,col)) {
            return false;
        }

        if(CandySpawner.spawn.CandyObjArray[row,col]!=null) {
            return false;
        }

        if(col + 1 < Singleton< LevelManager >.Instance.GribVisibleSize.width) {


            if(!isCanMove(row+1,col+1)) {
                return false;
            }

            TopObj top1 = TopSpawner.spawn.TopObjArray[row + 1, col];
            TopObj top2 = TopSpawner.spawn.TopObjArray[row, col];
            if(top1&&top1.top2||top2&&top2.top1) {
                
                TopObj top5 = TopSpawner.spawn.TopObjArray[row + 1, col+ 1];
                TopObj top6 = TopSpawner.spawn.TopObjArray[row, col + 1];
                if(top5&&top5.top2||top6&&top6.top1){
                    return false;
                }
            }
            TopObj top3 = TopSpawner.spawn.TopObjArray[row + 1, col+ 1];
            TopObj top4 = TopSpawner.spawn.TopObjArray[row , col + 1];
            if(top3&&top3.top2||top4&&top4.top1) {
                TopObj top9 = TopSpawner.spawn.TopObjArray[row + 1, col];
                TopObj top7 = TopSpawner.spawn.TopObjArray[row + 1, col+ 1];
                if(top9&&top9.top4||top7&&top7.top3) {
                    return false;
                }
            }
            TopObj top11 = TopSpawner.spawn.TopObjArray[row + 1, col];
            TopObj top10 = TopSpawner.spawn.TopObjArray[row, col];
            if(top11&&top11.top2||top10&&top10.top1) {
                TopObj top12 = TopSpawner.spawn.TopObjArray[row , col];
                TopObj top13 = TopSpawner.spawn.TopObjArray[row , col+ 1];
                if(top12&&top12.top4||top13&&top13.top3) {
                    return false;
                }
            }
            TopObj top14 = TopSpawner.spawn.TopObjArray[row , col];
            TopObj top15 = TopSpawner.spawn.TopObjArray[row , col + 1];
            if(top14&&top14.top4||top15&&top15.top3) {
                TopObj top16 = TopSpawner.spawn.TopObjArray[row + 1 , col];
                TopObj top17 = TopSpawner.spawn.TopObjArray[row + 1 , col + 1];
                if(top16&&top16.top4||top17&&top17.top3) {
                    return false;
                }
            }         


             if(CandySpawner.spawn.CandyObjArray[row + 1, col + 1] != null) {    //如果掉落物右上 格子 的掉落物 是中止性掉落物       
                if (CandySpawner.spawn.CandyObjArray[row + 1, col + 1].candy.State == CandyState.MOVE || CandySpawner.spawn.CandyObjArray[row + 1, col + 1].candy.State == CandyState.REMOVING || CandySpawner.spawn.CandyObjArray[row + 1, col + 1].candy.State == CandyState.WAIT) {    //如果 右上 掉落物 移动中  正在等待消除   
                    return false;    
                }
                
                CandySpawner.spawn.CandyObjArray[row + 1, col + 1].candy.binclinedDrop = true;    //斜着落下     
                CandySpawner.spawn.CandyObjArray[row + 1, col + 1].DropTo (row, col);   //该掉落物 向下移动
                return true;
            }
            
        }

        return false;
    }


    /// <summary>
    /// A cell is a hole when GribSpawner holds no cell object there. Drop and the slide helpers use
    /// this to skip holes.
    /// </summary>
    public bool isNullGrid(int row,int col) {
        
        if(GribSpawner.spawn.CellObjArray[row, col] != null) {
            return false;
       }

        return true;
    }
    //如果该格子没有掉落物  并且  顶层没有顶层物体  或有顶层物体但该顶层物体允许进行掉落  或 没有中止性掉落物 在该掉落物的顶层物体上
    public bool isCanMove(int row, int col)     //上一列继续往下落       
    {  
        // A cell is movable when its piece, if any, is not in MOVE, REMOVE, REMOVING or WAIT and
        // is not high-shaking, and its sub, piece and top data all allow moving down (each must be
        // "Y"). Only the state check is inside the try: an exception there is logged with the
        // indexes, and the data checks still run.
        try {       
            if(CandySpawner.spawn.CandyObjArray[row, col]) {
                if (CandySpawner.spawn.CandyObjArray[row, col].candy.State == CandyState.MOVE || CandySpawner.spawn.CandyObjArray[row, col].candy.State == CandyState.REMOVE || CandySpawner.spawn.CandyObjArray[row, col].candy.State == CandyState.REMOVING || CandySpawner.spawn.CandyObjArray[row, col].candyObjAnim.IsHighShaking|| CandySpawner.spawn.CandyObjArray[row, col].candy.State == CandyState.WAIT) {
                    return false;        
                }    
            }  
        }    catch (System.Exception err) 
        {
            Debug.Log(" row == "+ row + "   col === " + col + " err :" + err);
        }

         //检测掉落物能否往下掉落
        string subKey = Singleton<LevelManager>.Instance.sub[row,col];
        string _subKey = LevelManager.GetSubKeyByID(subKey);
        if(Singleton<DataManager>.Instance.dDataGameSub[_subKey]["ismovedown"]!="Y") {
            return false;
        }
        
        if(CandySpawner.spawn.CandyObjArray[row,col]) { 
            string _id = CandySpawner.spawn.CandyObjArray[row,col].candy.Key;
            if(Singleton<DataManager>.Instance.dDataGameObj[_id]["iscanmovedown"]!="Y") {
                return false;
            }
        }
        
        if(TopSpawner.spawn.TopObjArray!= null && TopSpawner.spawn.TopObjArray[row,col]) {
            TopObj toppp = TopSpawner.spawn.TopObjArray[row,col];
            
            if(Singleton<DataManager>.Instance.dDataGameTop[toppp.top.Key]["downmove"]!="Y") {
                return false;
            }
            
        }
        return true;
    }



    /// <summary>
    /// Starts a pass when none is running, more than 0.02 s have passed since the last start, and
    /// the spawner's grid exists. A missing PassLevel or a reset in progress pauses everything.
    /// </summary>
    public void FixedUpdate() {    

      if(PassLevel.action==null)
            return;
        if(PassLevel.action.isRestChange)
            return;
      if (isDropEnd &&Time.time>time+.02f &&CandySpawner.spawn!= null && CandySpawner.spawn.CandyObjArray !=null) {    //判断 是否可以有下落或消除
          time = Time.time;
          isDropEnd = false;
          StartCoroutine(DropAndSpawn());
        }  

    }
    //传送门
    public void Door(int mrow,int mcol) {

        
        // Portal move into the exit cell (mrow, mcol). LevelManager.top holds a link for each
        // portal cell and GetTopIndexByID turns it into an index, so an exit pairs with the "I"
        // cells that share that index. The scan goes column by column from the bottom, and the
        // first entrance whose piece is NORMAL, not high-shaking and allowed to move down is used.
        if(CandySpawner.spawn.CandyObjArray[mrow,mcol]) {    //若掉落物正下方格子有掉落物 则
            return;
        }
        
        string links = Singleton< LevelManager >.Instance.top[mrow, mcol];    //获得掉落物所在格子的顶层物体的来源id
        string linkId = LevelManager.GetTopIndexByID(links);

        for(int i=0;i<Singleton< LevelManager >.Instance.GribVisibleSize.width;i++) {
            for(int j=0;j<Singleton< LevelManager >.Instance.GribVisibleSize.height;j++) {
                
                if(TopSpawner.spawn.TopObjArray[j,i]) {
                    string _id = TopSpawner.spawn.TopObjArray[j,i].top.Key;
                    string links1 = Singleton< LevelManager >.Instance.top[j, i];    //获得掉落物所在格子的顶层物体id
                    string linkId1 = LevelManager.GetTopIndexByID(links1);
                    
                    // The first matching entrance sends its piece to the exit; DropTo marks the
                    // exit as occupied, so the search ends there.
                    if(_id=="I"&& linkId1==linkId && CandySpawner.spawn.CandyObjArray[j,i] && CandySpawner.spawn.CandyObjArray[j,i].candy.State == CandyState.NORMAL && !CandySpawner.spawn.CandyObjArray[j,i].candyObjAnim.IsHighShaking && Singleton<DataManager>.Instance.dDataGameObj[CandySpawner.spawn.CandyObjArray[j,i].candy.Key]["iscanmovedown"]=="Y") {

                        
                            // The exit cell gets effect variant 2 and the entrance gets variant 1.
                            EffectSpawner.spawn.PlayDoorEffect(mrow,mcol,2);
                            EffectSpawner.spawn.PlayDoorEffect(j, i,1);
                            CandySpawner.spawn.CandyObjArray[j,i].DropTo (mrow, mcol);
                            // Refills the entrance column at once, since its piece has just left.
                            fallExistingByCol (i);
                            return;
                    }
                    
                }
                
            }
        }

    }

    //传送带
    public void useTransfer ()
    {
         
        // Every visible cell's transfer entry is an "id#state" string, and Split('#')[1] throws
        // when the '#' is missing. Each cell whose id has function "2" and whose state is "1"
        // starts a belt chain, which is handed to Transfer.
        for (int col = 0; col < Singleton< LevelManager >.Instance.GribVisibleSize.width; col++)     //从第一行（最下面一行）开始检查
         {
            for (int row = 0; row < Singleton< LevelManager >.Instance.GribVisibleSize.height; row++)     //从第一行（最下面一行）开始检查
            {  
                string links = Singleton< LevelManager >.Instance.transfer[row, col];
                string __id = links.Split('#')[0].ToString();

                string __sta = links.Split('#')[1].ToString();

                if(Singleton<DataManager>.Instance.dDataGameTransfer[__id]["function"]=="2"&&__sta=="1"){
                    Transfer(row,col);
                }

            }
       }





         

    }
    /// <summary>
    /// Rotates a belt chain by one step, and only when the start cell holds a piece. From the start
    /// it follows each function "2" cell's id to the next cell. The chain ends at a cell with state
    /// "2" or an id outside the table. The end cell's piece, barrier and top are lifted out, every
    /// other cell's contents move one cell along, and the lifted contents wrap to the start.
    /// Example: chain A, B, C sends C to A, B to C and A to B.
    /// </summary>
    public void Transfer(int row, int col) {


        if(CandySpawner.spawn.CandyObjArray[row, col]){
            List<Vector2> group = new List<Vector2>();
            group.Add(new Vector2(row,col));
            // group grows while it is being iterated, so this loop follows the chain until no step
            // is appended.
            for(int i=0;i<group.Count;i++){
                Vector2 vector2 = group[i];
                int row1 = (int)vector2.x;
                int col1 = (int)vector2.y;
                string links = Singleton< LevelManager >.Instance.transfer[row1, col1];
                string __id = links.Split('#')[0].ToString();
                string __sta = links.Split('#')[1].ToString();
                // A cell with state "2" stays in the chain as its last cell but adds no successor.
                if(Singleton<DataManager>.Instance.dDataGameTransfer[__id]["function"]=="2"&&__sta!="2"){
                    // Each id is one step: row+1 for CDL, CDR2 and LVDU; row-1 for CUR, CUL2 and
                    // LVUD; col+1 for CUL, CDL2 and LHLR; col-1 for CDR, CUR2 and LHRL.
                    if(__id=="CDL") {
                        group.Add(new Vector2(row1+1,col1));
                    } else if(__id=="CDR") {
                        group.Add(new Vector2(row1,col1-1));
                    } else if(__id=="CUL") {
                        group.Add(new Vector2(row1,col1+1));
                    } else if(__id=="CUR") {
                        group.Add(new Vector2(row1-1,col1));
                    }else if(__id=="CDL2") {
                        group.Add(new Vector2(row1,col1+1));
                    } else if(__id=="CDR2") {
                        group.Add(new Vector2(row1+1,col1));
                    } else if(__id=="CUL2") {
                        group.Add(new Vector2(row1-1,col1));
                    } else if(__id=="CUR2") {
                        group.Add(new Vector2(row1,col1-1));
                    }else if(__id=="LHLR") {
                        group.Add(new Vector2(row1,col1+1));
                    } else if(__id=="LHRL") {
                        group.Add(new Vector2(row1,col1-1));
                    } else if(__id=="LVUD") {
                        group.Add(new Vector2(row1-1,col1));
                    } else if(__id=="LVDU") {
                        group.Add(new Vector2(row1+1,col1));
                    }
                }
            }

            if(group.Count<1)
                return;

            Vector2 startV = group[0];
            Vector2 endV = group[group.Count-1];
            int startRow = (int)startV.x;
            int startCol = (int)startV.y;
            int endRow = (int)endV.x;
            int endCol = (int)endV.y;


            // The end cell's slots are cleared first, so the shift below has room to move into.
            // Its belt is read but stays in the array and only animates.
            CandyObj dropOne = CandySpawner.spawn.CandyObjArray[endRow, endCol];
            CandySpawner.spawn.CandyObjArray[endRow,endCol] = null;


            BarrierObj barrier = GribSpawner.spawn.BarrierArray[endRow,endCol];
            GribSpawner.spawn.BarrierArray[endRow,endCol] = null;

            TopObj topObj = TopSpawner.spawn.TopObjArray[endRow,endCol];
            TopSpawner.spawn.TopObjArray[endRow,endCol] = null;

            BeltObj belt = GribSpawner.spawn.BeltArray[endRow,endCol];

            if(dropOne) {

                // Marked MOVE right away, so per-cell checks such as isCanMove treat it as busy
                // while it wraps to the start.
                dropOne.candy.State = CandyState.MOVE;
            }
            List<Vector2> group1 = new List<Vector2>();
            for(int i=0;i<group.Count;i++){
                group1.Add(new Vector2(group[i].x,group[i].y));
            }

            // Works backward from the cell before the end, so each cell is moved only after the
            // cell ahead of it has been handled. An empty cell passes its null forward directly,
            // which clears the next slot.
            for(int i=group1.Count-2;i>=0;i--){
                if(CandySpawner.spawn.CandyObjArray[(int)group1[i].x,(int)group1[i].y]) {
                    CandySpawner.spawn.CandyObjArray[(int)group1[i].x,(int)group1[i].y].DropTo2 ((int)group1[i+1].x, (int)group1[i+1].y);
                }else {
                    CandySpawner.spawn.CandyObjArray[(int)group1[i+1].x,(int)group1[i+1].y] = CandySpawner.spawn.CandyObjArray[(int)group1[i].x,(int)group1[i].y];
                    CandySpawner.spawn.CandyObjArray[(int)group1[i].x,(int)group1[i].y] = null;
                }
                if(GribSpawner.spawn.BarrierArray[(int)group1[i].x,(int)group1[i].y]) {
                    GribSpawner.spawn.BarrierArray[(int)group1[i].x,(int)group1[i].y].DropTo ((int)group1[i+1].x, (int)group1[i+1].y);
                }
                if(TopSpawner.spawn.TopObjArray[(int)group1[i].x,(int)group1[i].y]) {
                    TopSpawner.spawn.TopObjArray[(int)group1[i].x,(int)group1[i].y].DropTo ((int)group1[i+1].x, (int)group1[i+1].y);
                }
                BeltObj belt1 = GribSpawner.spawn.BeltArray[(int)group1[i].x,(int)group1[i].y];
                belt1.PlayMove();
            }

            if(dropOne) {
                dropOne.DropTo3(startRow,startCol);
            }

            if(barrier) {
                barrier.DropTo2(startRow,startCol);
            }

            if(topObj) {
                topObj.DropTo2(startRow,startCol);
            }
            if(belt) {
                belt.PlayMove ();
            }

        }
    }

    /// <summary>
    /// Bounds-checked read of the piece grid: any row or column outside the visible size gives null
    /// rather than an index error.
    /// </summary>
    public CandyObj getTransferByRowAndCol(int row ,int col) {

        if(row<0 || row>= Singleton<LevelManager>.Instance.GribVisibleSize.height ||col<0 ||col >= Singleton<LevelManager>.Instance.GribVisibleSize.width) {
            return null;
        }
        return CandySpawner.spawn.CandyObjArray[row,col];
    }
    /// <summary>
    /// Moves pieces along one function "1" path that starts at (row, col). It follows JU (row+1),
    /// JD (row-1), JL (col-1) and JR (col+1) while the next cell is also function "1". Each cell
    /// whose id differs from the previous one, that is each turn, is recorded in group. The path is
    /// then reversed into group2, end first. Each empty cell pulls the nearest upstream piece with
    /// DropTo5, and empty cells with nothing left upstream get newly spawned pieces sent down the
    /// path.
    /// </summary>
    public void checkHui(int row ,int col) {

        List<Vector2> group = new List<Vector2>();
        List<Vector2> group1 = new List<Vector2>();    
        group1.Add(new Vector2(row,col));
        // preId holds the previous cell's id. The start cell is never counted as a turn because
        // preId is still empty there.
        string preId = string.Empty;
        for(int i=0;i<group1.Count;i++){
            int row1 = (int)group1[i].x;
            int col1 = (int)group1[i].y;
            // Only the id part of the entry is read on the path; the state part is ignored.
            string links = Singleton< LevelManager >.Instance.transfer[row1, col1];
            string __id = links.Split('#')[0].ToString();
            if(Singleton<DataManager>.Instance.dDataGameTransfer[__id]["function"]=="1"){
                Vector2 findDown = new Vector2(-1,-1);
                if(__id=="JU") {
                    findDown = new Vector2(row1+1,col1);
                } else if(__id=="JD") {
                    findDown = new Vector2(row1-1,col1);
                } else if(__id=="JL") {
                    findDown = new Vector2(row1,col1-1);
                } else if(__id=="JR") {
                    findDown = new Vector2(row1,col1+1);
                }
                string links2 = Singleton< LevelManager >.Instance.transfer[(int)findDown.x,(int)findDown.y];
                string __id2 = links2.Split('#')[0].ToString();
                // A step is taken only when the next cell is also function "1", so the path ends
                // at the first cell whose arrow leads out of the path.
                if(Singleton<DataManager>.Instance.dDataGameTransfer[__id2]["function"]=="1") {
                    if(preId!=string.Empty && preId !=__id)
                        group.Add(new Vector2(row1,col1));
                    preId=__id;
                    group1.Add(findDown);
                }
            }
        }

        List<Vector2> group2 = new List<Vector2>();

        // group2 lists the path's end first and the start cell last.
        for(int i=group1.Count-1;i>=0;i--){
            group2.Add(group1[i]);
        }


        // First pass: for each empty cell, starting from the end, search upstream for the first
        // piece. jj counts the cells walked, including the empty one, and big collects the turns
        // passed. Example: group2 = [E, D, C] with E and D empty and a NORMAL piece at C gives
        // C.DropTo5(E, turns among E to C, 3). A non-NORMAL piece met on the way ends checkHui at
        // once.
        for(int i=0;i<group2.Count;i++){
            if(CandySpawner.spawn.CandyObjArray[(int)group2[i].x,(int)group2[i].y] == null){

                List<Vector2> big = new List<Vector2>();
                int jj=0;
                for(int k=i;k<group2.Count;k++){
                    for(int j=0;j<group.Count;j++){
                        if(group[j].x==group2[k].x) {
                            if(group[j].y==group2[k].y) {
                                big.Add(group2[k]);
                            }
                        }
                    }

                    jj++;
                    if(CandySpawner.spawn.CandyObjArray[(int)group2[k].x,(int)group2[k].y]){
                        if(CandySpawner.spawn.CandyObjArray[(int)group2[k].x,(int)group2[k].y].candy.State!=CandyState.NORMAL) {
                            return;
                        }
                        CandySpawner.spawn.CandyObjArray[(int)group2[k].x,(int)group2[k].y].DropTo5 (group2[i],big, jj);
                        break;
                    }
                }

            }
        }


        // Second pass: llj is taken as i - 1 whenever it is still -1 at an empty cell. An empty
        // cell with any piece upstream ends the method, so spawning happens only for empty cells
        // with nothing left upstream.
        int llj = -1;
        for(int i=0;i<group2.Count;i++){
            if(CandySpawner.spawn.CandyObjArray[(int)group2[i].x,(int)group2[i].y] == null){
                if(llj ==-1)
                {
                    llj = i -1;
                }
                List<Vector2> big = new List<Vector2>();
                int jj=0;
                for(int k=i;k<group2.Count;k++){
                    for(int j=0;j<group.Count;j++){
                        if(group[j].x==group2[k].x) {
                            if(group[j].y==group2[k].y) {
                                big.Add(group2[k]);
                            }
                        }
                    }

                    jj++;
                    if(CandySpawner.spawn.CandyObjArray[(int)group2[k].x,(int)group2[k].y]){
                        jj=0;
                        return;
                    }
                }

                // The new piece starts at row start.row - spans in the start cell's column.
                // DropTo5 gets group2.Count - i + spans, which equals group2.Count - llj. Example:
                // Count 5 with the first empty cell at i = 2 gives llj = 1. Then i = 2 spawns at
                // start row - 1 with 4, and i = 3 spawns at start row - 2 with 4.
                int spans  = i - llj;

                if(spans>=1) {
                    Vector3 createPosition = Ulti.GetPositionByRowCol((int)group2[group2.Count-1].x-(i-llj),(int)group2[group2.Count-1].y);
                    // StartCoroutine runs createAndDropObjByPoint up to its first yield before
                    // returning, and the next line reads the new piece from the grid cell straight
                    // away.
                    StartCoroutine(CandySpawner.spawn.createAndDropObjByPoint (createPosition, (int)group2[i].x,(int)group2[i].y));
                    CandySpawner.spawn.CandyObjArray[(int)group2[i].x,(int)group2[i].y].DropTo5 (group2[i],big, group2.Count-i + spans);
                }
            }
        }
    }
    /// <summary>
    /// Starts every function "1" cell whose state is "1". A NORMAL piece there runs checkHui(row,
    /// col) for its path, and an empty cell gets a new piece created at its own position. A piece
    /// in any other state is left for a later pass. As in useTransfer, each transfer entry must
    /// contain '#'.
    /// </summary>
    public void checkHui() {

        for (int col = 0; col < Singleton< LevelManager >.Instance.GribVisibleSize.width; col++)    
        {
            for (int row = 0; row < Singleton< LevelManager >.Instance.GribVisibleSize.height; row++)    
            {
                string links = Singleton< LevelManager >.Instance.transfer[row, col];
                string __id = links.Split('#')[0].ToString();
                string __sta = links.Split('#')[1].ToString();
                if(Singleton<DataManager>.Instance.dDataGameTransfer[__id]["function"]=="1"&&__sta=="1"){
                    if(CandySpawner.spawn.CandyObjArray[row, col] && CandySpawner.spawn.CandyObjArray[row, col].candy.State == CandyState.NORMAL){
                        checkHui(row,col);
                    }else if(CandySpawner.spawn.CandyObjArray[row, col] == null){
                        Vector3 createPosition = Ulti.GetPositionByRowCol(row,col);
                        StartCoroutine(CandySpawner.spawn.createAndDropObjByPoint (createPosition, row,col));
                    }
                }
            }
        }
    }
} 
