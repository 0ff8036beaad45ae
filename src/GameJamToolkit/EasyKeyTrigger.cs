/*
 * Fires a list of inspector-assigned events on the frame a chosen key is first pressed, so
 * designers can bind actions to keys without writing code.
 */
using UnityEngine;
using UnityEngine.Events;

namespace GameJamToolkit
{
	public class EasyKeyTrigger : MonoBehaviour
	{
		// --------------------------------------------------------
		/// <summary>
		/// Public members
		/// </summary>
		// --------------------------------------------------------
		[Tooltip("The key used to trigger the event. That was kind of obvious. Why are you even looking at this tooltip? Go back to work! That jam game isn't gonna build itself!")]
		public KeyCode mKeyTrigger;

		[Tooltip("The events to trigger on key press. Yep.")]
		public UnityEvent mEvents;

		// --------------------------------------------------------
		/// <summary>
		/// Private methods
		/// </summary>
		// --------------------------------------------------------

		private void Update()
		{
			// The null check stops a missing event list from throwing. Listeners run once per
			// press, not while the key is held.
			if (Input.GetKeyDown(mKeyTrigger) && mEvents != null)
			{
				mEvents.Invoke();
			}
		}
	}
}
