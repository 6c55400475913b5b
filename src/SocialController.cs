/*
 * Reports whether the local user of Unity's active Social platform is authenticated;
 * ProcessAuthentication only writes a log line.
 */
using UnityEngine;

public static class SocialController {

    private const string LEADERBOARD_ID = "LEADERBOARD_ID_PLACEHOLDER";
    private static bool mAuthenticating = false;

    public static void Authenticate()
    {
    }

    public static void GPAuthenticate(){
    }

    public static bool Authenticated{
        // Reads Social.Active again on each access.
        get { return Social.Active.localUser.authenticated; }
        
    }

    private static void ProcessAuthentication (bool success)
    {
        Debug.Log ("ProcessAuthentication");
    }

    public static void ShowLeaderboardUI()
    {
    }

    public static void ReportScore (long score){
    }
}
