using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's badge progress. Progress is kept in memory and written to PlayerPrefs by Save; a
/// badge that reaches its target is completed at once, saved, and announced by the HUD. Completion
/// is never taken back.
/// </summary>
public static class BadgeManager
{
	// In BadgeID order. Distances are in world units, times in seconds.
	private static readonly Badge[] badges = new Badge[]
	{
		new Badge(BadgeID.HighwayEntered, 1),
		new Badge(BadgeID.HighwayEnteredMultiple, 10),
		new Badge(BadgeID.HighwayComplete, 3),
		new Badge(BadgeID.SnowyHighwayEntered, 1),
		new Badge(BadgeID.SnowyHighwayEnteredMultiple, 10),
		new Badge(BadgeID.SnowyHighwayComplete, 3),
		new Badge(BadgeID.CityEntered, 1),
		new Badge(BadgeID.CityEnteredMultiple, 10),
		new Badge(BadgeID.CityComplete, 3),
		new Badge(BadgeID.QuarryEntered, 1),
		new Badge(BadgeID.QuarryEnteredMultiple, 10),
		new Badge(BadgeID.QuarryComplete, 3),
		new Badge(BadgeID.SeaEntered, 1),
		new Badge(BadgeID.SeaEnteredMultiple, 10),
		new Badge(BadgeID.SeaComplete, 3),
		new Badge(BadgeID.TravelByTruck, 20000),
		new Badge(BadgeID.TruckAndBoatPoints, 5000),
		new Badge(BadgeID.LiveFast, 120),
		new Badge(BadgeID.SnowpileStreak, 10),
		new Badge(BadgeID.TransformToSnowBlower, 1),
		new Badge(BadgeID.SnowpileMissStreak, 20),
		new Badge(BadgeID.FireTotal, 25),
		new Badge(BadgeID.TransformToFireTruck, 1),
		new Badge(BadgeID.TimeAsFireTruck, 30),
		new Badge(BadgeID.GarbageStreak, 10),
		new Badge(BadgeID.TransformToGarbageTruck, 1),
		new Badge(BadgeID.GarbageMissStreak, 20),
		new Badge(BadgeID.PeopleTotal, 25),
		new Badge(BadgeID.TransformToBus, 1),
		new Badge(BadgeID.TimeAsBus, 30),
		new Badge(BadgeID.GravelStreak, 10),
		new Badge(BadgeID.TransformToBulldozer, 1),
		new Badge(BadgeID.GravelMissStreak, 20),
		new Badge(BadgeID.TravelByBoatA, 5000),
		new Badge(BadgeID.TravelByBoatB, 20000),
		new Badge(BadgeID.TransformToBoat, 1),
		new Badge(BadgeID.ChangeEnvironment, 1),
		new Badge(BadgeID.StayInLane, 3000),
		new Badge(BadgeID.ChangeLanes, 1000),
	};

	private static Dictionary<BadgeID, int> progress = new Dictionary<BadgeID, int>();

	/// <summary>
	/// Drops unsaved progress, so the next reads take the saved values.
	/// </summary>
	public static void Load()
	{
		progress.Clear();
	}

	public static int GetProgress(BadgeID id)
	{
		int value;
		if (!progress.TryGetValue(id, out value))
		{
			value = PlayerPrefs.GetInt(ProgressKey(id), 0);
			progress[id] = value;
		}
		return value;
	}

	public static void SetProgress(BadgeID id, int value)
	{
		progress[id] = value;
		Badge badge = badges[(int)id];
		if (value >= badge.target && !GetCompleted(id))
		{
			PlayerPrefs.SetInt(CompletedKey(id), 1);
			Save();
			HUDManager.instance.ShowBadgeUnlock(badge);
		}
	}

	public static void AddProgress(BadgeID id, int amount)
	{
		SetProgress(id, GetProgress(id) + amount);
	}

	public static bool GetCompleted(BadgeID id)
	{
		return PlayerPrefs.GetInt(CompletedKey(id), 0) == 1;
	}

	public static void Save()
	{
		foreach (KeyValuePair<BadgeID, int> pair in progress)
		{
			PlayerPrefs.SetInt(ProgressKey(pair.Key), pair.Value);
		}
		PlayerPrefs.Save();
	}

	private static string ProgressKey(BadgeID id)
	{
		return "BadgeProgress" + id;
	}

	private static string CompletedKey(BadgeID id)
	{
		return "BadgeCompleted" + id;
	}
}
