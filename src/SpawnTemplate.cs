/*
 * Holds a template's spawn containers and length, and in the editor draws its footprint against
 * the scene's lanes.
 */
using UnityEngine;

public class SpawnTemplate : MonoBehaviour
{
	public SpawnContainer[] containers;
	public float length;
	
	private void OnDrawGizmos()
	{		
		this.transform.rotation = Quaternion.identity;
		
		Lanes lanes = FindObjectOfType(typeof(Lanes)) as Lanes;
		
		// Without a Lanes object nothing is drawn, though the rotation has already been reset.
		if(lanes == null)
		{
			return;
		}
		
		Vector3 position = this.transform.position;
		
		Vector3 boundsCenterPosition = position + Vector3.forward * (this.length * 0.5f) + Vector3.up * 0.5f;
		Gizmos.color = Color.yellow;
		// The yellow box covers the lanes, both side margins and one extra unit across, and the
		// template's length forward.
		Gizmos.DrawWireCube(boundsCenterPosition, new Vector3(lanes.width + lanes.sideMargin * 2 + 1, 1, this.length));
		
		Gizmos.color = Color.magenta;
		Vector3 start = position;
		Vector3 end = start + Vector3.forward * this.length;
		
		// Draws one magenta line per lane at its x offset, then cyan lines at both outer sides.
		for(int i = 0; i < lanes.count; ++i)
		{
			Vector3 lanePosition = lanes[i] * Vector3.right;
			Gizmos.DrawLine(start + lanePosition, end + lanePosition);
		}
		
		Gizmos.color = Color.cyan;
		
		Gizmos.DrawLine(start + lanes.leftSide * Vector3.right, end + lanes.leftSide * Vector3.right);
		Gizmos.DrawLine(start + lanes.rightSide * Vector3.right, end + lanes.rightSide * Vector3.right);
	}
}
