/*
 * Builds and maintains the board of candy objects, decides the outcome of a player's swap, and
 * sets sprite sorting orders for guide cells. CandyInit runs in two passes. First,
 * CandyInstantiate with no key writes planned keys into _CandyObjArray, and b_CandyObjArray makes
 * GetMapKey read that grid. Then, if RemoveControlle.Controlle.CheckStalemate gives a usable
 * result, the same method called with a key creates the real objects in CandyObjArray. The refill
 * coroutines pick keys against the CandyDropObjArray scratch grid, which ClearCandyDropObjArray
 * must allocate first. RuleChecker sends skill pairs to SkillSwitch and otherwise swaps or
 * trial-swaps through SwapCandyPosition; CandyProcess passes accepted matches to RemoveControlle
 * once the move animation ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CandySpawner : MonoBehaviour 
{
	public GameObject GuideParent;

	public static CandySpawner spawnShuffle;
		
	/// <summary>
	/// Live board indexed [row, col], with GribVisibleSize.height rows and width columns. CandyInit
	/// allocates it, every spawn method writes its new CandyObj here, and GetMapKey reads it while
	/// b_CandyObjArray is false.
	/// </summary>
	[HideInInspector]
	public CandyObj [,]CandyObjArray;
	
	/// <summary>
	/// Scratch keys for refill picks, the same shape as the board. ClearCandyDropObjArray allocates
	/// it empty, the first createAndDropObjByPoint overload writes each pick into it, and
	/// GetDropTmpKey reads it, treating null or empty entries as "ERROR".
	/// </summary>
	[HideInInspector]
	public string [,]CandyDropObjArray;
	
	/// <summary>
	/// Set while CandyInit plans the layout, so GetMapKey reads the planned strings in
	/// _CandyObjArray instead of live objects. CandyInit clears it only on success, so an early
	/// return leaves it set.
	/// </summary>
	[HideInInspector]
	public bool b_CandyObjArray = false;
	
	/// <summary>
	/// Planned key for each cell during CandyInit. It stays null where a cell gets no candy: cells
	/// that were skipped, or cells whose create-candy setting is "G". The second pass instantiates
	/// only the non-null entries.
	/// </summary>
	[HideInInspector]
	public string [,]_CandyObjArray;
	/// <summary>
	/// Configured skill per cell from the planning pass. Cells without a configured skill keep the
	/// enum's default value, and that value is still passed to InitCandyObj as an int.
	/// </summary>
	public CreateSkillType [,] _CandySkillObjArray;
	
	public GameObject CandyParent;

	public GameObject CandyPrefab;
	
		
	/// <summary>
	/// Result of the latest RuleChecker call; true once a swap has been accepted and CandyProcess
	/// has been started.
	/// </summary>
	public static bool isSwitch = false;
	
	/// <summary>
	/// Midpoint between two swapped colour bombs, written by SkillSwitch for the C + C combination.
	/// </summary>
	public Vector3 CCpos = new Vector3(0,0,0);
	
	/// <summary>
	/// Last instantiated candy object; each spawn method overwrites it.
	/// </summary>
	private GameObject ObjTmp;
	
	/// <summary>
	/// Set in Awake. The class reaches its own grids through this static, for example in GetMapKey
	/// and SwapCandyPosition, so Awake must have run before any board method is called.
	/// </summary>
	public static CandySpawner spawn = null;

	public void Awake()
	{
		spawn = this;
	}
	
	void Start () 
	{
	}
	
	/// <summary>
	/// For each visible cell whose guide entry parses to a positive integer, raises the candy,
	/// cell, barrier and skill-ball sprites to sorting order 1000 so they draw above everything
	/// else. GuideObj must be non-null and every entry must parse as an integer, otherwise
	/// int.Parse throws.
	/// </summary>
	public void GuideEnhanceSprite()
	{
		for(int i = 0 ; i < Singleton<LevelManager>.Instance.GribVisibleSize.height ; i ++)
		{
			for(int j = 0 ; j < Singleton<LevelManager>.Instance.GribVisibleSize.width ; j ++)
			{
				if(int.Parse(Guide.action.GuideObj[i,j]) > 0)
				{
					if(CandyObjArray[i,j] != null)
					{	
			    		CandyObjArray[i,j].render.GetComponent<SpriteRenderer>().sortingOrder = 1000;
					}
					
					if(GribSpawner.spawn.CellObjArray[i,j] != null)
					{
						GribSpawner.spawn.CellObjArray[i,j].render.GetComponent<SpriteRenderer>().sortingOrder = 1000;
					}
					
					if(GribSpawner.spawn.BarrierArray[i,j] != null)
					{	
						GribSpawner.spawn.BarrierArray[i,j].GetComponent<SpriteRenderer>().sortingOrder = 1000;
					}
					
					// The skill-ball lookup runs only when a candy exists. If skill_ballObj
					// carries no skill_ball component, GetComponent yields null and the ball and
					// di sprites are left alone.
					skill_ball ball = CandyObjArray[i,j] != null ? CandyObjArray[i,j].skill_ballObj.GetComponent<skill_ball>() : null;
					if(ball != null)
					{
						ball.ball.GetComponent<SpriteRenderer>().sortingOrder = 1000;
						ball.di.GetComponent<SpriteRenderer>().sortingOrder = 1000;
					}
					
				}
			}
		}
	}
	
	/// <summary>
	/// Undoes GuideEnhanceSprite for the same guide cells by writing fixed values rather than saved
	/// ones: 2 for candies, and 0 for cells, barriers and skill-ball parts. A null guide grid makes
	/// it a no-op.
	/// </summary>
	public void GuideRestoreSprite()
	{
		if(Guide.action.GuideObj == null){
			return;
		}
		
		for(int i = 0 ; i < Singleton<LevelManager>.Instance.GribVisibleSize.height ; i ++)
		{
			for(int j = 0 ; j < Singleton<LevelManager>.Instance.GribVisibleSize.width ; j ++)
			{
				if(int.Parse(Guide.action.GuideObj[i,j]) > 0)
				{
					
					if(CandyObjArray[i,j] != null)
					{	
						CandyObjArray[i,j].render.GetComponent<SpriteRenderer>().sortingOrder = 2;
					}
					
					if(GribSpawner.spawn.CellObjArray[i,j] != null)
					{
						GribSpawner.spawn.CellObjArray[i,j].render.GetComponent<SpriteRenderer>().sortingOrder = 0;
					}
					
					if(GribSpawner.spawn.BarrierArray[i,j] != null)
					{	
						GribSpawner.spawn.BarrierArray[i,j].GetComponent<SpriteRenderer>().sortingOrder = 0;
					}
					
					skill_ball ball = CandyObjArray[i,j] != null ? CandyObjArray[i,j].skill_ballObj.GetComponent<skill_ball>() : null;
					if(ball != null)
					{
						ball.ball.GetComponent<SpriteRenderer>().sortingOrder = 0;
					    ball.di.GetComponent<SpriteRenderer>().sortingOrder = 0;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Builds the starting board in two passes and returns true when it could not. That happens
	/// when RandomCandy gave up on a cell, or when CheckStalemate returned null or exactly one
	/// entry. On false, CandyObjArray has been replaced with freshly instantiated candies.
	/// </summary>
	public bool CandyInit()
	{	
		// Switches GetMapKey to the planned string grid before planning, so RandomCandy compares
		// each pick against the cells already planned in this pass.
		b_CandyObjArray = true;
		
		string key = string.Empty;
		
		_CandyObjArray = new string[Singleton<LevelManager>.Instance.GribVisibleSize.height, Singleton<LevelManager>.Instance.GribVisibleSize.width];
		_CandySkillObjArray = new  CreateSkillType [Singleton<LevelManager>.Instance.GribVisibleSize.height, Singleton<LevelManager>.Instance.GribVisibleSize.width];
		
		for(int i = 0 ; i < Singleton<LevelManager>.Instance.GribVisibleSize.height ; i ++)
		{
			for(int j = 0 ; j < Singleton<LevelManager>.Instance.GribVisibleSize.width ; j ++)
			{
				// Cells with no cell object, or with cell key "K", get no candy, and their
				// _CandyObjArray entry stays null.
				if(GribSpawner.spawn.CellObjArray[i,j] && GribSpawner.spawn.CellObjArray[i,j].cell.Key != "K"  )
				{
					key = CandyInstantiate(i,j);
				}
				// Stops at the first cell RandomCandy could not fill.
				if(key == "CreateError")
				{
					return true;
				}
			}
		}
				
		Dictionary<Vector2,OrientationType> dic;
		// Evaluated before b_CandyObjArray is cleared and before any candy object exists. A null
		// result, or one with exactly one entry, is treated as a failed layout.
		dic = RemoveControlle.Controlle.CheckStalemate(false,false,false);
		
		if(dic == null || dic.Count == 1){
			
			Debug.LogError("OVER Game -------");
			return true;
		}
		
		b_CandyObjArray = false;
		
		// Second pass. A fresh grid is allocated, so earlier candy references are no longer in it.
		// Each planned key is then instantiated with its skill and with the picture index looked
		// up from the cell's level object id.
		CandyObjArray = new CandyObj[Singleton<LevelManager>.Instance.GribVisibleSize.height, Singleton<LevelManager>.Instance.GribVisibleSize.width];
		
		for(int i = 0 ; i < Singleton<LevelManager>.Instance.GribVisibleSize.height ; i ++)
		{
			for(int j = 0 ; j < Singleton<LevelManager>.Instance.GribVisibleSize.width ; j ++)
			{
				if(_CandyObjArray[i,j] != null)
				{
					int iSkill = -1;
					iSkill = (int)_CandySkillObjArray[i,j];
					
					string index = LevelManager.GetObjPicByID(Singleton<LevelManager>.Instance.obj[i,j]); 
					
					CandyInstantiate(i,j,_CandyObjArray[i,j],iSkill,index);
				}
			}
		}
		
		
		return false;
	}
	
	/// <summary>
	/// True when (row, col) lies past the last row or column, or has no cell object, meaning no
	/// candy may be placed there. Example: with width 9, col 9 returns true without touching
	/// CellObjArray.
	/// </summary>
	public bool isNullGrid(int row , int col)
	{
		if(row >= Singleton<LevelManager>.Instance.GribVisibleSize.height){
			return true;
		}
		if(col >= Singleton<LevelManager>.Instance.GribVisibleSize.width){
			return true;
		}
		//允许放块的地方必须有格子
        if(GribSpawner.spawn.CellObjArray[row,col] != null)
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Works in two modes. With a non-empty skey it instantiates a candy at (row, col), registers
	/// it in CandyObjArray and returns an empty string. With the default empty skey it only plans:
	/// it resolves the cell's key, writes it to _CandyObjArray, and returns the key or
	/// "CreateError".
	/// </summary>
	public string CandyInstantiate(int row,int col,string skey = "",int iCreateSkillType = -1,string index = "0")
    {
		if(skey != string.Empty)
		{			
			var jewel = Instantiate(CandyPrefab) as GameObject;
			 
			// worldPositionStays is false, so the prefab's local transform is kept relative to
			// CandyParent.
			jewel.transform.SetParent(CandyParent.transform , false);	

			ObjTmp = jewel.gameObject;

			CandyObj candyscript = ObjTmp.GetComponent<CandyObj>();
			
			CandyObjArray[row,col] = candyscript;

			candyscript.InitCandyObj(row,col,skey,iCreateSkillType,index);
			
			return string.Empty;
		}
		else{
			
			// A level key of "@" hands the choice to the create-candy setting. If that setting is
			// also "@", a random non-matching key is drawn; otherwise the setting itself is the
			// key. A concrete level key is used directly and may carry a configured skill.
			string key = LevelManager.GetObjKeyByID(Singleton<LevelManager>.Instance.obj[row,col]);
			string mkey = string.Empty;
			
			if(key =="@"){
				string cKey = LevelManager.GetObjCreateCandy(Singleton<LevelManager>.Instance.obj[row,col]);
				if(cKey == "@")
				{
					mkey = RandomCandy(row,col);
			
					// Only the "CreateError" sentinel stops planning here, and CandyInit checks
					// for it.
					if(mkey == "CreateError" && "CreateError".Length == mkey.Length){
						return mkey;
					}
				}
				else{
					mkey = cKey;
				}
			}
			else{
				mkey = key;
				//----添加技能块
				string skillkey = LevelManager.GetObjCreateSkillByID(Singleton<LevelManager>.Instance.obj[row,col]);
				if(skillkey != "@"){	
					_CandySkillObjArray[row,col] =  LevelManager.GetCreateSkillTypeForID(int.Parse(skillkey));
				}				
			}
			
			string candyType = LevelManager.GetObjCreateCandy(Singleton<LevelManager>.Instance.obj[row,col]);			
			// A create-candy setting of "G" leaves the cell unplanned even though mkey is still
			// returned, so CandyInit's second pass creates nothing at this cell.
			if(candyType == "G")
			{
				_CandyObjArray[row,col] = null;
			}
			else{
				
				_CandyObjArray[row,col] = mkey;
			}
			return mkey;
		}
    }
	
	/// <summary>
	/// Returns the key used by match checks for (x, y), or "ERROR" when the cell is off the board.
	/// While b_CandyObjArray is false it reads live CandyObj keys; while true it reads planned
	/// strings. In both cases it falls back to the level's configured key when the cell holds
	/// nothing. Keys "A_B" to "F_B" collapse to their first letter, so a "C_B" next to two "C"
	/// candies counts as a line of three.
	/// </summary>
	public string GetMapKey(int x , int y)
	{
		// A neighbour past an edge yields "ERROR", so it can only match a candidate key that is
		// literally "ERROR".
		if(x < 0 || y < 0)
		{
			return "ERROR";
		}
		if(x >= Singleton<LevelManager>.Instance.GribVisibleSize.height)
		{
			return "ERROR";
		}
		if(y >= Singleton<LevelManager>.Instance.GribVisibleSize.width)
		{
			return "ERROR";
		}

    	if(!spawn.b_CandyObjArray)
		{	
			if(CandyObjArray[x,y] == null)
			{
				if(LevelManager.GetObjKeyByID(Singleton<LevelManager>.Instance.obj[x,y]) == "A_B"){
			    	return "A";
				}
				else if(LevelManager.GetObjKeyByID(Singleton<LevelManager>.Instance.obj[x,y]) == "B_B"){
					return "B";
				}else if(LevelManager.GetObjKeyByID(Singleton<LevelManager>.Instance.obj[x,y]) == "C_B"){
					return "C";
				}else if(LevelManager.GetObjKeyByID(Singleton<LevelManager>.Instance.obj[x,y]) == "D_B"){
					return "D";
				}else if(LevelManager.GetObjKeyByID(Singleton<LevelManager>.Instance.obj[x,y]) == "E_B"){
					return "E";
				}else if(LevelManager.GetObjKeyByID(Singleton<LevelManager>.Instance.obj[x,y]) == "F_B"){
					return "F";
				}
			    return LevelManager.GetObjKeyByID(Singleton<LevelManager>.Instance.obj[x,y]);
			}
			else{	
				
				if(CandyObjArray[x,y].candy.Key == "A_B"){
					return "A";
				}
				else if(CandyObjArray[x,y].candy.Key == "B_B"){
					return "B";
				}else if(CandyObjArray[x,y].candy.Key == "C_B"){
					return "C";
				}else if(CandyObjArray[x,y].candy.Key == "D_B"){
					return "D";
				}else if(CandyObjArray[x,y].candy.Key == "E_B"){
					return "E";
				}else if(CandyObjArray[x,y].candy.Key == "F_B"){
					return "F";
				}				
				return CandyObjArray[x,y].candy.Key;
			}
		}
		else{			
			
			// During planning, cells later in CandyInit's row-by-row pass are still null in the
			// fresh array and report their configured level key instead.
			if(_CandyObjArray[x,y] == null)
			{		
				if(LevelManager.GetObjKeyByID(Singleton<LevelManager>.Instance.obj[x,y]) == "A_B"){
			    	return "A";
				}
				else if(LevelManager.GetObjKeyByID(Singleton<LevelManager>.Instance.obj[x,y]) == "B_B"){
					return "B";
				}else if(LevelManager.GetObjKeyByID(Singleton<LevelManager>.Instance.obj[x,y]) == "C_B"){
					return "C";
				}else if(LevelManager.GetObjKeyByID(Singleton<LevelManager>.Instance.obj[x,y]) == "D_B"){
					return "D";
				}else if(LevelManager.GetObjKeyByID(Singleton<LevelManager>.Instance.obj[x,y]) == "E_B"){
					return "E";
				}else if(LevelManager.GetObjKeyByID(Singleton<LevelManager>.Instance.obj[x,y]) == "F_B"){
					return "F";
				}
			    return LevelManager.GetObjKeyByID(Singleton<LevelManager>.Instance.obj[x,y]);
			}
			else{		
				if(_CandyObjArray[x,y] == "A_B"){
					return "A";
				}
				else if(_CandyObjArray[x,y] == "B_B"){
					return "B";
				}else if(_CandyObjArray[x,y] == "C_B"){
					return "C";
				}else if(_CandyObjArray[x,y] == "D_B"){
					return "D";
				}else if(_CandyObjArray[x,y] == "E_B"){
					return "E";
				}else if(_CandyObjArray[x,y] == "F_B"){
					return "F";
				}	
				return _CandyObjArray[x,y];
			}
		}
	}
	
	/// <summary>
	/// Picks a random key that would not complete a line of three, judged by GetMapKey's view of
	/// the neighbours, and that also differs from mkey when mkey is given. It gives up with
	/// "CreateError" after 1001 rejected picks. The spawn list switches to gemSpawnChanceAll when
	/// PassLevel.action exists and isWinFlag is set. The list must not be empty: Random.Range(0, 0)
	/// returns 0 and list[0] would throw.
	/// </summary>
	public string RandomCandy(int x , int y , string mkey = "")
	{
		int index = -1;
		
		string key = "A";
		
		int iCount = 0;
		string CandyError_Key = "Error_Key";
		
		List<LevelManager.LevelObject> list = Singleton<LevelManager>.Instance.gemSpawnChance;
		
		
		if(PassLevel.action != null && PassLevel.isWinFlag){
			list = Singleton<LevelManager>.Instance.gemSpawnChanceAll;
		}
		
	    while(true)
		{
			// Random.Range with int arguments excludes the upper bound, so index is always a valid
			// position in a non-empty list.
			index = Random.Range(0 , list.Count);
			
			key = list[index].key;
			CandyError_Key = key;
			
			bool bcreate = false;
			
			// Six patterns are rejected: two equal keys beyond the cell in any of the four
			// directions, or the cell sitting between two equal keys vertically or horizontally.
			// Example: at (3, 2) with key "B", if (4, 2) and (5, 2) are both "B", the pick is
			// rejected and another is drawn.
			if(key == GetMapKey(x+1,y) && key == GetMapKey(x+2,y))
			{
				bcreate = true;
				
			}else if(key == GetMapKey(x-1,y) && key == GetMapKey(x-2,y))
			{
				bcreate = true;
			}else if(key == GetMapKey(x,y+1) && key == GetMapKey(x,y+2))
			{
				bcreate = true;
			}else if(key == GetMapKey(x,y-1) && key == GetMapKey(x,y-2))
			{
				bcreate = true;
			}else if(key == GetMapKey(x-1,y) && key == GetMapKey(x+1,y))
			{
				bcreate = true;
			}else if(key == GetMapKey(x,y-1) && key == GetMapKey(x,y+1))
			{
				bcreate = true;
			}
			
			if(!bcreate)
			{
				if(mkey != string.Empty)
				{
					if(mkey != key)
					{
						return key;
					}
				}else
				{
					return key;
				}
			}
			
			// Counts rejected picks only; the check below fires after the 1001st rejection.
			iCount ++ ;
			
			if(iCount > 1000)
			{
				Debug.LogError("create Candy Error 100+");
				return "CreateError";
			}
		}
	}
	
	
	/// <summary>
	/// Works like RandomCandy but also discards any key whose "type" field in dDataGameObj parses
	/// above 6. Those discards continue before iCount is incremented, so the list must hold at
	/// least one key of type 6 or less, or the loop never ends. Every key must exist in
	/// dDataGameObj with a parseable "type".
	/// </summary>
	public string RandomCandy2(int x , int y , string mkey = "")
	{
		int index = -1;
		
		string key = "A";
		
		int iCount = 0;
		string CandyError_Key = "Error_Key";
		
		List<LevelManager.LevelObject> list = Singleton<LevelManager>.Instance.gemSpawnChance;
		
		if(PassLevel.action != null && PassLevel.isWinFlag){
			list = Singleton<LevelManager>.Instance.gemSpawnChanceAll;
		}
		
	    while(true)
		{
			index = Random.Range(0 , list.Count);
			key = list[index].key;
				
			int iIndex = int.Parse(Singleton<DataManager>.Instance.dDataGameObj[key]["type"]);
			
			if(iIndex > 6) continue;
				
			CandyError_Key = key;
			
			bool bcreate = false;
			
			if(key == GetMapKey(x+1,y) && key == GetMapKey(x+2,y))
			{
				bcreate = true;
				
			}else if(key == GetMapKey(x-1,y) && key == GetMapKey(x-2,y))
			{
				bcreate = true;
			}else if(key == GetMapKey(x,y+1) && key == GetMapKey(x,y+2))
			{
				bcreate = true;
			}else if(key == GetMapKey(x,y-1) && key == GetMapKey(x,y-2))
			{
				bcreate = true;
			}else if(key == GetMapKey(x-1,y) && key == GetMapKey(x+1,y))
			{
				bcreate = true;
			}else if(key == GetMapKey(x,y-1) && key == GetMapKey(x,y+1))
			{
				bcreate = true;
			}
			
			if(!bcreate)
			{
				if(mkey != string.Empty)
				{
					if(mkey != key)
					{
						return key;
					}
				}else
				{
					return key;
				}
			}
			
			iCount ++ ;
			
			if(iCount > 1000)
			{
				Debug.LogError("create Candy Error 100+");
				return "CreateError";
			}
		}
	}
	
	/// <summary>
	/// Starts a new refill. Every entry becomes null, which GetDropTmpKey reports as "ERROR", so
	/// picks from an earlier refill no longer block new ones.
	/// </summary>
	public void ClearCandyDropObjArray()
	{
		CandyDropObjArray = new string[Singleton<LevelManager>.Instance.GribVisibleSize.height, Singleton<LevelManager>.Instance.GribVisibleSize.width];
	}
	
	/// <summary>
	/// Spawns a random key from the spawn list at (row, col) with no match check.
	/// </summary>
	public void createCandyByRowAndCol(int row , int col)
	{
		List<LevelManager.LevelObject> list = Singleton<LevelManager>.Instance.gemSpawnChance;
		
		if(PassLevel.action != null && PassLevel.isWinFlag){
			list = Singleton<LevelManager>.Instance.gemSpawnChanceAll;
		}
		
		int index = 0;
		index = Random.Range(0 , list.Count);
		
		string key = list[index].key;
		
		createCandyByRowAndCol(row,col,key);
	}
	
	/// <summary>
	/// Instantiates and registers a candy with the given key and marks it isProtect. The previous
	/// CandyObjArray entry for that cell is simply overwritten.
	/// </summary>
	public void createCandyByRowAndCol(int row , int col,string key)
	{
		var jewel = Instantiate(CandyPrefab) as GameObject;
	 
		jewel.transform.SetParent(CandyParent.transform , false);	
		ObjTmp = jewel.gameObject;
		CandyObj candyscript = ObjTmp.GetComponent<CandyObj>();
		CandyObjArray[row,col] = candyscript;
		candyscript.InitCandyObj(row,col,key);
		candyscript.candy.isProtect = true;
	}
	
	/// <summary>
	/// Reads the refill scratch grid; off-board, null and empty entries all read as "ERROR".
	/// ClearCandyDropObjArray must have allocated CandyDropObjArray first.
	/// </summary>
	public string GetDropTmpKey(int x , int y)
	{
		if(x < 0 || y < 0)
		{
			return "ERROR";
		}
		if(x >= Singleton<LevelManager>.Instance.GribVisibleSize.height)
		{
			return "ERROR";
		}
		if(y >= Singleton<LevelManager>.Instance.GribVisibleSize.width)
		{
			return "ERROR";
		}
		if(CandyDropObjArray[x,y] == null)
		{
			return "ERROR";
		}
		if(CandyDropObjArray[x,y] == string.Empty)
		{
			return "ERROR";
		}
		
		return CandyDropObjArray[x,y];
	}
	
	/// <summary>
	/// Spawns a refill candy for (row, col), places it at a start row above the board, and begins
	/// its fall with DropTo. All the work runs when the coroutine starts; the single yield only
	/// ends it one frame later.
	/// </summary>
	public IEnumerator createAndDropObjByPoint(int index,int row,int col )
	{
		
		
		List<LevelManager.LevelObject> list = Singleton<LevelManager>.Instance.gemSpawnChance;
		
		if(PassLevel.action != null && PassLevel.isWinFlag){
			list = Singleton<LevelManager>.Instance.gemSpawnChanceAll;
		}
		
		int _index = 0;
		_index = Random.Range(0 , list.Count);
		
		string key = list[_index].key;
		bool bCreateFlag = false;
		int iCount = 0;
		// Makes up to ten picks. Each pick goes into the scratch grid at once, so later refills in
		// the same pass test against it. A pick is rejected when it would make four of the same
		// key in a row or column among scratch entries. If all ten are rejected, the last pick is
		// still used.
		for(int i = 0 ; i < 10 ; i ++)
		{
			iCount = i;
			bCreateFlag = false;
			 
			_index = Random.Range(0 , list.Count);
			key = list[_index].key;
			
			CandyDropObjArray[row,col] = key;
		
			 // Eight windows cover every line of four through the cell: offsets +1..+3 and -1..-3
			 // on each axis, plus -1,+1,+2 and -2,-1,+1. Lines of three are still allowed here.
			 if(key == GetDropTmpKey(row+1,col) && 
			    key == GetDropTmpKey(row+2,col) && 
				key == GetDropTmpKey(row+3,col))
			 {
			   bCreateFlag = true;
			 
			 }else if(key == GetDropTmpKey(row-1,col) && 
					  key == GetDropTmpKey(row-2,col) &&
					  key == GetDropTmpKey(row-3,col))
			 {
				bCreateFlag = true;
			 }else if(key == GetDropTmpKey(row,col+1) && 
					  key == GetDropTmpKey(row,col+2) &&
					  key == GetDropTmpKey(row,col+3))
			 {
				 bCreateFlag = true;
			 }else if(key == GetDropTmpKey(row,col-1) && 
					  key == GetDropTmpKey(row,col-2) &&
					  key == GetDropTmpKey(row,col-3)){
				 bCreateFlag = true;
			 }else if(key == GetDropTmpKey(row-1,col) && 
					  key == GetDropTmpKey(row+1,col) &&
					  key == GetDropTmpKey(row+2,col)){
				 bCreateFlag = true;
             }else if(key == GetDropTmpKey(row,col-1) && 
					  key == GetDropTmpKey(row,col+1) &&
					  key == GetDropTmpKey(row,col+2)){
				 bCreateFlag = true;
             }else if(key == GetDropTmpKey(row-2,col) && 
					  key == GetDropTmpKey(row-1,col) &&
					  key == GetDropTmpKey(row+1,col)){
				 bCreateFlag = true;
             }else if(key == GetDropTmpKey(row,col-2) && 
					  key == GetDropTmpKey(row,col-1) &&
					  key == GetDropTmpKey(row,col+1)){
				 bCreateFlag = true;
             }
			
			 if(!bCreateFlag)
			 {
				 break;
			 }
		}
		
		if(iCount == 10)
		{
			Debug.LogError("Create  10+");
		}
		
		//配制文件写死
		string  _DropObj = LevelManager.GetObjCreateCandy(Singleton<LevelManager>.Instance.obj[row,col]);
		// A fixed create-candy setting overrides the random pick, while "@" and "G" keep it. The
		// scratch grid keeps the random pick, not this override and not the "DG" below.
		if(_DropObj != "@" && _DropObj != "G")
		{
			key = _DropObj;
		}
		
		//有需要添加的蛋糕，那么就添加蛋糕，同时减少所要添加的数量
		if(RemoveControlle.Controlle.addDangao > 0)
		{
			//如果在最上面一层，必定生成蛋糕
			if(row == Singleton<LevelManager>.Instance.GribVisibleSize.height - 1){
				// While addDangao is positive, a top-row spawn always becomes "DG" and uses up one
				// from the count.
				RemoveControlle.Controlle.addDangao -= 1;
				key = "DG";
			}
			else if(GribSpawner.spawn.CellObjArray[row, col].cell.Key == "X"){
				bool isCanAdd = true;
				
				for(int i = row + 1 ; i < Singleton<LevelManager>.Instance.GribVisibleSize.height ; i++)
				{
					if(i >= Singleton<LevelManager>.Instance.GribVisibleSize.height - 1) continue;
					if(DropController.Controlle.isNullGrid(i, col)) continue;
					if(GribSpawner.spawn.CellObjArray[i, col].cell.Key == "X")
					{
						isCanAdd = false;
					} 
				}
				if(isCanAdd){
					RemoveControlle.Controlle.addDangao -= 1;
					key = "DG";
				}
				
			}
		}
		
		
		var jewel = Instantiate(CandyPrefab) as GameObject;
	 
		jewel.transform.SetParent(CandyParent.transform , false);	
		ObjTmp = jewel.gameObject;

		CandyObj candyscript = ObjTmp.GetComponent<CandyObj>();
		
		CandyObjArray[row,col] = candyscript;
		
		candyscript.InitCandyObj(row,col,key);
		
		// The start row is height + index, past the last visible row. Several candies spawned into
		// one column therefore get distinct start heights.
		candyscript.transform.localPosition = Ulti.GetPositionByRowCol(Singleton<LevelManager>.Instance.GribVisibleSize.height + index , col);
		
		candyscript.DropTo(row,col);
		
	    yield return null;
	}
	
	
	
	/// <summary>
	/// Variant that spawns at a given local position without dropping. It runs the same ten-pick
	/// test, but the pick is not written to CandyDropObjArray, so it only avoids lines with entries
	/// other spawns left there. No "DG" substitution happens.
	/// </summary>
	public IEnumerator createAndDropObjByPoint(Vector3 pos,int row,int col)
	{
		
		
		List<LevelManager.LevelObject> list = Singleton<LevelManager>.Instance.gemSpawnChance;
		if(PassLevel.action != null && PassLevel.isWinFlag){
			list = Singleton<LevelManager>.Instance.gemSpawnChanceAll;
		}
		int _index = 0;
		_index = Random.Range(0 , list.Count);
		
		string key = list[_index].key;
		
		bool bCreateFlag = false;
		
		int iCount = 0;
		for(int i = 0 ; i < 10 ; i ++)
		{
			iCount = i;
			
			bCreateFlag = false;
			
			_index = Random.Range(0 , list.Count);
			
			key = list[_index].key;
			
		
			 if(key == GetDropTmpKey(row+1,col) && 
			    key == GetDropTmpKey(row+2,col) && 
				key == GetDropTmpKey(row+3,col))
			 {
			   bCreateFlag = true;
			 
			 }else if(key == GetDropTmpKey(row-1,col) && 
					  key == GetDropTmpKey(row-2,col) &&
					  key == GetDropTmpKey(row-3,col))
			 {
				bCreateFlag = true;
			 }else if(key == GetDropTmpKey(row,col+1) && 
					  key == GetDropTmpKey(row,col+2) &&
					  key == GetDropTmpKey(row,col+3))
			 {
				 bCreateFlag = true;
			 }else if(key == GetDropTmpKey(row,col-1) && 
					  key == GetDropTmpKey(row,col-2) &&
					  key == GetDropTmpKey(row,col-3)){
				 bCreateFlag = true;
			 }else if(key == GetDropTmpKey(row-1,col) && 
					  key == GetDropTmpKey(row+1,col) &&
					  key == GetDropTmpKey(row+2,col)){
				 bCreateFlag = true;
             }else if(key == GetDropTmpKey(row,col-1) && 
					  key == GetDropTmpKey(row,col+1) &&
					  key == GetDropTmpKey(row,col+2)){
				 bCreateFlag = true;
             }else if(key == GetDropTmpKey(row-2,col) && 
					  key == GetDropTmpKey(row-1,col) &&
					  key == GetDropTmpKey(row+1,col)){
				 bCreateFlag = true;
             }else if(key == GetDropTmpKey(row,col-2) && 
					  key == GetDropTmpKey(row,col-1) &&
					  key == GetDropTmpKey(row,col+1)){
				 bCreateFlag = true;
             }
			
			 if(!bCreateFlag)
			 {
				 break;
			 }
		}
		
		if(iCount == 10)
		{
			Debug.LogError("Create  10+");
		}
		
		string  _DropObj = LevelManager.GetObjCreateCandy(Singleton<LevelManager>.Instance.obj[row,col]);
		if(_DropObj != "@" && _DropObj != "G")
		{
			key = _DropObj;
		}
		
		var jewel = Instantiate(CandyPrefab) as GameObject;
	 
		jewel.transform.SetParent(CandyParent.transform , false);	
	
		ObjTmp = jewel.gameObject;

		CandyObj candyscript = ObjTmp.GetComponent<CandyObj>();
		
		CandyObjArray[row,col] = candyscript;
		
		candyscript.InitCandyObj(row,col,key);
		
		// The position is set after InitCandyObj, so it takes effect over any placement
		// InitCandyObj made.
		candyscript.transform.localPosition = pos;
		
	    yield return null;
	}
	
	/// <summary>
	/// Converts a screen point to world space with the main camera and returns the GameObject of a
	/// 2D collider at that point, or null. Only x and y are used, because OverlapPoint works in the
	/// 2D plane.
	/// </summary>
	public GameObject CandyTouchChecker(Vector3 mouseposition)
	{
		
		Vector3 wp = Camera.main.ScreenToWorldPoint(mouseposition);
		Vector2 pos = new Vector2(wp.x , wp.y);
		
		if(Physics2D.OverlapPoint(pos))
		{
			return Physics2D.OverlapPoint(pos).gameObject;
		}
		return null;
	}
	
	/// <summary>
	/// True when the two candies' grid positions are at most 1 apart: orthogonal neighbours
	/// (distance 1) or the same cell. Diagonal neighbours are about 1.41 apart and fail. Both
	/// objects need a CandyObj component.
	/// </summary>
	public bool DistanceChecker(GameObject obj1,GameObject obj2)
	{
		Vector2 v1 = obj1.GetComponent<CandyObj>().candy.Position;
		Vector2 v2 = obj2.GetComponent<CandyObj>().candy.Position;
		
		if(Vector2.Distance(v1 , v2) <= 1)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Swaps the two candies' grid positions and their slots in CandyObjArray; transforms are not
	/// moved, and RuleChecker calls MoveTo for that. After the Position swap, only the last two
	/// stores decide the grid: each candy ends up at its new position. Example: jewel1 at (2, 3)
	/// and jewel2 at (2, 4) end with grid[2, 4] = jewel1 and grid[2, 3] = jewel2. Calling it twice
	/// restores the original state, which RuleChecker relies on for trial swaps.
	/// </summary>
	public void SwapCandyPosition(CandyObj jewel1 , CandyObj jewel2)
	{
		CandyObj script1 = jewel1.GetComponent<CandyObj>();
		CandyObj script2 = jewel2.GetComponent<CandyObj>();
		
		Vector2 tmpPos = script1.candy.Position;
		script1.candy.Position = script2.candy.Position;
		script2.candy.Position = tmpPos;
		
		
		// tmpCandy is dereferenced below, so the slot at jewel1's new position must not be null.
		CandyObj tmpCandy =  CandySpawner.spawn.CandyObjArray[(int)script1.candy.Position.x , (int)script1.candy.Position.y];
		
		CandySpawner.spawn.CandyObjArray[(int)script1.candy.Position.x , (int)script1.candy.Position.y] = jewel2;
		CandySpawner.spawn.CandyObjArray[(int)script1.candy.Position.x , (int)script1.candy.Position.y].candy.Position = jewel2.candy.Position;
		
		CandySpawner.spawn.CandyObjArray[(int)script2.candy.Position.x , (int)script2.candy.Position.y] = tmpCandy;
		CandySpawner.spawn.CandyObjArray[(int)script2.candy.Position.x , (int)script2.candy.Position.y].candy.Position = tmpCandy.candy.Position;
		CandyObj jewel11 = script1;
			
		CandySpawner.spawn.CandyObjArray[(int)script2.candy.Position.x , (int)script2.candy.Position.y] = script2;
		CandySpawner.spawn.CandyObjArray[(int)script2.candy.Position.x , (int)script2.candy.Position.y].candy.Position = script2.candy.Position;
		
		CandySpawner.spawn.CandyObjArray[(int)script1.candy.Position.x , (int)script1.candy.Position.y] = jewel11;
		CandySpawner.spawn.CandyObjArray[(int)script1.candy.Position.x , (int)script1.candy.Position.y].candy.Position = jewel11.candy.Position;
	}
	
	/// <summary>
	/// Tests whether obj1, placed at obj2's position, has at least two same-type candies in its
	/// GetCollumn or GetRow list. A hit is still refused when obj1's specialtype is "100" and every
	/// entry of both lists also has specialtype 100; an empty list counts as all-100. Example: obj1
	/// with specialtype 100, a column list of two specialtype-100 candies and an empty row list
	/// gives false.
	/// </summary>
	public bool CheckCanRemvoe(CandyObj obj1 , CandyObj obj2)
	{
		
		if(obj1.GetCollumn(obj2.candy.Position, obj1.candy.CandyType ).Count >= 2 || obj1.GetRow(obj2.candy.Position, obj1.candy.CandyType).Count >= 2)
		{
	        int iDangao = 0;
			if(obj1.GetCollumn(obj2.candy.Position, obj1.candy.CandyType).Count > 0)
			{
				iDangao = 0;
				for(int i = 0 ; i < obj1.GetCollumn(obj2.candy.Position, obj1.candy.CandyType).Count; i ++)
				{
					// Entries with an empty specialtype are skipped; any other value must parse as
					// an integer.
					if(Singleton<DataManager>.Instance.dDataGameObj[obj1.GetCollumn(obj2.candy.Position, obj1.candy.CandyType)[i].candy.Key]["specialtype"] != string.Empty)
					{
						int iType = int.Parse(Singleton<DataManager>.Instance.dDataGameObj[obj1.GetCollumn(obj2.candy.Position, obj1.candy.CandyType)[i].candy.Key]["specialtype"]);
						if(iType == 100){
							iDangao ++;
						}
					}
				}
			}
			
			int iDangao1 = 0;
			if(obj1.GetRow(obj2.candy.Position, obj1.candy.CandyType).Count > 0)
			{	
				iDangao1 = 0;
				for(int i = 0 ; i < obj1.GetRow(obj2.candy.Position, obj1.candy.CandyType).Count ; i ++)
				{
					if(Singleton<DataManager>.Instance.dDataGameObj[obj1.GetRow(obj2.candy.Position, obj1.candy.CandyType)[i].candy.Key]["specialtype"] != string.Empty)
					{
						int iType = int.Parse(Singleton<DataManager>.Instance.dDataGameObj[obj1.GetRow(obj2.candy.Position, obj1.candy.CandyType)[i].candy.Key]["specialtype"]);
						if(iType == 100){
							iDangao1 ++;
						}
					}
				}
			}
			
			string candySpecialType =  Singleton<DataManager>.Instance.dDataGameObj[obj1.candy.Key]["specialtype"];
			
			if(candySpecialType == "100"){
				if(iDangao == obj1.GetCollumn(obj2.candy.Position, obj1.candy.CandyType).Count)
				{
					if(iDangao1 == obj1.GetRow(obj2.candy.Position, obj1.candy.CandyType).Count){
						return false;
					}
				}
			}
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// True for horizontal or vertical line skills only.
	/// </summary>
	public bool CheckSkillHV(CandyObj Candy1)
	{
		if(Candy1.candy.skillType == SkillType.H_SKILL)
		{
			return true;
		}
		if(Candy1.candy.skillType == SkillType.V_SKILL)
		{
			return true;
		}
		return false;
	}
	public bool CheckSkillType(CandyObj Candy , SkillType Type)
	{
		if(Candy.candy.skillType == Type)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Handles a player swap of obj1 onto obj2 and returns true when the swap is accepted. The
	/// order of checks is: the debug/panda bypass, skill combinations through SkillSwitch, a normal
	/// three-match through CheckCanRemvoe, then a trial swap tested with RuleCheckerFour. A
	/// rejected swap plays a sound and animates both candies back.
	/// </summary>
	public bool RuleChecker(GameObject obj1,GameObject obj2)
	{
		ClearisQingpingList();
		CandyObj Candy1 = obj1.GetComponent<CandyObj>();
		CandyObj Candy2 = obj2.GetComponent<CandyObj>();
	    Candy1.candy.isSelect = true;
		Candy2.candy.isSelect = false;
		
		// The match lists are taken before any swap, each candy evaluated at the other's position,
		// and are handed to CandyProcess.
		List<CandyObj> rowlist =Ulti.ListPlus(Candy1.GetCollumn(Candy2.candy.Position,Candy1.candy.CandyType) ,Candy1.GetRow(Candy2.candy.Position,Candy1.candy.CandyType),Candy1 );
		List<CandyObj> collist = Ulti.ListPlus(Candy2.GetCollumn(Candy1.candy.Position,Candy2.candy.CandyType) , Candy2.GetRow(Candy1.candy.Position,Candy2.candy.CandyType),Candy2);
		 
		isSwitch = false;
		
		// In debug mode, or when DataManager.isPanda is set with iPandaCount 1, the swap always
		// happens without any match test, yet the method returns false.
		if(DataManager.isPlayDebug || (DataManager.isPanda && DataManager.iPandaCount == 1))
		{
			Candy1.MoveTo(Candy2.transform.localPosition);
			Candy2.MoveTo(Candy1.transform.localPosition);
			
			SwapCandyPosition(Candy1 , Candy2);
			
			return false;
		}
		
		if(DataManager.iPandaCount == 2)
		{
			DataManager.iPandaCount = 0;
		}
		
		
		// At least one skill candy is involved. A colour bomb paired with a candy of CandyType
		// above 6 that is not itself a colour bomb bounces back. Otherwise SkillSwitch decides,
		// and if it finds no combination the swap falls through to the normal match test.
		if(Candy1.candy.skillType != SkillType.NONE || Candy2.candy.skillType != SkillType.NONE ||
		   Candy1.candy.skillType == SkillType.C_SKILL ||
		   Candy2.candy.skillType == SkillType.C_SKILL )
		{
			if(Candy1.candy.skillType == SkillType.C_SKILL ||
		      Candy2.candy.skillType == SkillType.C_SKILL )
			{		
				if(Candy1.candy.CandyType > 6 && Candy1.candy.skillType != SkillType.C_SKILL)
				{
					//交换回来
					Candy1.SetBackAnimation(obj2);
				    Candy2.SetBackAnimation(obj1);
					return false;
				}else if(Candy2.candy.CandyType > 6  && Candy2.candy.skillType != SkillType.C_SKILL )
				{
					//交换回来
					Candy1.SetBackAnimation(obj2);
				    Candy2.SetBackAnimation(obj1);
					return false;
				}
				else{
					if(SkillSwitch (obj1 , obj2))
					{
					   return true;
					}
				}
			}else
			{
				if(SkillSwitch (obj1 , obj2))
				{
				   return true;
				}
			}
			
		}
		
		
		//可以消除就交换
		if(CheckCanRemvoe(Candy1 , Candy2) || CheckCanRemvoe(Candy2 , Candy1))
		{		
			// A normal match in either direction: animate both candies, commit the swap in the
			// grid, and let CandyProcess resolve it after the move animation.
			RemoveControlle.Controlle.isChange = true;
			
			Candy1.MoveTo(Candy2.transform.localPosition);
			Candy2.MoveTo(Candy1.transform.localPosition);
			
			SwapCandyPosition(Candy1 , Candy2);
			//延时判断
			StartCoroutine(CandyProcess(rowlist,collist , obj1 , obj2));
			isSwitch = true;
			
			return true;
		}
	    // isSwitch is still false here, so the grid is swapped before RuleCheckerFour is asked.
	    // The else branch below swaps it back if neither candy qualifies.
	    if(!isSwitch)
		{
		   SwapCandyPosition(Candy1 , Candy2);
		}
	
		//如果4消任意一个成功
		if(RemoveControlle.Controlle.RuleCheckerFour(Candy1).Count > 1 || RemoveControlle.Controlle.RuleCheckerFour(Candy2).Count > 1)
		{
			// Accepted through RuleCheckerFour. The trial swap is kept and the candies are
			// animated into place.
			RemoveControlle.Controlle.isChange = true;
			Candy1.MoveTo(Candy2.transform.localPosition);
			Candy2.MoveTo(Candy1.transform.localPosition);
			
			StartCoroutine(CandyProcess(rowlist,collist , obj1 , obj2));
			isSwitch = true;
		}else
		{
		   SwapCandyPosition(Candy1 , Candy2);
		}
		
		if(!isSwitch)
		{
			SoundController.Sound.playNow("switch_sound_2");
			Candy1.SetBackAnimation(obj2);
			Candy2.SetBackAnimation(obj1);
		}
		
		return isSwitch;
	}

	/// <summary>
	/// Resets every isQingpingList flag on each "QP" candy on the board before a swap is evaluated.
	/// </summary>
	void ClearisQingpingList()
    {
        List<CandyObj> list = new List<CandyObj>(); 
        for (int j = 0; j < Singleton<LevelManager>.Instance.GribVisibleSize.width; j++)
        {
            for (int i = 0; i < Singleton<LevelManager>.Instance.GribVisibleSize.height; i++)
            {
                if (spawn.CandyObjArray[i, j] && spawn.CandyObjArray[i, j].candy.Key == "QP")
                {
                    for (int k = 0; k < spawn.CandyObjArray[i, j].isQingpingList.Length; k++)
                    {
                        spawn.CandyObjArray[i, j].isQingpingList[k] = false;
                    }
                }
            }
        }
    }
	
	/// <summary>
	/// Waits one animation period, then, if both candies still exist, asks RemoveControlle to check
	/// each candy whose match list has at least two entries, and clears isChange. It always ends by
	/// setting isJelly and starting RemoveControlle's checkAction coroutine.
	/// </summary>
	public IEnumerator CandyProcess( List<CandyObj> list1 , List<CandyObj> list2 , GameObject obj1 ,  GameObject obj2)
	{		
		CandyObj Candy1 = obj1.GetComponent<CandyObj>();
		CandyObj Candy2 = obj2.GetComponent<CandyObj>();
		
		// A destroyed Unity object tests false. If Candy1 is already gone, Candy2's timing is
		// used; if both are gone there is no wait.
		if(Candy1)
		{
			yield return new WaitForSeconds(Candy1.candyObjAnim.GetOneTime());
		}else if(Candy2)
		{
			yield return new WaitForSeconds(Candy2.candyObjAnim.GetOneTime());
		}
		
		int iRow = list1.Count;
		int iCol = list2.Count;
		
		if(Candy1 && Candy2)
		{
		    if(iRow >= 2){
			    
				RemoveControlle.Controlle.CheckObj(Candy1);
			}
			
			if(iCol >= 2){
				
				RemoveControlle.Controlle.CheckObj(Candy2);
			}
			
			RemoveControlle.Controlle.isChange = false;
		}
		
	    
		//当交换成功的时候，表示极端动作了交换动作
		RemoveControlle.Controlle.isJelly = true;
		StartCoroutine(RemoveControlle.Controlle.checkAction());
	}
	
	/// <summary>
	/// Resolves a swap in which at least one candy has a skill, returning true when a combination
	/// is triggered. The combined effect is stored in Candy1's skillType, or in Candy2's when only
	/// Candy2 is a colour bomb, before Destroy() is called on that candy.
	/// </summary>
	public bool SkillSwitch(GameObject obj1 , GameObject obj2)
	{
		CandyObj Candy1 = obj1.GetComponent<CandyObj>();
		CandyObj Candy2 = obj2.GetComponent<CandyObj>();
		//添加一个收尾判断，检测任意一个是否是大炸弹
		if(Candy1.candy.skillType == SkillType.C_SKILL || Candy2.candy.skillType == SkillType.C_SKILL)
		{
			Candy1.MoveTo(Candy2.transform.localPosition);
			Candy2.MoveTo(Candy1.transform.localPosition);
			
			SwapCandyPosition(Candy1 , Candy2);
		}else if(Candy1.candy.skillType != SkillType.NONE && Candy2.candy.skillType != SkillType.NONE)
		{
			Candy1.MoveTo(Candy2.transform.localPosition);
			Candy2.MoveTo(Candy1.transform.localPosition);
			
			SwapCandyPosition(Candy1 , Candy2);
			
			//改变状态
			Candy2.candy.isUseSkill = false;
			Candy2.Destroy();
		}
		
		// With a colour bomb on either side, this block always returns true, because the last two
		// branches catch any partner the earlier ones miss. Both-C is tested first, so the T, L
		// and H/V branches below handle a single bomb paired with that skill.
		if(Candy1.candy.skillType == SkillType.C_SKILL
		|| Candy2.candy.skillType == SkillType.C_SKILL )
		{
			if(CheckSkillType(Candy1 , SkillType.C_SKILL) && CheckSkillType(Candy2 , SkillType.C_SKILL))
			{	
				  // ex and ey are the midpoint: x1 - (x1 - x2)/2 = (x1 + x2)/2. Example: x1 = 0
				  // and x2 = 1.2 give 0.6.
				  float ex = Candy1.transform.localPosition.x - (Candy1.transform.localPosition.x - Candy2.transform.localPosition.x)/2;
				  float ey = Candy1.transform.localPosition.y - (Candy1.transform.localPosition.y - Candy2.transform.localPosition.y)/2;
				  CCpos = new Vector3(ex,ey,0);
				  Candy2.candy.skillType = SkillType.NONE;
				  Candy2.candyObjAnim.ColorCCHittedColorCandy(Ulti.GetPositionByRowCol((int)Candy1.candy.Position.x , (int)Candy1.candy.Position.y));
				
				  Candy1.candy.skillType = SkillType.C_C_SKILL;
				  Candy1.Destroy();
				
				SoundController.Sound.playNow("skill_c_big");
				StartCoroutine(SoundController.Sound.DelayedPlay("wonderful",1.8f));
				return true;
				 
			}else if((CheckSkillType(Candy1 , SkillType.T_SKILL) || CheckSkillType(Candy1 , SkillType.C_SKILL)) 
				&& (CheckSkillType(Candy2 , SkillType.T_SKILL)  || CheckSkillType(Candy2 , SkillType.C_SKILL)) )
			{
				Candy2.candy.State = CandyState.NONE;
				Candy2.candy.isUseSkill = false;
				Candy2.candy.isChangeC = true;
				Candy1.candy.skillType = SkillType.T_C_SKILL;
				
				// When Candy1's CandyType is 100 it adopts Candy2's, so the combined skill carries
				// the partner's type.
				if(Candy1.candy.CandyType == 100)
				{
					Candy1.candy.CandyType = Candy2.candy.CandyType;
				}
				Candy1.Destroy();
				Candy2.Destroy();
				StartCoroutine(SoundController.Sound.DelayedPlay("perfect",1.8f));
				
				return true;
						
			}else if((CheckSkillType(Candy1 , SkillType.L_SKILL) || CheckSkillType(Candy1 , SkillType.C_SKILL)) 
				&& (CheckSkillType(Candy2 , SkillType.L_SKILL)  || CheckSkillType(Candy2 , SkillType.C_SKILL)) )
			{
				Candy2.candy.State = CandyState.NONE;
				Candy2.candy.isUseSkill = false;
				Candy2.candy.isChangeC = true;
				Candy1.candy.skillType = SkillType.L_C_SKILL;
				
				if(Candy1.candy.CandyType == 100)
				{
					Candy1.candy.CandyType = Candy2.candy.CandyType;
				}
				Candy1.Destroy();
				Candy2.Destroy();
				StartCoroutine(SoundController.Sound.DelayedPlay("perfect",1.8f));
				return true;
						
			}else if((CheckSkillHV(Candy1) || CheckSkillType(Candy1 , SkillType.C_SKILL))
				&& (CheckSkillHV(Candy2) || CheckSkillType(Candy2 , SkillType.C_SKILL)))
			{
				 // Only a bomb in Candy2 is destroyed here; a line skill in Candy2 is just flagged
				 // isChangeC and left in place.
				 if(CheckSkillType(Candy2 , SkillType.C_SKILL))
				 {
					Candy2.candy.State = CandyState.NONE;
					Candy2.candy.isUseSkill = false;
					Candy2.candy.isChangeC = true;
					Candy2.Destroy();
				 }else
				 {
				 	Candy2.candy.State = CandyState.NONE;
					Candy2.candy.isUseSkill = false;
					Candy2.candy.isChangeC = true;
				 }
				Candy1.candy.skillType = SkillType.RANDOM_C_H_V_SKILL;
				
				if(Candy1.candy.CandyType == 100)
				{
					Candy1.candy.CandyType = Candy2.candy.CandyType;
				}
				Candy1.Destroy();
				StartCoroutine(SoundController.Sound.DelayedPlay("perfect",1.8f));
				return true;
			}else if( CheckSkillType(Candy1 ,SkillType.C_SKILL)){
				Candy2.candy.State = CandyState.NONE;
				Candy2.candy.isChangeC = true;
				Candy1.candy.skillType = SkillType.C_SKILL;
				Candy1.candy.CandyType = Candy2.candy.CandyType;
				Candy1.Destroy();
				return true;
			}else if( CheckSkillType(Candy2 , SkillType.C_SKILL) ){
				
				Candy1.candy.State = CandyState.NONE;
				Candy1.candy.isChangeC = true;
				Candy2.candy.skillType = SkillType.C_SKILL;
				Candy2.candy.CandyType = Candy1.candy.CandyType;
				Candy2.Destroy();
				return true;
			}
		}
		// No colour bomb is involved from here on. Two line skills, H or V in any mix, become a
		// cross.
		if(CheckSkillHV(Candy1) && CheckSkillHV(Candy2)){
			Candy1.candy.skillType = SkillType.CROSS_SKILL;
			Candy1.Destroy();
			return true;
		}else if((CheckSkillType(Candy1 , SkillType.T_SKILL) && CheckSkillType(Candy2 , SkillType.T_SKILL)) 
		|| (CheckSkillType(Candy1 , SkillType.L_SKILL) && CheckSkillType(Candy2 , SkillType.L_SKILL)))
		{
			Candy1.candy.skillType = SkillType.CROSS_H3_SKILL;
			Candy1.Destroy();
			return true;
		}
		// Two equal skills not combined above, including two plain candies, give no combination.
		if(Candy1.candy.skillType == Candy2.candy.skillType)
		{
			return false;
		}
		// Remaining mixed pairs resolve as follows. T with L gives CROSS_H3. H/V with T gives
		// METER. H/V with L gives H3 if either candy is H, else V3. An H, V, T or L skill paired
		// with a plain candy matches none of these and returns false.
		if(CheckSkillType(Candy1 , SkillType.T_SKILL) || CheckSkillType(Candy1 ,SkillType.L_SKILL ))
		{
			if(CheckSkillType(Candy2 , SkillType.T_SKILL) || CheckSkillType(Candy2 , SkillType.L_SKILL) )
			{
				Candy1.candy.skillType = SkillType.CROSS_H3_SKILL;
				Candy1.Destroy();
				return true;
			}
		}
		if(CheckSkillHV(Candy1) || CheckSkillType(Candy1 ,SkillType.T_SKILL ))
		{
			if(CheckSkillHV(Candy2) || CheckSkillType(Candy2 , SkillType.T_SKILL) )
			{
				Candy1.candy.skillType = SkillType.METER_SKILL;
				Candy1.Destroy();
				return true;
			}
		}
		if(CheckSkillHV(Candy1) || CheckSkillType(Candy1 ,SkillType.L_SKILL ))
		{
			if(CheckSkillHV(Candy2) || CheckSkillType(Candy2 , SkillType.L_SKILL) )
			{
				if(Candy1.candy.skillType  == SkillType.H_SKILL || Candy2.candy.skillType == SkillType.H_SKILL)
				{
					Candy1.candy.skillType = SkillType.H3_SKILL;
				}else
				{
					Candy1.candy.skillType = SkillType.V3_SKILL;
				}
				Candy1.Destroy();
				return true;
			}
		}
		return false;
	}
	
	
	void Update () 
	{
	}
}
