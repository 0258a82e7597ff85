/*
 * Flies sprites along curved DOTween paths, both to the goal area and between board cells.
 * ClearRemoveDotween spaces flights that share a key using PassLevel.action.dRemoveTime. It then
 * adjusts the target from the cow index and grid size, builds a four-point path with
 * GetCenterPost, and hands it to BaseUIAnimation.FlyAnimation. DotweenSkill and DotweenMoveSkill
 * fly a board piece to a grid cell on a five-point CatmullRom path. When the flight ends,
 * DotweenSkill puts a new top at the cell, and DotweenMoveSkill turns the target candy into a
 * skill. GetPos gives a centre offset for ice of different shapes.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using DG.Tweening;

//飞向目标位置的物体
public class CandyIco : MonoBehaviour
{
    /// <summary>
    /// Straight-line distance from start to target, recomputed for each flight and used to set its
    /// speed or duration.
    /// </summary>
    private float distanceToTarget;
    public GameObject ico;
    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    /// <summary>
    /// The parameter shadows the field, which is why the field is reached through this.ico.
    /// </summary>
    public void SetSprite(Sprite ico)
    {
        this.ico.gameObject.GetComponent<SpriteRenderer>().sprite = ico;
    }

    //获取冰块的飞的位置差半格子的位置，为了中心旋转飞向目标
    public Vector3 GetPos(string key)
    {
        // Keys missing from the ice table get no offset. In the branches below, direction 1 puts
        // the larger offset on negative y, and other directions put it on positive x, in units of
        // DataManager.CandySzie. Shapes not listed also get zero.
        if (!DataManager.Instance.dDataIce.ContainsKey(key))
        {
            return new Vector3(0, 0, 0);
        }

        int shape = int.Parse(DataManager.Instance.dDataIce[key]["shape"]);
        int direction = int.Parse(DataManager.Instance.dDataIce[key]["direction"]);

        Vector3 vPos = new Vector3(0, 0, 0);
        if (shape == 2)
        {
            if (direction == 1)
            {
                vPos = new Vector3(0, -DataManager.CandySzie / 2, 0);
            }
            else
            {
                vPos = new Vector3(DataManager.CandySzie / 2, 0, 0);
            }
        }
        else if (shape == 4)
        {
            vPos = new Vector3(DataManager.CandySzie / 2, -DataManager.CandySzie / 2, 0);
        }
        else if (shape == 6)
        {
            if (direction == 1)
            {
                vPos = new Vector3(DataManager.CandySzie / 2, -DataManager.CandySzie, 0);
            }
            else
            {
                vPos = new Vector3(DataManager.CandySzie, -DataManager.CandySzie / 2, 0);
            }
        }
        else if (shape == 8)
        {
            if (direction == 1)
            {
                vPos = new Vector3(DataManager.CandySzie / 2, -(DataManager.CandySzie + DataManager.CandySzie / 2), 0);
            }
            else
            {
                vPos = new Vector3(DataManager.CandySzie + DataManager.CandySzie / 2, -DataManager.CandySzie / 2, 0);
            }
        }
        else if (shape == 12)
        {
            if (direction == 1)
            {
                vPos = new Vector3(DataManager.CandySzie, -(DataManager.CandySzie + DataManager.CandySzie / 2), 0);
            }
            else
            {
                vPos = new Vector3(DataManager.CandySzie + DataManager.CandySzie / 2, -DataManager.CandySzie, 0);
            }
        }

        return vPos;
    }

    /// <summary>
    /// 飞向目标位置
    /// </summary>
    /// <param name="bOrientation">Bool orientation.</param>
    /// <param name="vPos">目标位置</param>
    /// <param name="sprite_cow">牛牛</param>
    /// <param name="flagOut">是否销毁__</param>
    /// <param name="isCandy">是否是糖果</param>
    /// <param name="key">key__</param>
    /// <param name="ftime">延迟__</param>
    public IEnumerator ClearRemoveDotween(bool bOrientation, Vector3 vPos, Sprite_cow sprite_cow, bool flagOut, bool isCandy = true, string key = "", float ftime = 0.001f)
    {
        // The key check below waits until this initial delay has passed.
        yield return new WaitForSeconds(ftime);//等待ftime再飞

        // Flights that share a key are spaced: a flight within 50 time units of the last recorded
        // one restarts itself with a 0.05 delay and ends this run. Example: recorded 1000 and now
        // 1030, so it retries; at 1080 the gap is 80, so it proceeds and records 1080. An empty
        // key skips this.
        if (key != string.Empty)
        {
            string dKey = key;
            int iTime = Util.GetNowTime_fff();

            if (!PassLevel.action.dRemoveTime.ContainsKey(dKey))
            {
                PassLevel.action.dRemoveTime[dKey] = iTime;
            }
            else
            {
                if (iTime - PassLevel.action.dRemoveTime[dKey] > 50)
                {
                    PassLevel.action.dRemoveTime[dKey] = iTime;
                }
                else
                {
                    StartCoroutine(ClearRemoveDotween(bOrientation, vPos, sprite_cow, flagOut, isCandy, key, 0.05f));
                    yield break;
                }
            }
            // These six keys wait an extra second before flying.
            if (key == "AF" || key == "BF" || key == "CF" || key == "DF" || key == "EF" || key == "FF")
            {
                yield return new WaitForSeconds(1f);//等待1s
            }
        }

        // Only the x parts of these cow-index shifts (0.5, 0.2 or 0) survive, because the next
        // line rebuilds y from the grid height.
        if (sprite_cow.iIndexLocal == 1)
        {
            vPos = vPos + new Vector3(0.5f, -LevelManager.Instance.GribVisibleSize.height * 0.38f - 0.5f + 8, 0);
        }
        if (sprite_cow.iIndexLocal == 2)
        {
            vPos = vPos + new Vector3(0.2f, -LevelManager.Instance.GribVisibleSize.height * 0.38f - 0.5f + 8, 0);
        }
        if (sprite_cow.iIndexLocal == 3)
        {
            vPos = vPos + new Vector3(0, -LevelManager.Instance.GribVisibleSize.height * 0.38f - 0.5f + 8, 0);
        }

        // The target x moves left by (9 minus visible width) times 0.38. Example: width 7 shifts
        // it by 0.76.
        vPos = new Vector3(vPos.x - (9 - LevelManager.Instance.GribVisibleSize.width) * 0.38f, LevelManager.Instance.GribVisibleSize.height * 0.38f + 4, 0);

        if (gameObject.GetComponent<CandyIco>())
        {
            //显示出刚被创建出，还不显示的东西
            gameObject.GetComponent<CandyIco>().ico.GetComponent<SpriteRenderer>().enabled = true;
        }

        // The parameter value is replaced here: true when the target is left of or level with the
        // start, false when it is to the right.
        int r = 2;//距离线段的距离,会产生弯曲的轨迹
        if (vPos.x > transform.localPosition.x)
        {
            bOrientation = false;
        }
        else
        {
            bOrientation = true;
        }

        Vector3 CenterPos1 = this.GetCenterPost(transform.localPosition, vPos, r, bOrientation);

        // The second waypoint dips half a unit down and toward the target side before the curve.
        Vector3 CposLeft = new Vector3(transform.localPosition.x - 0.5f, transform.localPosition.y - 0.5f, transform.localPosition.z);
        if (!bOrientation)
        {
            CposLeft = new Vector3(transform.localPosition.x + 0.5f, transform.localPosition.y - 0.5f, transform.localPosition.z);
        }

        Vector3[] waypoints = new[] { transform.localPosition, CposLeft, CenterPos1, vPos };
        distanceToTarget = Vector3.Distance(transform.localPosition, vPos);
        // Speed is set equal to the distance, so FlyAnimation receives a larger value for longer
        // flights.
        float fspeed = distanceToTarget;//控制速度

        BaseUIAnimation.action.FlyAnimation(gameObject, waypoints, fspeed, sprite_cow, flagOut, isCandy);
    }

    //飞走
    //移动技能
    public IEnumerator DotweenSkill(GameObject candyObj, Vector2 CandyPos, string key)
    {
        // Waits one second, then activates the flying skill piece.
        yield return new WaitForSeconds(1f);
        candyObj.SetActive(true);//激活物体，用来激活飞出的技能棋子

        // Starts true and is flipped below, so the curve always bends with false here.
        bool bOrientation = true;//图腾的话，要变换弯曲的线，二个效果出来，技能

        // The target cell is read after the delay, so it reflects the board at that moment.
        Vector3 vPos = CandySpawner.spawn.CandyObjArray[(int)CandyPos.x, (int)CandyPos.y].transform.localPosition;

        yield return new WaitForSeconds(0.1f);

        int r = 2;//距离线段的距离,会产生弯曲的轨迹

        if (bOrientation)
        {
            bOrientation = false;
        }
        else
        {
            bOrientation = true;
        }

        Vector3 CenterPos1 = this.GetCenterPost(candyObj.transform.localPosition, vPos, r, bOrientation);
        // With r*2+1, which is 5, these extra points bulge less than the main centre point (r is
        // 2), which smooths the CatmullRom curve.
        Vector3 CenterPos2 = this.GetCenterPost(candyObj.transform.localPosition, CenterPos1, r * 2 + 1, bOrientation);
        Vector3 CenterPos3 = this.GetCenterPost(CenterPos1, vPos, r * 2 + 1, bOrientation);

        Vector3[] waypoints = new[] { candyObj.transform.localPosition, CenterPos2, CenterPos1, CenterPos3, vPos };
        distanceToTarget = Vector3.Distance(candyObj.transform.localPosition, vPos);

        // Duration is (0.1 plus distance/20) times 2; for example, distance 4 gives 0.6. When the
        // flight completes, the piece is replaced and isWolfSkill is cleared.
        candyObj.transform.DOLocalPath(waypoints, (0.1f + distanceToTarget / 20) * 2, PathType.CatmullRom, PathMode.Ignore, 10).OnComplete(() =>
        {
            FlySkillEnd(CandyPos, candyObj, key);
            PassLevel.action.isWolfSkill = false;
        });
    }

    /// <summary>
    /// 飞行技能结束
    /// </summary>
    public void FlySkillEnd(Vector2 CandyPos, GameObject candyObj, string key)
    {
        // The skill flight's completion callback routes through here.
        SwitchCandys(CandyPos, candyObj, key);
    }

    //要移动到目标棋子的位置上去，才有技能的效果
    public IEnumerator DotweenMoveSkill(bool bOrientation, GameObject candyObj, Vector3 vPos, Vector2 CandyPos, string key, SkillType skillType)
    {
        // Same curve as DotweenSkill, except the caller chooses the bend side.
        yield return new WaitForSeconds(0.2f);//等待0.2s再飞

        int r = 2;//距离线段的距离,会产生弯曲的轨迹

        Vector3 CenterPos1 = this.GetCenterPost(candyObj.transform.localPosition, vPos, r, bOrientation);
        Vector3 CenterPos2 = this.GetCenterPost(candyObj.transform.localPosition, CenterPos1, r * 2 + 1, bOrientation);
        Vector3 CenterPos3 = this.GetCenterPost(CenterPos1, vPos, r * 2 + 1, bOrientation);

        Vector3[] waypoints = new[] { candyObj.transform.localPosition, CenterPos2, CenterPos1, CenterPos3, vPos };
        distanceToTarget = Vector3.Distance(candyObj.transform.localPosition, vPos);

        // Duration is 0.6 plus distance/20; for example, distance 4 gives 0.8, easing in.
        candyObj.transform.DOLocalPath(waypoints, 0.6f + distanceToTarget / 20, PathType.CatmullRom, PathMode.Ignore, 10).SetEase(Ease.InSine).OnComplete(() =>
        {
            EndFly(candyObj, CandyPos, skillType);
        });
    }

    private void EndFly(GameObject candy, Vector2 CandyPos, SkillType skillType)
    {
        // Converts the target cell first and then destroys the flying copy.
        CandySpawner.spawn.CandyObjArray[(int)CandyPos.x, (int)CandyPos.y].ChangeToSkill(skillType, true, false, true);
        Destroy(candy);
    }

    //替换技能棋子
    private void SwitchCandys(Vector2 ObjPos, GameObject candyObj, string key)
    {
        // Removes the flyer and spawns a new top at that cell, using the given key.
        Destroy(candyObj);

        TopSpawner.spawn.NewTop((int)ObjPos.x, (int)ObjPos.y, key);//暂时用一个新的千层奶油去代替原本的冰块
    }

    //_bOrientation true---right
    //_bOrientation false---left
    public Vector3 GetCenterPost(Vector3 Start, Vector3 End, int r, bool _bOrientation)
    {
        //坐标转化为向量
        float vx = 0;
        // Returns a point beside the midpoint of Start and End, offset perpendicular to the line
        // by half its length divided by r. A larger r gives a flatter curve.
        float vy = 0;

        float px = (Start.x + End.x) / 2;
        float py = (Start.y + End.y) / 2;

        vx = px - Start.x;
        vy = py - Start.y;

        float z = 0;

        z = vx;

        // Example: Start (0,0), End (4,0), r 2. The midpoint is (2,0) and the half vector is
        // (2,0). True gives an offset of (0,-1), so the centre is (2,1); false gives (2,-1).
        if (_bOrientation == true)
        {
            vx = vy / r;
            vy = -z / r;
        }
        else
        {
            vx = -vy / r;
            vy = z / r;
        }

        vx = px - vx;
        vy = py - vy;

        // z is fixed at -2 regardless of the input z values.
        return new Vector3(vx, vy, -2);
    }
}
