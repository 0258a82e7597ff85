/*
 * Drives the scrolling level map. On start it settles VIP state, turns configured button
 * coordinates into map positions, builds one 1280-unit-tall page per map, scrolls to the player's
 * current level, and, after a level is cleared, moves the player marker to the next button. The
 * static `action` field holds the live instance, which other classes and this class's own methods
 * use to reach its lists and dictionaries. `checkLoadEnd` waits until every page reports loaded;
 * after that, `Update` keeps only a small window of pages around the view active. Popup choices
 * (sign-in, sales, skill gifts) are remembered through DataManager DB keys, many of them suffixed
 * with the current day so their counts start over each day.
 */
using DG.Tweening;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class LevelMapUI : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start after InitBtnPos but before InitMap; SetMapPos, MoveCandyPeople and
	/// InitMap's rebuild path read through it, so they need it set first.
	/// </summary>
	public static LevelMapUI action;
	public Component MapUISceneCamera;
	public GameObject background;
	public GameObject MapBase;
	public GameObject MapFather;
	public GameObject LevelSceneUI_Obj;
	/// <summary>
	/// Indexed by level ID starting at 1, and allocated with 551 entries in Start, so InitBtnPos
	/// throws for any level ID above 550.
	/// </summary>
	public Vector2[] mapposTmp;
	public GameObject[] BtnObj;
	public GameObject PeopleObj;
	public GameObject PeopleObjIcon;
	public GameObject NextLevelBtn;
	public GameObject NextLevelPeopleParent;
	public GameObject parUI_levelSelectObj;
	public GameObject parUI_levelUnlockObj;
	public GameObject TempSaveNowBtn;
	public GameObject TempSaveNowPassBtn;
	public int TempSaveNowPassStarCount;
	public GameObject LeveStarAniObj;
	public GameObject[] LBtnGameObj;
	public Dictionary<int, int> DBtnID_MapID;
	public Dictionary<int, Vector3> DBtnID_PosV;
	/// <summary>
	/// Read keyed by level ID in MoveCandyPeople (next level's marker target); a missing level
	/// throws KeyNotFoundException.
	/// </summary>
	public Dictionary<int, Vector3> LocalDBtnID_PosV;
	public List<SelcetLevel> LBtnScript;
	public List<MapRewardBtnScript> LRewardBtnScript;
	public GameObject MaxMapFather;
	public GameObject mapScroll;
	private bool bOpenNewLevel;
	/// <summary>
	/// Zero-based index of the 1280-tall page treated as current; SetMapPos seeds it from the
	/// "mapid" config, and Update then follows the scroll position.
	/// </summary>
	private int mapIndex;
	/// <summary>
	/// Gates Update's page-window logic until Start has built every list it touches.
	/// </summary>
	private bool mapInitEnd;
	/// <summary>
	/// Set by checkLoadEnd; only then does Update deactivate pages outside the window.
	/// </summary>
	private bool mapLoadEnd;
	public int r;
	public List<MapBaseScript> LMapBaseScript;
	/// <summary>
	/// Compared with mapLoadEndCount by checkLoadEnd: loading counts as finished when the two match
	/// and are nonzero.
	/// </summary>
	public int mapLoadCount;
	public int mapLoadEndCount;
	/// <summary>
	/// When true, IEOPENUI re-enables PlayUI after opening it; IEOPENUI sets it back to true when
	/// it ends, so setting it false skips only one such toggle.
	/// </summary>
	public bool bplayui = true;
	private bool bload = true;
	private string nowTime = string.Empty;
	public LevelMapUI()
	{
	}
	/// <summary>
	/// Order matters: VIP flags are set first, collections exist before InitBtnPos and InitMap fill
	/// them, and mapInitEnd is set last so Update does not walk half-built page lists.
	/// </summary>
	private void Start()
	{
		this.checkVipState();
		if (InitGame.isChina)
		{
			this.checkVipStateCN();
			// A nonzero stored value is passed to PayManager as a reward ID string; this method
			// does not clear the key.
			int dBKey = Singleton<DataManager>.Instance.GetDBKey("BUFAPay", 0);
			if (dBKey != 0)
			{
				PayManager.pay.onPaySuccessChinaRewardID(dBKey.ToString());
			}
		}
		this.mapposTmp = new Vector2[551];
		this.bOpenNewLevel = Singleton<UserManager>.Instance.OpenNewLevel;
		this.DBtnID_MapID = new Dictionary<int, int>();
		this.DBtnID_PosV = new Dictionary<int, Vector3>();
		this.LocalDBtnID_PosV = new Dictionary<int, Vector3>();
		this.LBtnScript = new List<SelcetLevel>();
		this.LRewardBtnScript = new List<MapRewardBtnScript>();
		this.BtnObj = new GameObject[DataManager.iLevelMax];
		this.InitBtnPos();
		LevelMapUI.action = this;
		// Creates pages 1 through iMapSize inclusive, so LMapBaseScript ends up with iMapSize
		// entries at indices 0 to iMapSize-1.
		this.InitMap(1, Singleton<DataManager>.Instance.iMapSize, false);
		this.SetBtnToMaxMap();
		this.SetMapPos();
		this.MoveCandyPeople();
		this.CheckFaceBookAskList();
		RectTransform rectTransform = this.background.transform.GetComponent<RectTransform>();
		// One 1280-unit-tall page per map at a width of 720; for example, 10 pages give a height
		// of 12800.
		rectTransform.sizeDelta = new Vector2(720f, (float)(Singleton<DataManager>.Instance.iMapSize * 1280));
		// In China, ChinaOpenUI handles the opening popups instead.
		if (!InitGame.isChina)
		{
			this.CheckUpdate();
		}
		this.showBanner();
		this.ChinaOpenUI();
		this.mapInitEnd = true;
		base.StartCoroutine(this.checkLoadEnd());
	}
	/// <summary>
	/// Polls every 0.1 s; the nonzero check keeps it from finishing before any page has counted
	/// itself.
	/// </summary>
	private IEnumerator checkLoadEnd()
	{
		bool isok = false;
		while (!isok)
		{
			yield return new WaitForSeconds(0.1f);
			if (LevelMapUI.action && LevelMapUI.action.mapLoadCount == LevelMapUI.action.mapLoadEndCount && LevelMapUI.action.mapLoadCount != 0)
			{
				isok = true;
			}
		}
		this.mapLoadEnd = isok;
		this.mapScroll.GetComponent<ScrollRect>().vertical = true;
		// GridLayoutGroup ignores inactive children, so it is switched off before pages are
		// deactivated; otherwise the grid would close the gaps and shift the remaining pages.
		this.background.GetComponent<GridLayoutGroup>().enabled = false;
		// Keeps pages mapIndex-2 through mapIndex+1 active; with mapIndex 5 that is pages 3 to 6.
		for (int i = 0; i < Singleton<DataManager>.Instance.iMapSize; i++)
		{
			if (i < this.mapIndex - 2 || i > this.mapIndex + 1)
			{
				this.LMapBaseScript[i].gameObject.SetActive(false);
			}
		}
		LoadingSceneUI.action.HideLoadingSceneUI();
        yield break;
	}
	/// <summary>
	/// In China, opens the daily sign-in screen only when the player has passed level 6, has no
	/// sign-in key for today, and Util.getInterNetTime() matches the device date in yyyyMMdd form;
	/// otherwise it runs the sale logic. Both run on the CoroutineController instance rather than
	/// on this component.
	/// </summary>
	private void ChinaOpenUI()
	{
		if (InitGame.isChina)
		{
			string nowTime_Day = Util.GetNowTime_Day();
			int dBKey = Singleton<DataManager>.Instance.GetDBKey("DB_GGQianDaoBooL" + nowTime_Day, 0);
			if (Singleton<UserManager>.Instance.iNowPassLevelID >= 6 && dBKey == 0 && Util.getInterNetTime() == DateTime.Now.ToString("yyyyMMdd"))
			{
				DDOLSingleton<CoroutineController>.Instance.StartCoroutine(this.IEOpenSignChinaUI());
			}
			else
			{
				DDOLSingleton<CoroutineController>.Instance.StartCoroutine(this.IEOpenChinaLogic());
			}
		}
	}
	/// <summary>
	/// Each ID is tested on its own: 1–5 and 9–11 grant the matching skill, 6 adds gold and
	/// animates gold icons through LevelSceneUI.action, 7 adds power and refreshes that UI, and 8
	/// adds infinite lives. Any other ID grants nothing, but the reward sound still plays.
	/// </summary>
	public void SendReward(int iOverResultiRewardID, int iOverResultiRewardCount)
	{
		if (iOverResultiRewardID == 1)
		{
			Singleton<UserManager>.Instance.SendRewardSkill(0, iOverResultiRewardCount, Put_SkillType.skill_spoon);
		}
		if (iOverResultiRewardID == 2)
		{
			Singleton<UserManager>.Instance.SendRewardSkill(0, iOverResultiRewardCount, Put_SkillType.skill_xipai);
		}
		if (iOverResultiRewardID == 3)
		{
			Singleton<UserManager>.Instance.SendRewardSkill(0, iOverResultiRewardCount, Put_SkillType.skill_brush);
		}
		if (iOverResultiRewardID == 4)
		{
			Singleton<UserManager>.Instance.SendRewardSkill(0, iOverResultiRewardCount, Put_SkillType.skill_dropper);
		}
		if (iOverResultiRewardID == 5)
		{
			Singleton<UserManager>.Instance.SendRewardSkill(0, iOverResultiRewardCount, Put_SkillType.skill_cream);
		}
		if (iOverResultiRewardID == 9)
		{
			Singleton<UserManager>.Instance.SendRewardSkill(0, iOverResultiRewardCount, Put_SkillType.play1);
		}
		if (iOverResultiRewardID == 10)
		{
			Singleton<UserManager>.Instance.SendRewardSkill(0, iOverResultiRewardCount, Put_SkillType.play2);
		}
		if (iOverResultiRewardID == 11)
		{
			Singleton<UserManager>.Instance.SendRewardSkill(0, iOverResultiRewardCount, Put_SkillType.play3);
		}
		if (iOverResultiRewardID == 6)
		{
			Singleton<UserManager>.Instance.addGold(iOverResultiRewardCount);
			base.StartCoroutine(LevelSceneUI.action.CreateGoldIcon(iOverResultiRewardCount));
		}
		if (iOverResultiRewardID == 7)
		{
			Singleton<UserManager>.Instance.addPower(iOverResultiRewardCount, true);
			LevelSceneUI.action.RefreshUI();
		}
		if (iOverResultiRewardID == 8)
		{
			// Half a unit per count; a count of 3 adds 1.5.
			Singleton<UserManager>.Instance.AddLoveInfinite(0.5f * iOverResultiRewardCount);
		}
		SoundController.Sound.playNow("reward");
	}
	public IEnumerator IEOpenSignChinaUI()
	{
		yield return new WaitForSeconds(0.200f);
		Singleton<UIManager>.Instance.OpenUI(EnumUIType.SignChinaUI, new object[0]);
        yield break;
	}
	public IEnumerator IEOpenChinaLogic()
	{
		yield return new WaitForSeconds(0.200f);
		this.OpenChinaLogic();
        yield break;
	}
	/// <summary>
	/// Runs only above level 20, on the first map visit (the flag is cleared here), and while
	/// today's opening counter is below 2. Candidates 1/4, 2/5 and 3/6 map to sale keys 3, 10 and
	/// 9, each allowed only if that pack's purchase key is zero. A candidate equal to either
	/// remembered slot is skipped, and the first one that qualifies opens SaleChinaUI and ends the
	/// loop. Example: slots 1 and 2 skip i = 1 and 2, so i = 3 opens key 9 if BUYLB9 is still zero.
	/// </summary>
	public void OpenChinaLogic()
	{
		string nowTime_Day = Util.GetNowTime_Day();
		if (Singleton<UserManager>.Instance.iNowPassLevelID > 20 && Singleton<DataManager>.Instance.bFirstLoginMap && Singleton<DataManager>.Instance.GetDBKey("OpenChinaLogic1" + nowTime_Day, 0) < 2)
		{
			Singleton<DataManager>.Instance.bFirstLoginMap = false;
			for (int i = 1; i <= 6; i++)
			{
				if (Singleton<DataManager>.Instance.GetDBKey("OpenChinaLogiclast1", 0) != i && Singleton<DataManager>.Instance.GetDBKey("OpenChinaLogiclast2", 0) != i && ((i == 1 || i == 4) && Singleton<DataManager>.Instance.GetDBKey("PayKeyLogCandyDay_BUYLB3", 0) == 0 || (i == 2 || i == 5) && Singleton<DataManager>.Instance.GetDBKey("PayKeyLogCandyDay_BUYLB10", 0) == 0 || (i == 3 || i == 6) && Singleton<DataManager>.Instance.GetDBKey("PayKeyLogCandyDay_BUYLB9", 0) == 0))
				{
					this.AddOpen();
					if (i == 1 || i == 4)
					{
						Singleton<DataManager>.Instance.iSaleKey = 3;
						this.SetLogiclast(1);
					}
					else if (i == 2 || i == 5)
					{
						Singleton<DataManager>.Instance.iSaleKey = 10;
						this.SetLogiclast(2);
					}
					else if (i == 3 || i == 6)
					{
						this.SetLogiclast(3);
						Singleton<DataManager>.Instance.iSaleKey = 9;
					}
					Singleton<UIManager>.Instance.OpenUI(EnumUIType.SaleChinaUI, new object[0]);
					break;
				}
			}
		}
	}
	/// <summary>
	/// Keeps a two-slot history in which zero means empty: the new index goes into slot 1 and the
	/// old slot 1 moves to slot 2. For example, slot 1 = 2 and index 3 give slot 2 = 2 and slot 1 =
	/// 3.
	/// </summary>
	private void SetLogiclast(int index)
	{
		if (Singleton<DataManager>.Instance.GetDBKey("OpenChinaLogiclast1", 0) == 0)
		{
			Singleton<DataManager>.Instance.SaveDBKey("OpenChinaLogiclast1", index);
		}
		else
		{
			Singleton<DataManager>.Instance.SaveDBKey("OpenChinaLogiclast2", Singleton<DataManager>.Instance.GetDBKey("OpenChinaLogiclast1", 0));
			Singleton<DataManager>.Instance.SaveDBKey("OpenChinaLogiclast1", index);
		}
	}
	/// <summary>
	/// Bumps today's counter, which OpenChinaLogic keeps below 2.
	/// </summary>
	public void AddOpen()
	{
		string nowTime_Day = Util.GetNowTime_Day();
		int dBKey = Singleton<DataManager>.Instance.GetDBKey("OpenChinaLogic1" + nowTime_Day, 0);
		Singleton<DataManager>.Instance.SaveDBKey("OpenChinaLogic1" + nowTime_Day, dBKey + 1);
	}
	/// <summary>
	/// An open time of zero means VIP was never bought. Otherwise VIP holds while the stored close
	/// time is later than Util.GetNowTime(). When it has expired, PayManager is told, and on
	/// Android with b_isGoolge the current activity's "queryVip" Java method is called through the
	/// Unity player class.
	/// </summary>
	private void checkVipState()
	{
		int dBKey = Singleton<DataManager>.Instance.GetDBKey("dbVipOpenTime", 0);
		if (dBKey == 0)
		{
			Singleton<DataManager>.Instance.bvip = false;
		}
		else
		{
			int nowTime = Util.GetNowTime();
			int dBKey2 = Singleton<DataManager>.Instance.GetDBKey("dbVipCloseTime", 0);
			if (dBKey2 > nowTime)
			{
				Singleton<DataManager>.Instance.bvip = true;
			}
			else
			{
				PayManager.pay.GuoQiVip();
				if (Application.platform == RuntimePlatform.Android && Singleton<DataManager>.Instance.b_isGoolge)
				{
					AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
					androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
					AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
					androidJavaObject.Call("queryVip", new object[0]);
				}
			}
		}
	}
	/// <summary>
	/// Sets the VIP flag and its perks together: VIP halves ResTime to 150 and raises iLoveMaxAll
	/// to 35; otherwise they are 300 and 30. A stored zero means VIP was never bought.
	/// </summary>
	private void checkVipStateCN()
	{
		int dBKey = Singleton<DataManager>.Instance.GetDBKey("CnVipOverTime", 0);
		if (dBKey == 0)
		{
			Singleton<DataManager>.Instance.bvipcn = false;
			Singleton<LevelManager>.Instance.ResTime = 300;
			Singleton<DataManager>.Instance.iLoveMaxAll = 30;
		}
		else
		{
			int nowTime = Util.GetNowTime();
			int dBKey2 = Singleton<DataManager>.Instance.GetDBKey("CnVipOverTime", 0);
			if (dBKey2 > nowTime)
			{
				Singleton<DataManager>.Instance.bvipcn = true;
				Singleton<LevelManager>.Instance.ResTime = 150;
				Singleton<DataManager>.Instance.iLoveMaxAll = 35;
			}
			else
			{
				Singleton<DataManager>.Instance.bvipcn = false;
				Singleton<LevelManager>.Instance.ResTime = 300;
				Singleton<DataManager>.Instance.iLoveMaxAll = 30;
			}
		}
	}
	public void LevelMapUpdate()
	{
		this.RePlay();
	}
	/// <summary>
	/// Shows the banner only on Android with b_isGoolge, when the ad-free key is not 1 and the
	/// player has passed at least level 23.
	/// </summary>
	public void showBanner()
	{
		if (Application.platform == RuntimePlatform.Android && Singleton<DataManager>.Instance.b_isGoolge)
		{
			if (Singleton<DataManager>.Instance.GetDBKey("db_ADFree", 0) == 1)
			{
				return;
			}
			if (Singleton<UserManager>.Instance.iNowPassLevelID < 23)
			{
				return;
			}
			AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
			androidJavaObject.Call("showBanner", new object[0]);
		}
	}
	public void CheckUpdate()
	{
		this.OpenSign();
	}
	private IEnumerator openSale()
	{
		yield return new WaitForSeconds(1f);
		this.in_map_openSale();
        yield break;
	}
	/// <summary>
	/// A VIP player gets the VIP reward screen once per day (today's key is zero); anyone else goes
	/// through the map sale logic.
	/// </summary>
	public void CheckVip()
	{
		if (Singleton<DataManager>.Instance.bvip)
		{
			string nowTime_Day = Util.GetNowTime_Day();
			int dBKey = Singleton<DataManager>.Instance.GetDBKey("DB_RewardVIP_" + nowTime_Day, 0);
			if (dBKey == 0)
			{
				Singleton<UIManager>.Instance.OpenUI(EnumUIType.VipReward2UI, new object[0]);
			}
		}
		else
		{
			this.in_map_openSale();
		}
	}
	/// <summary>
	/// The sign-in screen opens after a 1 s delay when today has no sign-in key and the player has
	/// passed level 19; otherwise the sale logic runs instead.
	/// </summary>
	public void OpenSign()
	{
		string nowTime_Day = Util.GetNowTime_Day();
		int dBKey = Singleton<DataManager>.Instance.GetDBKey("DB_Sgin_" + nowTime_Day, 0);
		if (dBKey == 0 && Singleton<UserManager>.Instance.iNowPassLevelID >= 19)
		{
			base.StartCoroutine(this.IEOpenSig());
		}
		else
		{
			this.in_map_openSale();
		}
	}
	private IEnumerator IEOpenSig()
	{
		yield return new WaitForSeconds(1f);
		Singleton<UIManager>.Instance.OpenUI(EnumUIType.SignUI, new object[0]);
        yield break;
	}
	/// <summary>
	/// Runs at most once: DB_in_map_openSale is written as 1 before any popup opens, and this class
	/// never clears it. The branch depends on the login state and the 499_02 purchase key, with
	/// GetOpenCount gating how often each popup appears.
	/// </summary>
	public void in_map_openSale()
	{
		if (InitGame.isChina)
		{
			return;
		}
		if (Singleton<UserManager>.Instance.iNowPassLevelID < 26)
		{
			return;
		}
		int dBKey = Singleton<DataManager>.Instance.GetDBKey("DB_in_map_openSale", 0);
		if (dBKey == 1)
		{
			return;
		}
		int dBKey2 = Singleton<DataManager>.Instance.GetDBKey("PayKeyLogCandyDay_499_02", 0);
		Singleton<DataManager>.Instance.SaveDBKey("DB_in_map_openSale", 1);
		if (FaceBookApi.Action.bLoginState())
		{
			if (dBKey2 == 1)
			{
				// Unity's integer Range excludes its max, so num is 1–99 and num <= 50 covers 50
				// of the 99 values.
				int num = UnityEngine.Random.Range(1, 100);
				if (this.GetOpenCount(1))
				{
					if (num <= 50)
					{
						Singleton<UIManager>.Instance.OpenUI(EnumUIType.LoveSaleUI, new object[0]);
					}
				}
				else
				{
					FaceBookApi.Action.Invite();
				}
			}
			else
			{
				Singleton<UIManager>.Instance.OpenUI(EnumUIType.SignUI, new object[0]);
				if (this.GetOpenCount(2))
				{
					Singleton<UIManager>.Instance.OpenUI(EnumUIType.SuperSaleUI, new object[0]);
				}
			}
		}
		else if (dBKey2 == 1)
		{
			if (this.GetOpenCount(2))
			{
				Singleton<UIManager>.Instance.OpenUI(EnumUIType.LoveSaleUI, new object[0]);
			}
			else
			{
				Singleton<UIManager>.Instance.OpenUI(EnumUIType.FriendsUI, new object[0]);
			}
		}
		else
		{
			// num2 is 1–3999, split into four bands of about a quarter each: 1–999, 1000–1999,
			// 2000–2999 and 3000–3999.
			int num2 = UnityEngine.Random.Range(1, 4000);
			if (this.GetOpenCount(1))
			{
				if (num2 < 1000)
				{
					Singleton<UIManager>.Instance.OpenUI(EnumUIType.LoveSaleUI, new object[0]);
				}
				else if (num2 < 2000)
				{
					Singleton<UIManager>.Instance.OpenUI(EnumUIType.SuperSaleUI, new object[0]);
				}
				else if (num2 < 3000)
				{
					Singleton<UIManager>.Instance.OpenUI(EnumUIType.BuyDaojuLbUI1, new object[0]);
				}
				else if (num2 <= 4000)
				{
					Singleton<UIManager>.Instance.OpenUI(EnumUIType.BuyDaojuLbUI2, new object[0]);
				}
			}
			else
			{
				Singleton<UIManager>.Instance.OpenUI(EnumUIType.FriendsUI, new object[0]);
			}
			Debug.Log(num2);
		}
	}
	/// <summary>
	/// A per-slot counter cycling 0→1→2→3→0 that returns true only on the step from 0. Starting
	/// from 0, calls return true, false, false, false, then true again, so a popup gated by it
	/// shows on every fourth call.
	/// </summary>
	public bool GetOpenCount(int i)
	{
		int num = Singleton<DataManager>.Instance.GetDBKey("DB_MapCount_" + i, 0);
		if (num == 0)
		{
			num++;
			Singleton<DataManager>.Instance.SaveDBKey("DB_MapCount_" + i, num);
			return true;
		}
		num++;
		if (num == 4)
		{
			num = 0;
		}
		Singleton<DataManager>.Instance.SaveDBKey("DB_MapCount_" + i, num);
		return false;
	}
	public void SetBtnToMaxMap()
	{
	}
	/// <summary>
	/// Consumes the bReplay flag so PlayUI opens once per request.
	/// </summary>
	private void RePlay()
	{
		if (Singleton<DataManager>.Instance.bReplay)
		{
			Singleton<DataManager>.Instance.bReplay = false;
			Singleton<UIManager>.Instance.OpenUI(EnumUIType.PlayUI, new object[0]);
		}
	}
	/// <summary>
	/// Waits until the object exists, then deactivates and reactivates it so its disable and enable
	/// handlers run again.
	/// </summary>
	private IEnumerator IEShowLevelSceneUI()
	{
		yield return new WaitForSeconds(0.1f);
		while (true)
		{
			yield return new WaitForSeconds(0.1f);
			if (this.LevelSceneUI_Obj)
			{
				this.LevelSceneUI_Obj.SetActive(false);
				this.LevelSceneUI_Obj.SetActive(true);
				break;
			}
		}
        yield break;
    }
	/// <summary>
	/// Runs only for a passed level between 4 and iLevelMax. The background is placed so the
	/// current button sits in view. Example: mapid 2 and button y 400 give num2 = 1280 - 400 + 360
	/// = 1240 and num3 = -3840, so the background y is -2600, and x = -360 is half the 720 width.
	/// </summary>
	private void SetMapPos()
	{
		if (Singleton<UserManager>.Instance.iNowPassLevelID > 3 && Singleton<UserManager>.Instance.iNowPassLevelID <= DataManager.iLevelMax)
		{
			int num = int.Parse(Singleton<DataManager>.Instance.dDataMapBtnConf[Singleton<UserManager>.Instance.iNowPassLevelID.ToString()]["mapid"]);
			this.mapIndex = num;
			Vector3 vector = LevelMapUI.action.DBtnID_PosV[Singleton<UserManager>.Instance.iNowPassLevelID];
			float num2 = vector.y;
			num2 = 1280f - num2 + 360f;
			float num3 = (float)((num + 1) * 1280) * -1f;
			this.background.transform.localPosition = new Vector3(-360f, num3 + num2, 0f);
			RectTransform rectTransform = this.background.transform.GetComponent<RectTransform>();
			rectTransform.sizeDelta = new Vector2(720f, (float)(Singleton<DataManager>.Instance.iMapSize * 1280));
		}
	}
	/// <summary>
	/// Plays once per newly opened level, since the flag is cleared here, and not at the last
	/// level. The marker is reparented keeping its world position, then tweened in 1 s to the next
	/// level's button plus (120, 10). OpenNextLevelBtn runs on completion, while the star animation
	/// on the just-passed button plays at the same time.
	/// </summary>
	private void MoveCandyPeople()
	{
		if (Singleton<UserManager>.Instance.OpenNewLevel)
		{
			if (Singleton<UserManager>.Instance.iNowPassLevelID >= DataManager.iLevelMax)
			{
				return;
			}
			Singleton<UserManager>.Instance.OpenNewLevel = false;
			this.PeopleObjIcon.transform.SetParent(LevelMapUI.action.NextLevelPeopleParent.transform, true);
			Vector3 vector = LevelMapUI.action.LocalDBtnID_PosV[Singleton<UserManager>.Instance.iNowPassLevelID + 1];
			vector += new Vector3(120f, 10f, 0f);
			Vector3 localPosition = this.PeopleObjIcon.transform.localPosition;
			// A start point more than 800 units from the target is moved down one page height
			// (1280) before the tween.
			if ((localPosition - vector).magnitude > 800f)
			{
				localPosition -= new Vector3(0f, 1280f, 0f);
				this.PeopleObjIcon.transform.localPosition = localPosition;
			}
			Vector3[] array = new Vector3[]
			{
				vector
			};
			// Cleared again by IEOPENUI 0.7 s after the next-level button opens.
			Singleton<DataManager>.Instance.bLevelMoveing = true;
			this.PeopleObjIcon.transform.DOLocalPath(array, 1f, PathType.CatmullRom, PathMode.TopDown2D, 20, null).SetEase(Ease.InSine).OnComplete(delegate
            {
                this.OpenNextLevelBtn();
            });
			SelcetLevel component = this.TempSaveNowPassBtn.GetComponent<SelcetLevel>();
			component.StarAni(this.TempSaveNowPassStarCount);
		}
	}
	/// <summary>
	/// The next level's button sprite comes from its "type" entry (1 if the level is past the
	/// table), with type 8 loaded at 120x129 and the others at 106x99. The level is then selected
	/// in the global state and the unlock and select effects are spawned.
	/// </summary>
	public void OpenNextLevelBtn()
	{
		int num = Singleton<UserManager>.Instance.iNowPassLevelID + 1;
		int num2 = 1;
		if (num <= Singleton<DataManager>.Instance.dDataLevelSelect.Count)
		{
			num2 = int.Parse(Singleton<DataManager>.Instance.dDataLevelSelect[string.Empty + num]["type"].ToString());
		}
		Image component = LevelMapUI.action.NextLevelBtn.transform.GetComponent<Image>();
		if (num2 == 8)
		{
			component.sprite = Util.GetResourcesSprite("Img/btn1/Btn" + num2, 120, 129);
		}
		else
		{
			component.sprite = Util.GetResourcesSprite("Img/btn1/Btn" + num2, 106, 99);
		}
		DataManager.iSelectNowLv = num;
		LevelManager.isNetLoadOver = false;
		Singleton<LevelManager>.Instance.iLevelIndex = num;
		SoundController.Sound.playNow("ui_level_unlock");
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.parUI_levelUnlockObj);
		// Position is set while the object has no parent, and SetParent with worldPositionStays
		// false keeps it as a local value, so each effect ends up at local (0, 15, 0) under the
		// saved button.
		gameObject.transform.position = new Vector3(0f, 15f, 0f);
		gameObject.transform.SetParent(this.TempSaveNowBtn.transform, false);
		GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(LevelMapUI.action.parUI_levelSelectObj);
		gameObject2.transform.position = new Vector3(0f, 15f, 0f);
		gameObject2.transform.SetParent(this.TempSaveNowBtn.transform, false);
		DDOLSingleton<CoroutineController>.Instance.StartCoroutine(this.IEOPENUI());
	}
	/// <summary>
	/// Offers after unlocking are tried in order: skill gift, new pack, sign-in, special sale, pack
	/// logic. Any of the last four that opens ends the coroutine. A skill gift waits 3 s and then
	/// continues like the PlayUI path, which waits until PlayUI.action exists and reactivates it.
	/// </summary>
	private IEnumerator IEOPENUI()
	{
		yield return new WaitForSeconds(0.7f);
		Singleton<DataManager>.Instance.bLevelMoveing = false;
		if (this.open_skill())
		{
			yield return new WaitForSeconds(3f);
		}
		else if (this.open_NewLB())
		{
            yield break;
		}
		else if (this.open_NewSIG())
		{
            yield break;
		}
		else if (this.open_yiyuantehui())
		{
            yield break;
		}
		else if (this.open_LBLogic())
		{
            yield break;
		}
		else
		{
			Singleton<UIManager>.Instance.OpenUI(EnumUIType.PlayUI, new object[0]);
		}
		bool bTemp = true;
		if (this.bplayui)
		{
			while (bTemp)
			{
				yield return new WaitForSeconds(0.1f);
				if (PlayUI.action)
				{
					PlayUI.action.gameObject.SetActive(false);
					PlayUI.action.gameObject.SetActive(true);
					bTemp = false;
				}
			}
		}
		this.bplayui = true;
        yield break;
    }
	/// <summary>
	/// Uses the same conditions as ChinaOpenUI and OpenSign, but opens the screen at once and
	/// reports whether it did.
	/// </summary>
	public bool open_NewSIG()
	{
		if (InitGame.isChina)
		{
			string nowTime_Day = Util.GetNowTime_Day();
			int dBKey = Singleton<DataManager>.Instance.GetDBKey("DB_GGQianDaoBooL" + nowTime_Day, 0);
			if (Singleton<UserManager>.Instance.iNowPassLevelID >= 6 && dBKey == 0 && Util.getInterNetTime() == DateTime.Now.ToString("yyyyMMdd"))
			{
				Singleton<UIManager>.Instance.OpenUI(EnumUIType.SignChinaUI, new object[0]);
				return true;
			}
		}
		else
		{
			string nowTime_Day2 = Util.GetNowTime_Day();
			int dBKey2 = Singleton<DataManager>.Instance.GetDBKey("DB_Sgin_" + nowTime_Day2, 0);
			if (dBKey2 == 0 && Singleton<UserManager>.Instance.iNowPassLevelID >= 19)
			{
				Singleton<UIManager>.Instance.OpenUI(EnumUIType.SignUI, new object[0]);
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// China only: offers sale key 3 when BUYLB3 is unbought and the player has passed level 9.
	/// </summary>
	public bool open_yiyuantehui()
	{
		if (!InitGame.isChina)
		{
			return false;
		}
		if (Singleton<DataManager>.Instance.GetDBKey("PayKeyLogCandyDay_BUYLB3", 0) > 0)
		{
			return false;
		}
		if (Singleton<UserManager>.Instance.iNowPassLevelID >= 9)
		{
			Singleton<DataManager>.Instance.iSaleKey = 3;
			Singleton<UIManager>.Instance.OpenUI(EnumUIType.SaleChinaUI, new object[0]);
			return true;
		}
		return false;
	}
	/// <summary>
	/// China only: with any level passed and BUYLB5 unbought it always opens, and because IEOPENUI
	/// checks it before sign-in it takes priority there.
	/// </summary>
	public bool open_NewLB()
	{
		if (!InitGame.isChina)
		{
			return false;
		}
		if (Singleton<UserManager>.Instance.iNowPassLevelID < 1)
		{
			return false;
		}
		if (Singleton<DataManager>.Instance.GetDBKey("PayKeyLogCandyDay_BUYLB5", 0) > 0)
		{
			return false;
		}
		Singleton<DataManager>.Instance.iSaleKey = 5;
		Singleton<UIManager>.Instance.OpenUI(EnumUIType.SaleChinaUI, new object[0]);
		return true;
	}
	/// <summary>
	/// Returns false, so IEOPENUI moves on to opening PlayUI.
	/// </summary>
	public bool open_LBLogic()
	{
		return false;
	}
	/// <summary>
	/// Maps the passed level to a reward ID (3→1, 5→4, 8→3, 11→2, 14→5, 7→9, 13→10, 17→11). IDs of
	/// 5 or less return false, so only levels 7, 13 and 17 can show a gift. Example: level 13 gives
	/// ID 10, which shows only if DB_SkillOpen_10 is 1; the key is then reset to 0, so the gift
	/// appears once.
	/// </summary>
	public bool open_skill()
	{
		int iNowPassLevelID = Singleton<UserManager>.Instance.iNowPassLevelID;
		if (iNowPassLevelID != 3 && iNowPassLevelID != 5 && iNowPassLevelID != 8 && iNowPassLevelID != 11 && iNowPassLevelID != 14 && iNowPassLevelID != 7 && iNowPassLevelID != 13 && iNowPassLevelID != 17)
		{
			return false;
		}
		int num = 1;
		if (iNowPassLevelID == 3)
		{
			num = 1;
		}
		if (iNowPassLevelID == 5)
		{
			num = 4;
		}
		if (iNowPassLevelID == 8)
		{
			num = 3;
		}
		if (iNowPassLevelID == 11)
		{
			num = 2;
		}
		if (iNowPassLevelID == 14)
		{
			num = 5;
		}
		if (iNowPassLevelID == 7)
		{
			num = 9;
		}
		if (iNowPassLevelID == 13)
		{
			num = 10;
		}
		if (iNowPassLevelID == 17)
		{
			num = 11;
		}
		if (num <= 5)
		{
			return false;
		}
		int dBKey = Singleton<DataManager>.Instance.GetDBKey("DB_SkillOpen_" + num, 0);
		if (dBKey == 1)
		{
			Singleton<DataManager>.Instance.SaveDBKey("DB_SkillOpen_" + num, 0);
			if (num == 4)
			{
				num = 2;
			}
			else if (num == 2)
			{
				num = 4;
			}
			Singleton<DataManager>.Instance.FreeDropsCount = 1;
			this.ShowSkillIcon(num, true);
			return true;
		}
		return false;
	}
	/// <summary>
	/// Hides the reward icon at the list index equal to the passed level ID, then opens FreeDropsUI
	/// for the given skill.
	/// </summary>
	public void ShowSkillIcon(int iSkillID, bool bHideRewardIcon = false)
	{
		int iNowPassLevelID = Singleton<UserManager>.Instance.iNowPassLevelID;
		LevelMapUI.action.LRewardBtnScript[iNowPassLevelID].HideRewardIcon();
		Singleton<DataManager>.Instance.FreeDropsID = iSkillID;
		Singleton<UIManager>.Instance.OpenUI(EnumUIType.FreeDropsUI, new object[0]);
	}
	/// <summary>
	/// Same screen without touching any map icon, and with the count forced to 1.
	/// </summary>
	public void ShowSkillIconForSuperSaleUI(int iSkillID)
	{
		Singleton<DataManager>.Instance.FreeDropsID = iSkillID;
		Singleton<DataManager>.Instance.FreeDropsCount = 1;
		Singleton<UIManager>.Instance.OpenUI(EnumUIType.FreeDropsUI, new object[0]);
	}
	/// <summary>
	/// Without bUpdate, creates pages iStartIndex..iEndIndex inclusive and appends them, leaving
	/// MaxMapFather as the last one created. With bUpdate, destroys every button and its reward
	/// button at the same index (so LRewardBtnScript must be at least as long as LBtnScript), then
	/// re-inits buttons on existing pages for j in [iStartIndex, iEndIndex). For example, (1, 5)
	/// rebuilds pages 0–3 but creates 5 pages.
	/// </summary>
	public void InitMap(int iStartIndex, int iEndIndex, bool bUpdate = false)
	{
		if (this.LMapBaseScript == null)
		{
			this.LMapBaseScript = new List<MapBaseScript>();
		}
		if (bUpdate)
		{
			for (int i = 0; i < LevelMapUI.action.LBtnScript.Count; i++)
			{
				if (LevelMapUI.action.LBtnScript[i] != null)
				{
					LevelMapUI.action.LBtnScript[i].DesMe();
					// Destroy takes effect at the end of the frame, so thisobj can still be read
					// on the next line.
					UnityEngine.Object.Destroy(LevelMapUI.action.LBtnScript[i]);
					UnityEngine.Object.Destroy(LevelMapUI.action.LBtnScript[i].thisobj);
					if (LevelMapUI.action.LRewardBtnScript[i])
					{
						LevelMapUI.action.LRewardBtnScript[i].DesMe();
					}
					if (LevelMapUI.action.LRewardBtnScript[i])
					{
						UnityEngine.Object.Destroy(LevelMapUI.action.LRewardBtnScript[i]);
					}
					if (LevelMapUI.action.LRewardBtnScript[i])
					{
						UnityEngine.Object.Destroy(LevelMapUI.action.LRewardBtnScript[i].thisobj);
					}
				}
			}
			LevelMapUI.action.LBtnScript = new List<SelcetLevel>();
			LevelMapUI.action.LRewardBtnScript = new List<MapRewardBtnScript>();
			for (int j = iStartIndex; j < iEndIndex; j++)
			{
				this.LMapBaseScript[j - 1].InitBtn(j, true);
			}
		}
		else
		{
			for (int k = iStartIndex; k <= iEndIndex; k++)
			{
				GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.MapBase);
				gameObject.transform.SetParent(this.MapFather.transform, false);
				gameObject.SetActive(true);
				MapBaseScript component = gameObject.GetComponent<MapBaseScript>();
				component.SetMapBg(this.mapScroll, k, 1);
				component.InitBtn(k, false);
				this.MaxMapFather = gameObject;
				this.LMapBaseScript.Add(component);
			}
		}
	}
	/// <summary>
	/// Shifts the configured coordinates so (360, 640) becomes (0, 0): x - 360 and 640 - y. Some
	/// level ranges are nudged down. Example: level 80 at (500, 300) becomes (140, 340), then y -
	/// 30 gives 310.
	/// </summary>
	public void InitBtnPos()
	{
		for (int i = 1; i <= DataManager.iLevelMax; i++)
		{
			int num = int.Parse(Singleton<DataManager>.Instance.dDataMapBtnConf[i.ToString()]["x"]);
			num -= 360;
			int num2 = int.Parse(Singleton<DataManager>.Instance.dDataMapBtnConf[i.ToString()]["y"]);
			num2 = 640 - num2;
			if (i >= 79 && i <= 90)
			{
				num2 -= 30;
			}
			else if (i >= 91 && i <= 100)
			{
				num2 -= 20;
			}
			else if (i > 430)
			{
				num2 -= 20;
			}
			this.mapposTmp[i] = new Vector2((float)num, (float)num2);
		}
	}
	private void Update()
	{
		// A click that hits nothing, or hits a reward icon, returns early and skips the page logic
		// for that frame.
		if (Input.GetMouseButtonDown(0))
		{
			GameObject gameObject = this.TouchChecker(Input.mousePosition);
            if (gameObject == null)
            {
                return;
            }
			if (gameObject.name.LastIndexOf("ClickRewardIcon") >= 0)
			{
				Debug.Log("Pointer.name=" + gameObject.name);
				return;
			}
		}
		if (this.background && this.mapInitEnd)
		{
			// Finds the page under the view centre. Example: y = -3000 gives 3640 / 1280 = 2 by
			// integer division.
			float num = Math.Abs(this.background.transform.localPosition.y) + 640f;
			int num2 = (int)num / 1280;
			// Scrolling one or more pages forward activates and refreshes the page after the new
			// index in mode 1; scrolling back does the same for the page before it in mode 2.
			if (num2 >= this.mapIndex + 1)
			{
				this.mapIndex = num2;
				if (this.mapIndex + 1 < this.LMapBaseScript.Count)
				{
					this.LMapBaseScript[this.mapIndex + 1].gameObject.SetActive(true);
					this.LMapBaseScript[this.mapIndex + 1].UpBG(this.mapScroll, 1);
				}
			}
			if (num2 <= this.mapIndex - 1)
			{
				this.mapIndex = num2;
				if (this.mapIndex - 1 >= 0)
				{
					this.LMapBaseScript[this.mapIndex - 1].gameObject.SetActive(true);
					this.LMapBaseScript[this.mapIndex - 1].UpBG(this.mapScroll, 2);
				}
			}
			if (this.mapLoadEnd)
			{
				for (int i = 0; i < Singleton<DataManager>.Instance.iMapSize; i++)
				{
					if (i >= this.mapIndex - 2 && i <= this.mapIndex + 1)
					{
						this.LMapBaseScript[i].gameObject.SetActive(true);
					}
					else
					{
						this.LMapBaseScript[i].gameObject.SetActive(false);
					}
				}
			}
		}
		// With no network, vertical scrolling is turned off; nothing in this method turns it back
		// on.
		if (Application.internetReachability == NetworkReachability.NotReachable && this.mapScroll && this.mapScroll.GetComponent<ScrollRect>())
		{
			this.mapScroll.GetComponent<ScrollRect>().vertical = false;
		}
	}
	/// <summary>
	/// Tries the raw mouse point, then its world position from Camera.main, then a
	/// WorldToScreenPoint conversion, and returns the first collider's GameObject, or null if none
	/// hits.
	/// </summary>
	public GameObject TouchChecker(Vector3 mouseposition)
	{
		if (Physics2D.OverlapPoint(mouseposition))
		{
			GameObject gameObject = Physics2D.OverlapPoint(mouseposition).gameObject;
			return gameObject;
		}
		Vector3 vector = Camera.main.ScreenToWorldPoint(mouseposition);
		Vector2 vector2 = new Vector2(vector.x, vector.y);
		if (Physics2D.OverlapPoint(vector2))
		{
			GameObject gameObject2 = Physics2D.OverlapPoint(vector2).gameObject;
			return gameObject2;
		}
		vector = Camera.main.WorldToScreenPoint(mouseposition);
		vector2 = new Vector2(vector.x, vector.y);
		if (Physics2D.OverlapPoint(vector2))
		{
			GameObject gameObject3 = Physics2D.OverlapPoint(vector2).gameObject;
			return gameObject3;
		}
		return null;
	}
	public void selectMap()
	{
	}
	/// <summary>
	/// When logged in, fetches app requests and handles those whose message equals
	/// FaceBookApi.FacebookAskString: if SendLoveList succeeds the request is deleted. Otherwise
	/// DB_FacebookLogin is set to 1, LivesUI opens, and the remaining requests are left
	/// unprocessed. Requests with other messages are left untouched.
	/// </summary>
	public void CheckFaceBookAskList()
	{
		int dBKey = Singleton<DataManager>.Instance.GetDBKey("DB_FacebookLogin", 0);
		if (Facebook.Unity.FB.IsLoggedIn)
		{
			Facebook.Unity.FB.API("/me/apprequests", Facebook.Unity.HttpMethod.GET, delegate(Facebook.Unity.IGraphResult result)
			{
				JsonData jsonData = JsonMapper.ToObject(result.RawResult);
				for (int i = 0; i < jsonData["data"].Count; i++)
				{
					FaceBookMessage faceBookMessage;
					faceBookMessage.id = jsonData["data"][i]["id"].ToString();
					faceBookMessage.from_id = jsonData["data"][i]["from"]["id"].ToString();
					faceBookMessage.from_name = jsonData["data"][i]["from"]["name"].ToString();
					faceBookMessage.message = jsonData["data"][i]["message"].ToString();
					faceBookMessage.created_time = jsonData["data"][i]["created_time"].ToString();
					Debug.Log("Map _FaceBookMessage.message = " + faceBookMessage.message);
					if (faceBookMessage.message == FaceBookApi.FacebookAskString)
					{
						Debug.Log("Map 1 _FaceBookMessage.message = " + faceBookMessage.message);
						if (FaceBookApi.Action.SendLoveList(faceBookMessage.from_id))
						{
							Facebook.Unity.FB.API(faceBookMessage.id, Facebook.Unity.HttpMethod.DELETE, delegate(Facebook.Unity.IGraphResult _result)
							{
							}, null);
						}
						else
						{
							Singleton<DataManager>.Instance.SaveDBKey("DB_FacebookLogin", 1);
							Singleton<UIManager>.Instance.OpenUI(EnumUIType.LivesUI, new object[0]);
							return;
						}
					}
				}
			}, null);
		}
	}
}
