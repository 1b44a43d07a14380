using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Puts a billboard beside the road for each friend of a logged-in player, at the distance of the
/// friend's high score, with the friend's name and score on it.
/// </summary>
public class FriendBillboards : MonoBehaviour
{
	public Pool pool;
	public Lanes lanes;

	private List<PooledPrefab> billboards = new List<PooledPrefab>();

	public void Refresh()
	{
		foreach (PooledPrefab billboard in billboards)
		{
			billboard.ReturnToPool();
		}
		billboards.Clear();
		if (User.Instance.IsLoggedIn)
		{
			StartCoroutine(RefreshRoutine());
		}
	}

	private IEnumerator RefreshRoutine()
	{
		yield return pool.WarmupFromResources(0, new string[] { EntityIDSubsets.GetResourcePath(EntityID.Billboard01) });
		Backend.Instance.Request<List<BackendHighscoreVO>>(new BackendHighscoreTopFriendList(User.Instance.Session), OnFriends, null, false);
	}

	private void OnFriends(List<BackendHighscoreVO> friends)
	{
		foreach (BackendHighscoreVO friend in friends)
		{
			PooledPrefab billboard = pool.GetAsComponent<PooledPrefab>(EntityID.Billboard01);
			billboard.transform.parent = transform;
			billboard.transform.position = new Vector3(lanes.rightSide, 0, friend.score);
			billboard.GetComponentInChildren<UILabel>().text = friend.firstname + " " + friend.score;
			billboards.Add(billboard);
		}
	}
}
