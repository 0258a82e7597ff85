/*
 * Animates one candy on the board with DOTween: removal pops, special-skill combos, swap feedback,
 * falls along straight or multi-cell paths, and the bounce or squash played on landing. It lives
 * on a child of the CandyObj, which it fetches from its parent in Awake, and hands control back
 * through CandyObj callbacks such as MoveEnd, DropEnd, DropEndAnimChangeState, SwithOutEnd and
 * RemoveAnimEnd. Fall speed is chosen once from animationStyle. The landing animation depends on
 * mMoveType, which only IEDrop2 sets. The jitter loops keep rescheduling themselves until their
 * flag (onShaking or IsFouronShaking) is cleared, usually by Reset.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using DG.Tweening.Core;

public class CandyObjAnim : MonoBehaviour
{
	public CandyStyle candyStyle;
	public CandyObj candyObjScript;
	/// <summary>
	/// Units per second for falls and moves, set only by InitStyle during Awake. Changing
	/// animationStyle afterwards does not change it.
	/// </summary>
	private float speed;
	/// <summary>
	/// Direction of the last multi-cell fall. Only SetDirection assigns it and nothing here sets it
	/// back to NONE, so once set it keeps steering MoveEndStyle for soft candies on every later
	/// landing.
	/// </summary>
	private MoveType mMoveType;
	public AnimationStyle animationStyle = AnimationStyle.CandyCrash;
	public GameObject LinePrefab;
	/// <summary>
	/// Keeps the CCChake and EndLine jitter loops alive. Each loop checks it on its next step and,
	/// once it is false, snaps back to the origin.
	/// </summary>
	private bool onShaking;
	private float delayTime = 0.05f;
    /// <summary>
    /// Set by CheckFallGridNum for long falls and cleared by ResetHighFall.
    /// </summary>
    private bool isHighFall;
    public bool IsHighShaking;

    public bool isUse = true;

    public float RemvoeEffectTime = 1f;

	public float Speed
	{
		get
		{
			return this.speed;
		}
	}

    public float DelayTime
    {
        get
        {
            return this.delayTime;
        }
    }

	/// <summary>
	/// Read-only in practice: the setter discards the value, so only CheckFallGridNum and
	/// ResetHighFall change the backing field.
	/// </summary>
	public bool IsHighFall {
		get {
			return isHighFall;
		}
		set {
		}
	}

    public bool IsFouronShaking;


    float fourShakeOffset = 0.03f;
    float fourShakeDur = 0.03f;

	/// <summary>
	/// Stops both jitter loops on their next step and restores unit scale and zero offset on this
	/// object, plus unit scale on the parent candy.
	/// </summary>
	public void Reset()
	{
        IsFouronShaking = false;
        onShaking = false;
		transform.localScale = new Vector3(1f, 1f, 1f);
		transform.localPosition = new Vector3(0f, 0f, 0f);
		candyObjScript.transform.localScale = new Vector3(1f, 1f, 1f);
	}

	/// <summary>
	/// InitStyle must run here so speed is ready before any move or drop is requested. The CandyObj
	/// comes from the parent transform, so this component must sit on a direct child of it.
	/// </summary>
	void Awake()
	{
		InitStyle();
		candyObjScript = transform.parent.GetComponent<CandyObj>();
	}

	public void PlayRemove()
	{
		// The near-instant 0.01s scale tween is only used as a timer, so RemoveAnimEnd fires on
		// the next frames rather than synchronously.
		transform.DOScale(new Vector3(1f, 1f, 1f), 0.01f).OnComplete(() => RemoveAnimEnd()).SetEase(Ease.OutBack);
        // Candies flagged isRemoveMove get no removal effect at all.
        if (! candyObjScript.candy.isRemoveMove)
        {

            // In a single room whose first target key is "CHO", the effect is suppressed for
            // candies whose own key is "CHO". In every other case it is always played.
            if (!LevelManager.Instance.isSingleRoom || (LevelManager.Instance.isSingleRoom && PassLevel.action.AllTarget[0].key != "CHO"))
            {
                EffectSpawner.spawn.PlayRemoveEffect((int)candyObjScript.candy.Position.x, (int)candyObjScript.candy.Position.y, candyObjScript.candy.CandyType, RemvoeEffectTime);
            }
            else
            {
                if (candyObjScript.candy.Key != "CHO")
                {
                    EffectSpawner.spawn.PlayRemoveEffect((int)candyObjScript.candy.Position.x, (int)candyObjScript.candy.Position.y, candyObjScript.candy.CandyType, RemvoeEffectTime);
                }
            }
        }
	}
	public  void RemoveByC() {

        // Disabled (isUse false) instances ignore this request, like the other isUse-guarded
        // methods.
        if (!isUse)
        {
            return;
        }
		// The pop runs as parallel tweens. The scale rises to 1.3 over 0.3s and the return to 1
		// starts at 0.2s, while the hop goes up 0.25 in 0.2s and comes back down from 0.2s to
		// 0.4s.
		transform.DOScale(new Vector3(1.3f, 1.3f, 1f), 0.3f).SetEase(Ease.OutSine);
		transform.DOScale(new Vector3(1f, 1f, 1f), 0.2f).SetEase(Ease.InSine).SetDelay(0.2f);
		transform.DOLocalMoveY(0.25f, 0.2f).SetEase(Ease.OutSine);
		transform.DOLocalMoveY(0, 0.2f).SetEase(Ease.OutSine).SetDelay(0.2f);
		// Starts the endless jitter on this transform. It only stops once onShaking is cleared,
		// for example by Reset.
		CCChake(transform);
        //播放粒子
        EffectSpawner.spawn.PlayParticularParticle("ColorTarget", (int)candyObjScript.candy.Position.x, (int)candyObjScript.candy.Position.y, 2f);
	}

	public void RemoveByCNon()
    {
        if (!isUse)
        {
            return;
        }
		transform.DOLocalMoveY(0.25f, 0.2f).SetEase(Ease.OutSine);
		transform.DOLocalMoveY(0, 0.2f).SetEase(Ease.OutSine).SetDelay(0.2f);
	}
	
	/// <summary>
	/// Raises the sprite to sorting order 3 so it draws above its neighbours while it slides onto
	/// pos. It then pops 1.3→1 and finally hides the render with a zero-length scale to 0. Total
	/// time is 0.8s.
	/// </summary>
	public void ColorCCHittedColorCandy(Vector3 pos)
	{
		candyObjScript.render.GetComponent<SpriteRenderer>().sortingOrder = 3;
		Sequence s = DOTween.Sequence();
		Transform t = candyObjScript.transform;
		s.Append(t.DOLocalMove(pos,0.4f));
		s.Append(t.DOScale(new Vector3(1.3f,1.3f,1), 0.2f));
		s.Append(t.DOScale(new Vector3(1,1,1), 0.2f));
		s.Append(candyObjScript.render.transform.DOScale(new Vector3(0,0,0), 0f));
	}


	/// <summary>
	/// Timeline from the call: the base candy shrinks to 0 over 0.2s and then plays "CC". topCandy
	/// grows to 1 over 1s, then pulses to 1.1 at 1.2s. At 4.0s it shrinks over 0.3s and fires
	/// ColorTop plus ColorEnd, and at 4.3s it is destroyed.
	/// </summary>
	public void ColorDouble(GameObject topCandy)
	{
        if (!isUse)
        {
            return;
        }
        EffectSpawner.spawn .PlayParticularParticle("ColorStart",(int)candyObjScript.candy.Position.x,(int)candyObjScript.candy.Position.y, 2f);
		candyObjScript.gameObject.transform.DOScale(new Vector3(0,0,1),0.2f).OnComplete(() => EndGatherCC());
		topCandy.transform.DOScale(new Vector3(1,1,1),1f).SetEase(Ease.OutSine).OnComplete(() => EndColorCCTop());
        topCandy.transform.DOScale(new Vector3(1.1f,1.1f,0),0.2f).SetEase(Ease.OutSine).SetDelay(1.2f);
        topCandy.transform.DOScale(new Vector3(0,0,0),0.3f).SetEase(Ease.InBack).SetDelay(4).OnComplete(() => EndExplodeCC());
        topCandy.transform.DOScale(new Vector3(0,0,0),0.1f).SetEase(Ease.InBack).SetDelay(4.3f).OnComplete(() => EndColorCCEnd(topCandy));
	}

	void EndGatherCC()
	{
		EffectSpawner.spawn.PlayParticularParticle("CC",(int)candyObjScript.candy.Position.x,(int)candyObjScript.candy.Position.y, 5f);
	}

	void EndColorCCTop()
	{
	}
	void EndColorCCDown()
	{
		EffectSpawner.spawn.PlayParticularParticle("ColorDown",(int)candyObjScript.candy.Position.x,(int)candyObjScript.candy.Position.y, 2f);
	}
	void EndExplodeCC()
	{
		EffectSpawner.spawn.PlayParticularParticle("ColorTop",(int)candyObjScript.candy.Position.x,(int)candyObjScript.candy.Position.y, 2f);
		EffectSpawner.spawn.PlayParticularParticle("ColorEnd",(int)candyObjScript.candy.Position.x,(int)candyObjScript.candy.Position.y, 2f);
	}
	void EndColorCCEnd(GameObject obj)
	{
		GameObject.Destroy(obj);
	}

	/// <summary>
	/// Same timeline as ColorDouble, but it marks the candy REMOVE first, skips the isUse check and
	/// passes 100 as the extra particle argument. The base candy scales to 1 instead of vanishing.
	/// </summary>
	public void QPDouble(GameObject topCandy)
	{
        candyObjScript.candy.State = CandyState.REMOVE;
        EffectSpawner.spawn.PlayParticularParticle("ColorStart",(int)candyObjScript.candy.Position.x,(int)candyObjScript.candy.Position.y, 2f, 100);
		candyObjScript.gameObject.transform.DOScale(new Vector3(1,1,1),0.2f).OnComplete(() => EndGatherQP());
		topCandy.transform.DOScale(new Vector3(1,1,1),1f).SetEase(Ease.OutSine).OnComplete(() => EndColorQPTop());
        topCandy.transform.DOScale(new Vector3(1.1f,1.1f,0),0.2f).SetEase(Ease.OutSine).SetDelay(1.2f);
		topCandy.transform.DOScale(new Vector3(0,0,0),0.3f).SetEase(Ease.InBack).SetDelay(4).OnComplete(() => EndExplodeQP());
		topCandy.transform.DOScale(new Vector3(0,0,0),0.1f).SetEase(Ease.InBack).SetDelay(4.3f).OnComplete(() => EndColorQPEnd(topCandy));
	}
	
	void EndGatherQP()
	{
        EffectSpawner.spawn.PlayParticularParticle("CC", (int)candyObjScript.candy.Position.x, (int)candyObjScript.candy.Position.y, 5f, 100);
	}
	
	void EndColorQPTop()
	{
	}
	void EndColorQPDown()
	{
        EffectSpawner.spawn.PlayParticularParticle("ColorDown", (int)candyObjScript.candy.Position.x, (int)candyObjScript.candy.Position.y, 2f, 100);
	}
	void EndExplodeQP()
	{
		EffectSpawner.spawn.PlayParticularParticle("ColorTop",   (int)candyObjScript.candy.Position.x,(int)candyObjScript.candy.Position.y, 2f, 100);
		EffectSpawner.spawn.PlayParticularParticle("ColorEnd",(int)candyObjScript.candy.Position.x,(int)candyObjScript.candy.Position.y, 2f, 100);
	}
	/// <summary>
	/// topCandy is destroyed before the SkillController coroutine starts. That coroutine runs on
	/// this component, so it stops if this object is destroyed or deactivated.
	/// </summary>
	void EndColorQPEnd(GameObject obj)
	{
		GameObject.Destroy(obj);
        StartCoroutine(SkillController.Controlle.PDestroyQP((int)candyObjScript.candy.Position.x, (int)candyObjScript.candy.Position.y, false));

	}
	
	/// <summary>
	/// Timeline: the base candy shrinks out in 0.3s, then ColorDown plays. topCandy grows from 0 to
	/// its current scale over 0.8s (From), then ColorTop plays. At 1.5s it shrinks to 0.05 and
	/// ColorEnd plays, and at 1.8s EndColorEnd finishes the candy.
	/// </summary>
	public void Color(GameObject topCandy)
	{
        if (!isUse)
        {
            return;
        }
		EffectSpawner.spawn .PlayParticularParticle("ColorStart",(int)candyObjScript.candy.Position.x,(int)candyObjScript.candy.Position.y, 2f);
		candyObjScript.gameObject.transform.DOScale(new Vector3(0,0,0),0.3f).OnComplete(() => EndColorDown());
		topCandy.transform.DOScale(new Vector3(0,0,0),.8f).From().OnComplete(() => EndColorTop()).SetEase(Ease.Linear);
		topCandy.transform.DOScale(new Vector3(0.05f,0.05f,0),0.3f).SetEase(Ease.InBack).SetDelay(1.5f).OnComplete(() => EndExplode());
		topCandy.transform.DOScale(new Vector3(0,0,0),0.1f).SetEase(Ease.InBack).SetDelay(1.8f).OnComplete(() => EndColorEnd(topCandy));
	}

	void EndColorTop()
	{
		EffectSpawner.spawn.PlayParticularParticle("ColorTop",(int)candyObjScript.candy.Position.x,(int)candyObjScript.candy.Position.y, 2f);
	}
	void EndColorDown()
	{
		EffectSpawner.spawn.PlayParticularParticle("ColorDown",(int)candyObjScript.candy.Position.x,(int)candyObjScript.candy.Position.y, 2f);
	}
	void EndExplode()
	{
        EffectSpawner.spawn.PlayParticularParticle("ColorEnd", (int)candyObjScript.candy.Position.x, (int)candyObjScript.candy.Position.y, 2f);
	}
	void EndColorEnd(GameObject obj)
	{
		GameObject.Destroy(obj);
        // The skill fields are cleared and the removal flag is set before candyObjScript.Destroy
        // runs, so they are already in place during that call.
        candyObjScript.candy.skillType = SkillType.NONE;
        candyObjScript.candy.isSkillRemove = true;
		candyObjScript.Destroy();
	}

	/// <summary>
	/// Each step moves trans to a random offset within ±0.04 on x and y over 0.04s. The OnComplete
	/// chain repeats it for as long as onShaking stays true.
	/// </summary>
	public void CCChake(Transform trans)
	{
		onShaking = true;
		float x = Random.Range(-0.04f,0.04f);
		float y = Random.Range(-0.04f,0.04f);
		trans.DOLocalMove(new Vector3(x,y,0),0.04f).OnComplete(() => CCChakePingPong(trans));
	}
	void CCChakePingPong(Transform trans)
	{
		float x = Random.Range(-0.04f,0.04f);
		float y = Random.Range(-0.04f,0.04f);
		if(onShaking)
		trans.DOLocalMove(new Vector3(x,y,0),0.04f).OnComplete(() => CCChakePingPong(trans));
		else
			trans.DOLocalMove(new Vector3(0,0,0),0f);
	}

	public void PlayMove()
	{
	}
	/// <summary>
	/// DOTween.Pause targets this child transform, not the parent candy, so only the local bounce
	/// and jitter tweens are frozen before the landing animation starts.
	/// </summary>
	public void PlayMoveEnd()
	{
		candyObjScript.render.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
		DOTween.Pause(transform);
        candyObjScript.candy.State = CandyState.MOVING;
        MoveEndStyle();
	}
	public void PlayStatic()
	{
	}

	public void MoveEndAnim() {
		PlayStatic();
	}
	public void RemoveAnimEnd()
	{
		candyObjScript.RemoveAnimEnd();
	}

	/// <summary>
	/// Swell-and-settle lasting 0.85s in total: 1.3 over 0.5s, then 0.9, 1.05 and finally 1.
	/// </summary>
	public void Compose() {
		Sequence s = DOTween.Sequence();
       	s.Append(transform.DOScale(new Vector3(1.3f,1.3f,1),0.5f).SetEase(Ease.OutSine));
		s.Append(transform.DOScale(new Vector3(0.9f,0.9f,1),0.15f));
       	s.Append(transform.DOScale(new Vector3(1.05f,1.05f,1),0.1f));
		s.Append(transform.DOScale(new Vector3(1,1,1),0.1f));
    }

	/// <summary>
	/// Plays a swap that goes out and comes back. The candy moves to targetTrans in 0.15s, waits
	/// until 0.25s, then moves back to oldPos, with a 1.7x pulse on each leg. The return pulse
	/// shrinks from 0.25+0.06=0.31s, while its grow tween still runs until 0.325s. Shake then plays
	/// the wobble.
	/// </summary>
	public void Exchange(Transform curTrans,Transform targetTrans,bool isSelect)
	{
		// A selected candy is drawn at sorting order 5 during the swap. Shake puts it back to 2
		// whether or not it was raised.
		if(isSelect)
		curTrans.Find("render").GetComponent<SpriteRenderer>().sortingOrder = 5;
		Vector3 oldPos = curTrans.position;
		Vector3 newPos = targetTrans.position;
		float time = 0.15f;
		float wait = time + 0.1f;
		curTrans.DOMove(newPos,time);



		curTrans.DOScale(new Vector2(1.7f,1.7f),time/2f);
		curTrans.DOScale(new Vector2(1f,1f),time/2f).SetDelay(time/2f);
		curTrans.DOScale(new Vector2(1.7f,1.7f),time/2f).SetDelay(wait);
		curTrans.DOScale(new Vector2(1f,1f),time/2f).SetDelay(wait+time/2.5f);
		curTrans.DOMove(oldPos,time).SetDelay(wait).OnComplete(() => Shake(curTrans));
	}

	/// <summary>
	/// Wobbles around the z angle the candy had when the shake began: +20°, then -15°, then back to
	/// it, 0.07s per step. The sequence's completion reports the swap end to the CandyObj.
	/// </summary>
	void Shake(Transform curTrans)
	{
		float time = 0.07f;
		float angleTime = time;
		curTrans.Find("render").GetComponent<SpriteRenderer>().sortingOrder = 2;
		Vector3 localAngle = curTrans.localEulerAngles;
		Sequence s = DOTween.Sequence();
		s.Append(curTrans.DORotate(new Vector3(0,0,localAngle.z + 20), time))
			.Append(curTrans.DORotate(new Vector3(0,0,localAngle.z - 15), time))
				.Append( curTrans.DORotate(new Vector3(0,0,localAngle.z), time)).OnComplete(() => EndExchange());
	}

	void EndExchange()
	{
		candyObjScript.SwithOutEnd();
	}

	/// <summary>
	/// Plays a blocked-swap nudge of 0.1 world units: type 1 up, 2 down, 3 left, 4 right. Any other
	/// type leaves newPos equal to oldPos, so only the 1.2x pulse and the wobble play.
	/// </summary>
	public void Exchange2(Transform curTrans,int type,bool isSelect)
	{
		if(isSelect)
			curTrans.Find("render").GetComponent<SpriteRenderer>().sortingOrder = 5;
		Vector3 oldPos = curTrans.position;
		Vector3 newPos = curTrans.position;
		if(type == 1)
		{
			newPos = curTrans.position + new Vector3(0,0.1f,0);
		}else if(type == 2)
		{
			newPos = curTrans.position + new Vector3(0,-0.1f,0);
		}else if(type == 3){
			newPos = curTrans.position + new Vector3(-0.1f,0,0);
		}else if(type == 4){
			newPos = curTrans.position + new Vector3(0.1f,0,0);
		}
		float time = 0.15f;
		float wait = time + 0.1f;
		curTrans.DOMove(newPos,time);

		curTrans.DOScale(new Vector2(1.2f,1.2f),time/2f);
		curTrans.DOScale(new Vector2(1f,1f),time/2f).SetDelay(time/2f);
		curTrans.DOScale(new Vector2(1.2f,1.2f),time/2f).SetDelay(wait);
		curTrans.DOScale(new Vector2(1f,1f),time/2f).SetDelay(wait+time/2.5f);
		curTrans.DOMove(oldPos,time).SetDelay(wait).OnComplete(() => Shake2(curTrans));
	}

	void Shake2(Transform curTrans)
	{
		float time = 0.07f;
		float angleTime = time;
		curTrans.Find("render").GetComponent<SpriteRenderer>().sortingOrder = 2;
		Vector3 localAngle = curTrans.localEulerAngles;
		Sequence s = DOTween.Sequence();
		s.Append(curTrans.DORotate(new Vector3(0,0,localAngle.z + 20), time))
			.Append(curTrans.DORotate(new Vector3(0,0,localAngle.z - 15), time))
				.Append( curTrans.DORotate(new Vector3(0,0,localAngle.z), time)).OnComplete(() => EndExchange2());
	}
	void EndExchange2()
	{
		candyObjScript.SwithOutEnd();
	}

	/// <summary>
	/// Same jitter loop as CCChake, but applied to this transform and sharing the onShaking flag,
	/// so clearing the flag stops both loops.
	/// </summary>
	public void EndLine()
	{
		onShaking = true;
		float x = Random.Range(-0.04f,0.04f);
		float y = Random.Range(-0.04f,0.04f);
		transform.DOLocalMove(new Vector3(x,y,0),0.04f).OnComplete(() => EndLinePingPong());
	}
	void EndLinePingPong()
	{
		float x = Random.Range(-0.04f,0.04f);
		float y = Random.Range(-0.04f,0.04f);
		if(onShaking)
		transform.DOLocalMove(new Vector3(x,y,0),0.04f).OnComplete(() => EndLinePingPong());
		else
		transform.DOLocalMove(new Vector3(0,0,0),0f);
	}

    /// <summary>
    /// Lighter jitter, ±0.03 every 0.03s, with its own IsFouronShaking flag, so it can be stopped
    /// independently of onShaking.
    /// </summary>
    public void FourShake()
    {
        IsFouronShaking = true;
        float x = Random.Range(-fourShakeOffset, fourShakeOffset);
        float y = Random.Range(-fourShakeOffset, fourShakeOffset);
        transform.DOLocalMove(new Vector3(x, y, 0), fourShakeDur).OnComplete(() => FourShakePingPong());
    }
    void FourShakePingPong()
    {
        float x = Random.Range(-fourShakeOffset, fourShakeOffset);
        float y = Random.Range(-fourShakeOffset, fourShakeOffset);
        if (IsFouronShaking)
            transform.DOLocalMove(new Vector3(x, y, 0), fourShakeDur).OnComplete(() => FourShakePingPong());
        else
            transform.DOLocalMove(new Vector3(0, 0, 0), 0f);
    }

	/// <summary>
	/// Pushes each listed candy's render child 0.15 away from startPos on each axis where it
	/// differs, then pulls it back, 0.25s each way. For example, startPos (0,0) with a cell at
	/// (1,-1) gives an offset of (0.15,-0.15). An axis that is equal stays at 0.
	/// </summary>
	public void PlayBomb1(Vector2 startPos,List<CandyObj> candy)
	{

		for(int i=0;i<candy.Count;i++)
		{
            CandyObj cand = candy[i];
            // Only idle candies are marked MOVING. EndBomb clears the mark again only if the state
            // is still MOVING, so states set meanwhile are not overwritten.
            if (cand.candy.State == CandyState.NONE)
                cand.candy.State = CandyState.MOVING;
			Vector2 endPos = Ulti.GetPositionByRowCol((int)candy[i].candy.Position.x,(int)candy[i].candy.Position.y);
            if (i == 0)
            {
            }
			float x = endPos.x;
			float y = endPos.y;
			float cx = 0;
			float cy = 0; 
			if (x > startPos.x)
				cx = cx + 0.15f;
			else if (x < startPos.x)
				cx = cx - 0.15f;
			if (y > startPos.y)
				cy = cy + 0.15f;
			else if (y < startPos.y)
				cy = cy - 0.15f;
            cand.transform.Find("render").transform.DOLocalMove(new Vector3(cx, cy, 0), 0.25f).SetEase(Ease.OutSine);
            // cand is declared inside the loop, so each completion callback captures its own candy
            // rather than the last one.
            cand.transform.Find("render").transform.DOLocalMove(new Vector3(0f, 0f, 0), 0.25f).SetDelay(0.25f).SetEase(Ease.InSine).OnComplete(() => EndBomb(cand));
		}
	}

    void EndBomb(CandyObj c)
    {
        if (c.candy.State == CandyState.MOVING)
            c.candy.State = CandyState.NONE;
    }

	public void PlayBomb2(Vector2 startPos,List<CandyObj> candy)
	{
	}


	/// <summary>
	/// Duration is proportional to distance: distance/speed×0.78. For example, 2 units at speed 4
	/// gives 0.39s. The collider is disabled and the state set to MOVE until CandyObj.MoveEnd takes
	/// over.
	/// </summary>
	public void MoveTo(Vector3 NewPos)
	{
		candyObjScript.render.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
		DOTween.Pause (transform);
		// GetComponent is called on candyObjScript.gameObject before the null check below, so that
		// check does not guard this line.
		Collider2D coll =candyObjScript.gameObject.GetComponent<Collider2D>();
		if (candyObjScript.gameObject != null)
		{
			Transform mTransform = candyObjScript.gameObject.transform;
			coll.enabled = false;
            candyObjScript.candy.State = CandyState.MOVE;
			float distans = Vector3.Distance(candyObjScript.transform.localPosition,NewPos);
			float time = distans / speed * 0.78f;
			candyObjScript.transform.DOLocalMove(NewPos,time).OnComplete(candyObjScript.MoveEnd).SetEase(Ease.Linear);
		}
	}
	
	/// <summary>
	/// Like MoveTo, but with a fixed 0.2s whatever the distance, finishing in SkillCompoundMoveEnd.
	/// </summary>
	public void MoveToBySkillCompound(Vector3 NewPos)
	{
		candyObjScript.render.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
		DOTween.Pause (transform);
		Collider2D coll =candyObjScript.gameObject.GetComponent<Collider2D>();
		if (candyObjScript.gameObject != null)
		{

			Transform mTransform = candyObjScript.gameObject.transform;
			coll.enabled = false;
			candyObjScript.candy.State = CandyState.MOVE;
			float distans = Vector3.Distance(candyObjScript.transform.localPosition,NewPos);
			float time = 0.2f;
			
			candyObjScript.transform.DOLocalMove(NewPos,time).OnComplete(candyObjScript.SkillCompoundMoveEnd).SetEase(Ease.Linear);
		}
	}



	/// <summary>
	/// Straight fall to the cell stored in candy.Position. The state goes MOVING then MOVE, the
	/// collider is disabled, and DropStyle picks the duration from the distance. The coroutine
	/// yields only once, after the tween has been started.
	/// </summary>
	public IEnumerator IEDrop(Vector2 NewPos,MoveType moveType = MoveType.NONE)
	{
		candyObjScript.render.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
		DOTween.Pause(transform);
        candyObjScript.candy.State = CandyState.MOVING;
		Collider2D coll =candyObjScript.gameObject.GetComponent<Collider2D>();
		if (candyObjScript.gameObject != null)
		{
			coll.enabled = false;
            candyObjScript.candy.State = CandyState.MOVE;
			int oldRow = (int)(candyObjScript.transform.localPosition.y/DataManager.CandySzie);
			int oldCOl = (int)(candyObjScript.transform.localPosition.x/DataManager.CandySzie);
			int iCount =0;
			if (oldRow == (int)candyObjScript.candy.Position.x)
			{
				iCount = Mathf.Abs (oldCOl - (int)candyObjScript.candy.Position.y);
			}
			else
			{
				iCount = Mathf.Abs (oldRow - (int)candyObjScript.candy.Position.x);
			}

			Vector3 pos = Ulti.GetPositionByRowCol((int)candyObjScript.candy.Position.x,(int)candyObjScript.candy.Position.y);

			float distans = Vector3.Distance(candyObjScript.transform.localPosition,pos);
			DropStyle(animationStyle,pos,distans);
			yield return null;
		}
	}

	/// <summary>
	/// Time to cross one column at the current speed, minus 0.02. For example, cells 1 unit apart
	/// at speed 4 give 0.25-0.02=0.23s.
	/// </summary>
	public float GetOneTime()
	{
		Vector3 startPos = Ulti.GetPositionByRowCol(0,0);
		Vector3 endPos = Ulti.GetPositionByRowCol(0,1);
		float oneDistans = Vector3.Distance(startPos,endPos);
		float oneTime = oneDistans/speed;
		return oneTime - 0.02f;
	}

	/// <summary>
	/// Follows the waypoints in vPos, which needs at least one point. The landing direction comes
	/// from the last two distinct points. If the last two are equal, it compares with the third
	/// from last, or with OldPos when only two exist.
	/// </summary>
	public IEnumerator IEDrop2(Vector2 OldPos,Vector3[] vPos,int iCount)
	{
        if (vPos.Length >1)
        {
            if (vPos[vPos.Length - 1].x == vPos[vPos.Length - 2].x && vPos[vPos.Length - 1].y == vPos[vPos.Length - 2].y)
            {
                if (vPos.Length > 2)
                {
                    SetDirection(vPos[vPos.Length - 1], vPos[vPos.Length - 3]);
                }
                else
                {
                    SetDirection(vPos[vPos.Length - 1], OldPos);
                }
            }
            else
            {
                SetDirection(vPos[vPos.Length - 1], vPos[vPos.Length - 2]);
            }
        }
        else
        {
            SetDirection(vPos[vPos.Length - 1], OldPos);
        }
		// Duration is CandySzie×iCount/(speed×1.3), so the path speed depends on iCount, not on
		// the actual length of the path. Completion passes true into MoveEndStyle.
		float dis = DataManager.CandySzie * iCount;
		float dur = dis/(speed * 1.3f);
        candyObjScript.transform.DOLocalPath(vPos,dur,DG.Tweening.PathType.Linear,DG.Tweening.PathMode.TopDown2D,10).SetEase(Ease.InSine).OnComplete(() => MoveEndStyle(true));
		yield return null;

	}
	/// <summary>
	/// A larger y maps to DOWN and a larger x to RIGHT, while equal points count as UP. A diagonal
	/// only logs a warning and leaves mMoveType unchanged.
	/// </summary>
	void SetDirection(Vector3 endPos,Vector3 lastPos)
	{
		if (endPos.x == lastPos.x)
		{
			if (endPos.y > lastPos.y)
			{
				mMoveType = MoveType.DOWN;
			}else
			{
				mMoveType = MoveType.UP;
			}
		}else if (endPos.y == lastPos.y)
		{
			if (endPos.x > lastPos.x)
			{
				mMoveType = MoveType.RIGHT;
			}else
			{
				mMoveType = MoveType.lEFT;
			}
		}else 
		{
			Debug.LogWarning("找不到方向");
		}
	}

	/// <summary>
	/// Only CandyCrash (4) and CookieJam (6) assign speed.
	/// </summary>
	void InitStyle()
	{
		switch (animationStyle)
		{
		case AnimationStyle.CandyCrash:
			speed = 4f;
			break;
		case AnimationStyle.CookieJam:
			speed = 6f;
			break;
		}
	}

	/// <summary>
	/// Soft candies that have a recorded direction take the directional landing, and their
	/// high-fall flags are cleared. Otherwise the style decides between a squash for soft candies
	/// and a vertical bounce for the rest.
	/// </summary>
	void MoveEndStyle(bool movestate = false)
	{
		    if (mMoveType != MoveType.NONE && candyStyle == CandyStyle.Soft)
		    {
				RoundMoveEndStyle(movestate);
			    ResetHighFall();
			    return;
		    }
		
		switch (animationStyle)
		{
		case AnimationStyle.CandyCrash:
			if (candyStyle == CandyStyle.Soft)
			{
				Sequence s = DOTween.Sequence ();
				s.Append (transform.DOScale (new Vector2 (1.25f, 0.85f), 0.15f).SetEase (Ease.OutSine));
				s.Append (transform.DOScale (new Vector2 (0.85f, 1.2f), 0.15f).SetEase (Ease.InSine));
				s.Append (transform.DOScale (new Vector2 (1.1f, 0.9f), 0.15f).SetEase (Ease.Linear));
				// Squash sequence: 1.25×0.85, then 0.85×1.2, then 1.1×0.9, then 1, lasting 0.55s.
				// The state change is reported when the last step finishes.
				s.Append (transform.DOScale (new Vector2 (1f, 1f), 0.1f).SetEase (Ease.Linear).OnComplete (() => candyObjScript.DropEndAnimChangeState(movestate)));
			}else
			{
				Sequence s = DOTween.Sequence ();
				s.Append (transform.DOLocalMoveY (0.15f, 0.15f).SetEase (Ease.OutSine));
				s.Append (transform.DOLocalMoveY (0, 0.15f).SetEase (Ease.InSine).OnComplete(() => PlaySoundFall()));
				// The state change fires after the small second hop rises, before the final 0.1s
				// settle, so the candy is released slightly before it comes to rest.
				s.Append (transform.DOLocalMoveY (0.05f, 0.1f).SetEase (Ease.OutSine).OnComplete (() => candyObjScript.DropEndAnimChangeState(movestate)));
				s.Append (transform.DOLocalMoveY (0, 0.1f).SetEase (Ease.Linear));
			}
			break;
		case AnimationStyle.CookieJam:
			if (candyStyle == CandyStyle.Soft)
			{
				Sequence s = DOTween.Sequence ();
				s.Append (transform.DOScale (new Vector2 (1.25f, 0.85f), 0.15f).SetEase (Ease.OutSine));
				s.Append (transform.DOScale (new Vector2 (0.85f, 1.2f), 0.15f).SetEase (Ease.InSine));
				s.Append (transform.DOScale (new Vector2 (1.1f, 0.9f), 0.15f).SetEase (Ease.Linear));
				// Here OnComplete is attached to the whole sequence rather than to its last tween,
				// which ends at the same moment.
				s.Append (transform.DOScale (new Vector2 (1f, 1f), 0.1f).SetEase (Ease.Linear)).OnComplete (() => candyObjScript.DropEndAnimChangeState(movestate));
			}else
			{
				transform.DOLocalMoveY (0.12f, 0.15f).SetEase (Ease.OutSine);
				transform.DOLocalMoveY (0, 0.15f).SetDelay (0.15f).SetEase (Ease.Linear).OnComplete (() => candyObjScript.DropEndAnimChangeState(movestate));
			}
			break;
		}
	}

    public void ResetHighFall()
    {
        IsHighShaking = false;
        isHighFall = false;
    }

	public void PlaySoundFall()
	{
	}

	/// <summary>
	/// Offsets by 0.12 and returns over 0.15s each way: DOWN +y, lEFT +x, RIGHT -x, UP -y. NONE
	/// starts no tween, so DropEndAnimChangeState is never called for it. CookieJam always uses +y.
	/// </summary>
	void RoundMoveEndStyle(bool movestate = false)
	{
		switch (animationStyle)
		{
		case AnimationStyle.CandyCrash:
			float time = 0.12f;
			switch (mMoveType)
			{
			case MoveType.DOWN:
				transform.DOLocalMoveY (time, 0.15f).SetEase (Ease.OutSine);
				transform.DOLocalMoveY (0, 0.15f).SetDelay (0.15f).SetEase (Ease.Linear).OnComplete (() => candyObjScript.DropEndAnimChangeState (movestate));
				break;
			case MoveType.lEFT:
				transform.DOLocalMoveX (time, 0.15f).SetEase (Ease.OutSine);
				transform.DOLocalMoveX (0, 0.15f).SetDelay (0.15f).SetEase (Ease.Linear).OnComplete (() => candyObjScript.DropEndAnimChangeState (movestate));
				break;
			case MoveType.RIGHT:
				transform.DOLocalMoveX (-time, 0.15f).SetEase (Ease.OutSine);
				transform.DOLocalMoveX (0, 0.15f).SetDelay (0.15f).SetEase (Ease.Linear).OnComplete (() => candyObjScript.DropEndAnimChangeState (movestate));
				break;
			case MoveType.UP:
				transform.DOLocalMoveY (-time, 0.15f).SetEase (Ease.OutSine);
				transform.DOLocalMoveY (0, 0.15f).SetDelay (0.15f).SetEase (Ease.Linear).OnComplete (() =>candyObjScript.DropEndAnimChangeState (movestate));
				break;
			}
			break;
		case AnimationStyle.CookieJam:
			transform.DOLocalMoveY (0.12f, 0.15f).SetEase (Ease.OutSine);
			transform.DOLocalMoveY (0, 0.15f).SetDelay (0.15f).SetEase (Ease.Linear).OnComplete (() => candyObjScript.DropEndAnimChangeState (movestate));
			break;
		}
	}

	void RoundMoveEnd()
	{
		
	}

	/// <summary>
	/// The flag is reset first so isHighFall reflects only this drop. The base time is
	/// distans/speed, then scaled by fall length. For example, 2.5 units at speed 4 is 3 cells,
	/// giving 0.625×0.85≈0.53s. One cell always takes 0.25s, and 7 cells (6 units) takes
	/// 1.5×0.65=0.975s.
	/// </summary>
	void DropStyle(AnimationStyle style,Vector3 pos,float distans)
	{
        ResetHighFall();
		// CheckFallGridNum returns an int, so comparing the float copy against whole numbers is
		// exact.
		float fallGridCount  = CheckFallGridNum(distans);
		float time = distans/speed;

		switch (style)
		{
		case AnimationStyle.CandyCrash:
			if (fallGridCount == 1)
			{
				time = 0.25f;
			} else if (fallGridCount > 1 && fallGridCount < 4 ) 
			{
				time *= 0.85f;
			}else if (fallGridCount >= 4 && fallGridCount < 7)
			{
				time *= 0.75f;
			}else
			{
				time *= 0.65f;
			}
			break;
		case AnimationStyle.CookieJam:
			if (fallGridCount == 1)
			{
				time = 0.25f;
			}else if (fallGridCount > 1 && fallGridCount < 4)
			{
				time *= 0.85f;
			}else if (fallGridCount >= 4 && fallGridCount < 7)
			{
				time *= 0.75f;
			} else
			{
				time *= 0.65f;
			}
			break;
		}

		candyObjScript.transform.DOLocalMove(pos,time).OnComplete( candyObjScript.DropEnd).SetEase(Ease.InSine);
	}

	/// <summary>
	/// Buckets a distance in world units: under 1→1, under 2→2, under 3→3, under 3.5→4, under 4→5,
	/// under 5→6, and anything else→7. Distances of 4 or more mark a high fall unless
	/// PassLevel.isWinFlag is set.
	/// </summary>
	int CheckFallGridNum(float distans)
	{
		if (distans < 1f)
		{
			return 1;
		} else if (distans < 2f ) 
		{
			return 2;
		} else if ( distans < 3)
		{
			return 3;
		}else if (distans < 3.5f)
		{
			return 4;
		}else if (distans < 4f)
		{
			return 5;
		}else if (distans < 5f)
		{
			if (!PassLevel.isWinFlag)
			{
				isHighFall = true;
			}
			return 6;
		}else
		{
			if (!PassLevel.isWinFlag)
			{
				isHighFall = true;
			}
			return 7;
		}
	}
}
