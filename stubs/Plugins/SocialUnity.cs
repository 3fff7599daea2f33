// Stand-in for SocialUnity, the leaderboard plugin's C# side: nobody is signed in, so the leaderboard does not open.
using UnityEngine;

public class SocialUnity : MonoBehaviour
{
    public void LoadLeaderBoardUI()
    {
        Debug.Log("SocialUnity: not signed in, no leaderboard shown");
    }
}
