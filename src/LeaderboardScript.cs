/*
 * Forwards a button click to GameMgr to show the leaderboard.
 */
using UnityEngine;

public class LeaderboardScript : MonoBehaviour {
	public void onClickLeaderboard() {
		GameMgr.instance.showLeaderboard ();
	}
}
