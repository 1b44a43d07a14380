using UnityEngine;

/// <summary>
/// People waiting by the road who cheer once the bus picks them up.
/// </summary>
public class BusTarget : MonoBehaviour
{
	public GameObject waiting;
	public GameObject happy;

	void OnLeavePool()
	{
		waiting.SetActive(true);
		happy.SetActive(false);
	}

	public void MakeHappy()
	{
		waiting.SetActive(false);
		happy.SetActive(true);
	}
}
