/*
 * Sends each non-empty message name up the hierarchy, passing this zone, without requiring a
 * receiver.
 */
using UnityEngine;

public class TriggerZone : MonoBehaviour
{
		public string[] messagesOnTrigger;

		public virtual void Trigger ()
		{
				foreach (string message in messagesOnTrigger) {
						if (message != string.Empty)
							SendMessageUpwards (message, this, SendMessageOptions.DontRequireReceiver);
				}
		}
}
