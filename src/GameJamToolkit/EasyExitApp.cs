/*
 * Checks the configured key every frame and asks the application to quit on the frame the key is
 * first pressed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameJamToolkit
{
	public class EasyExitApp : MonoBehaviour
	{
		// --------------------------------------------------------
		/// <summary>
		/// Public members
		/// </summary>
		// --------------------------------------------------------
		[Tooltip("The key that trigger the game exit. Because, hey, alt-F4 is way too mainstream. Remember when your grandmother tried your previous jam game? Yep, she had to unplug the computer because she could not get out of your game. This will NEVER happend again.")]
		public KeyCode mKeyToExit = KeyCode.Escape;


		// --------------------------------------------------------
		/// <summary>
		/// Private methods
		/// </summary>
		// --------------------------------------------------------
		private void Update()
		{
			// GetKeyDown is true only on the frame the key goes down, so holding the key issues a
			// single quit request.
			if (Input.GetKeyDown(mKeyToExit))
			{
				Application.Quit();
			}
		}
	}
}
