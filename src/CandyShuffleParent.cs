/*
 * Shows the shuffle image through the static action instance and raises two timed flags: candy_in
 * turns true 0.5 s after ShowImgShuffle, candy_out 1 s later, and the image hides 0.5 s after
 * that.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 洗牌时的提示图片：进场后 candy_in，糖果可以飞回时 candy_out
/// </summary>
public class CandyShuffleParent : MonoBehaviour
{
	public static CandyShuffleParent action;

	public GameObject ImgShuffle;

	public bool candy_in = false;
	public bool candy_out = false;

	void Awake()
	{
		action = this;
	}

	public void ShowImgShuffle()
	{
		candy_in = false;
		candy_out = false;
		ImgShuffle.SetActive(true);
		StartCoroutine(IEShuffle());
	}

	public void UpdateImgPos(Vector3 pos)
	{
		transform.localPosition = pos;
	}

	IEnumerator IEShuffle()
	{
		yield return new WaitForSeconds(0.5f);
		candy_in = true;
		yield return new WaitForSeconds(1.0f);
		candy_out = true;
		yield return new WaitForSeconds(0.5f);
		ImgShuffle.SetActive(false);
	}
}
