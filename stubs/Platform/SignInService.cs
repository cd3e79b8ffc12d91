// Stand-in for the platform sign-in service (the MSDK's native side, which on the phone answers the
// game through engine messages to its "WGPlatformGameObject"). On this desktop platform it signs in
// any account the player types: it hands out the account's tokens and a successful login result in
// the message forms the game's WGPlatform parses (AuthTokenResponse, then AuthResponse). It keeps the
// last sign-in in the game's data folder, reports its platform as the login record, signs it in again
// when the game asks (the automatic sign-in at start) and forgets it at sign-out. It checks nothing of
// the game's and passes no check of the game's.
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public static class SignInService
{
    public const string ReceiverName = "WGPlatformGameObject";

    private const int PlatformWeChat = 1;
    private const int PlatformQQ = 2;
    private const int TokenQQAccess = 1;
    private const int TokenQQPay = 2;
    private const int TokenWXAccess = 3;
    private const int TokenWXRefresh = 5;
    private const int TokenLifetimeSeconds = 7200;

    // The last sign-in: "platform account".
    private static string RecordPath { get { return Path.Combine(Application.DataFolder, "signin_record.txt"); } }

    // The platform of the last sign-in, 0 when there is none.
    public static int LoginRecord()
    {
        return File.Exists(RecordPath) ? int.Parse(File.ReadAllText(RecordPath).Split(' ')[0]) : 0;
    }

    // Signs the last account in again, if it signed in on that platform. The answer comes on the
    // next frame, as the phone's answers come in after the game's call has returned.
    public static void LoginFromRecord(int platform)
    {
        GameObject receiver = GameObject.Find(ReceiverName);
        if (LoginRecord() == platform && receiver != null)
        {
            receiver.GetComponent<MonoBehaviour>().StartCoroutine(LoginNextFrame(platform));
        }
    }

    private static IEnumerator LoginNextFrame(int platform)
    {
        yield return null;
        if (LoginRecord() == platform)
        {
            Login(platform, File.ReadAllText(RecordPath).Split(' ')[1], null);
        }
    }

    public static void Logout()
    {
        File.Delete(RecordPath);
    }

    public static void Login(int platform, string account, string password)
    {
        GameObject receiver = GameObject.Find(ReceiverName);
        if (receiver == null)
        {
            return;
        }
        if (platform == PlatformQQ)
        {
            receiver.SendMessage("AuthTokenResponse", TokenMessage(TokenQQAccess));
            receiver.SendMessage("AuthTokenResponse", TokenMessage(TokenQQPay));
        }
        else if (platform == PlatformWeChat)
        {
            receiver.SendMessage("AuthTokenResponse", TokenMessage(TokenWXAccess));
            receiver.SendMessage("AuthTokenResponse", TokenMessage(TokenWXRefresh));
        }
        File.WriteAllText(RecordPath, platform + " " + account);
        // flag, desc, platform, open_id, user_id, pf, pf_key
        receiver.SendMessage("AuthResponse", string.Join(",", "0", "success", platform.ToString(), account, account, "desktop", NewToken()));
    }

    private static string TokenMessage(int tokenType)
    {
        return string.Join(",", tokenType.ToString(), NewToken(), TokenLifetimeSeconds.ToString());
    }

    private static string NewToken()
    {
        return Guid.NewGuid().ToString("N");
    }
}
