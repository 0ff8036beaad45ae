/*
 * Saves a PNG screenshot when the capture key is pressed. The file goes into a Screenshots folder
 * under the application's data path, and the folder is created on first use. Each file is named
 * with the prefix plus a timestamp down to the millisecond.
 */
using UnityEngine;

namespace GameJamToolkit
{
	public class EasyScreenshot : MonoBehaviour
	{
		// --------------------------------------------------------
		/// <summary>
		/// Public members
		/// </summary>
		// --------------------------------------------------------
		[Tooltip("The key that trigger the screenshot capture. Well..that was kind of obvious, right?")]
		public KeyCode mCaptureKey = KeyCode.F12;
		[Tooltip("Prefix of the screenshot. Yep.")]
		public string mScreenshotName = "screenshot";
		[Tooltip("Set this higher than 1 if you want the resolution of your screenshot to be bigger than the current displayed resolution. It can produce a small freeze if you set it too high. But hey, i'm sure this 16k screenshot worth it!")]
		public int mSupersize = 1;

		// --------------------------------------------------------
		/// <summary>
		/// Private methods
		/// </summary>
		// --------------------------------------------------------
		private void Update()
		{
			if (Input.GetKeyDown(mCaptureKey))
			{
				// The parts are not zero-padded, so five minutes appears as 5 rather than 05.
				// Names stay unique to the millisecond but do not sort in time order.
				string timestamp = System.DateTime.Now.Year + "-" + System.DateTime.Now.Month + "-" + System.DateTime.Now.Day + "_" + System.DateTime.Now.Hour + "-" + System.DateTime.Now.Minute + "-" + System.DateTime.Now.Second + "-" + System.DateTime.Now.Millisecond;
				string directory = Application.dataPath + "/Screenshots/";
				string fileName = mScreenshotName + "_" + timestamp + ".png";

				// The folder must exist before capturing, so it is created on first use.
				if (!System.IO.Directory.Exists(directory))
					System.IO.Directory.CreateDirectory(directory);

				// The supersize factor multiplies the resolution: 1920x1080 with a value of 2
				// gives a 3840x2160 image.
				ScreenCapture.CaptureScreenshot(directory + fileName, mSupersize);

				Debug.Log("Screenshot saved at : " + directory + fileName);
			}
		}
	}
}
