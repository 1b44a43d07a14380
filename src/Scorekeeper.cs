using UnityEngine;

/// <summary>
/// Counts the points and the pickups, clickups and transforms of a run, and shows each gain on the
/// HUD's score label.
/// </summary>
public class Scorekeeper : MonoBehaviour
{
	public int currentPoints { get; private set; }
	public int pickupCounter { get; private set; }
	public int clickupCounter { get; private set; }
	public int transformCounter { get; private set; }

	public void ResetScore()
	{
		currentPoints = pickupCounter = clickupCounter = transformCounter = 0;
		HUDManager.instance.UpdateScoreLabel(currentPoints);
	}

	public void AddScoreForPickup(int points, EntityID id)
	{
		pickupCounter++;
		AddScore(points, id);
	}

	public void AddScoreForClickup(int points, EntityID id)
	{
		clickupCounter++;
		AddScore(points, id);
	}

	public void AddScoreForTransform(int points, EntityID id)
	{
		transformCounter++;
		AddScore(points, id);
	}

	private void AddScore(int points, EntityID id)
	{
		currentPoints += points;
		HUDManager.instance.UpdateScoreLabel(currentPoints);
		HUDManager.instance.DoPickupEffect(points, id);
	}
}
