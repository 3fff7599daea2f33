// Stand-in for SocialUnity, the leaderboard plugin's C# side: nobody is signed in, so the leaderboard does not open.
using UnityEngine;

public class SocialUnity : MonoBehaviour
{
    /// <summary>How many times the leaderboard was asked for.</summary>
    public int leaderBoardRequests;

    public void LoadLeaderBoardUI()
    {
        leaderBoardRequests++;
        Debug.Log("SocialUnity: not signed in, no leaderboard shown");
    }
}
