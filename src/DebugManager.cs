/*
 * Shows an on-screen debug log: messages pile up in a shared static buffer displayed in a text
 * field, and the panel stays hidden until showLog runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DebugManager : MonoBehaviour {

	public static DebugManager action;
	public Text Msg;
	public GameObject ShowDebugMsgBg;
	public static string str_old=string.Empty;

	public void CloseDebug()
	{
		ShowDebugMsgBg.SetActive (false);
	}

	void Start()
	{
		if (!action)
			action = this;
		ShowDebugMsgBg.SetActive (false);
	}

	public void ShowMsg(string msg,bool bclear = true)
	{
		// The whole buffer is reassigned, so the text lists every message since the last ClearMsg.
		str_old+= msg+"\r\n";
		Msg.text = str_old;
	}

	public void showLog()
	{
		ShowDebugMsgBg.SetActive (true);
	}

	public void ClearMsg()
	{
		str_old = string.Empty;
	}

	IEnumerator IEhide()
	{
		yield return new WaitForSeconds (10);
		ShowDebugMsgBg.SetActive (false);
	}

	void Update()
	{
	}


	void Awake()
	{
		if (action) {
			return;
		}
		action = this;

		DontDestroyOnLoad (this);
	}
}
