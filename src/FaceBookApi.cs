/*
 * Wraps the Facebook SDK in one persistent instance. Awake keeps the first instance, makes it
 * survive scene loads and initialises the SDK. Login asks for profile, email and friends
 * permissions. Invite and SendLoveList both send app requests and need a logged-in user.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Facebook：登录、邀请好友、给好友送体力
/// </summary>
public class FaceBookApi : MonoBehaviour
{
    public static FaceBookApi Action;
    //向好友要体力的请求文字，收到的请求按它识别
    public static string FacebookAskString = "Please send me a life!";

    void Awake()
    {
        // Only the first instance registers and initialises the SDK; later instances return
        // without doing either.
        if (Action)
        {
            return;
        }
        Action = this;
        DontDestroyOnLoad(this);
        FB.Init();
    }

    public bool bLoginState()
    {
        return FB.IsLoggedIn;
    }

    public void FackBookLogin()
    {
        List<string> perms = new List<string>() { "public_profile", "email", "user_friends" };
        FB.LogInWithReadPermissions(perms, LoginCallback);
    }

    private void LoginCallback(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            Debug.Log("FaceBook login ok");
        }
        else
        {
            Debug.Log("FaceBook login: " + result);
        }
    }

    //邀请好友
    public void Invite()
    {
        if (!FB.IsLoggedIn)
        {
            // When the user is logged out, this call only starts login; Invite must be called
            // again afterwards to send.
            FackBookLogin();
            return;
        }
        FB.AppRequest("Come and play with me!", null, null, null, null, "", "Invite Friends", delegate (IAppRequestResult result)
        {
            Debug.Log("FaceBook invite: " + result);
        });
    }

    //给要体力的好友送一点体力，发出去返回 true
    public bool SendLoveList(string from_id)
    {
        if (!FB.IsLoggedIn)
        {
            return false;
        }
        bool bSend = false;
        FB.AppRequest("I sent you a life!", new List<string>() { from_id }, null, null, null, "", "Send Lives", delegate (IAppRequestResult result)
        {
            // A request counts as sent only when it has no error and was not cancelled.
            bSend = result.Error == null && !result.Cancelled;
        });
        return bSend;
    }
}
