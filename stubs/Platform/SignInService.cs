// Stand-in for the platform sign-in service (the MSDK's native side, which on the phone answers the
// game through engine messages to its "WGPlatformGameObject"). On this desktop platform it signs in
// any account the player types: it hands out the account's tokens and a successful login result in
// the message forms the game's WGPlatform parses (AuthTokenResponse, then AuthResponse). It checks
// nothing of the game's and passes no check of the game's.
using System;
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
