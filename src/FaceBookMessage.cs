/*
 * Plain record of one app request, with its ID, sender, message and creation time.
 */
using System;

/// <summary>
/// Facebook 的一条请求（/me/apprequests）
/// </summary>
public struct FaceBookMessage
{
    public string id;
    public string from_id;
    public string from_name;
    public string message;
    public string created_time;
}
