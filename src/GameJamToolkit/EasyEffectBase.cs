/*
 * Runs a timed effect frame by frame. StartEffect resets the clock, and Update then feeds the
 * subclass a 0–1 ratio of elapsed time over mDuration. When the ratio reaches 1 the effect stops
 * and ResetEffect runs. Setup and InitEffect run once in Awake, in that order.
 */
using UnityEngine;

namespace GameJamToolkit
{
	public abstract class EasyEffectBase : MonoBehaviour
	{
		// --------------------------------------------------------
		/// <summary>
		/// Public members
		/// </summary>
		// --------------------------------------------------------
		[Tooltip("How long the effect plays, in seconds.")]
		public float mDuration = 1f;

		// --------------------------------------------------------
		/// <summary>
		/// Protected members
		/// </summary>
		// --------------------------------------------------------
		protected Transform mTrans;

		// --------------------------------------------------------
		/// <summary>
		/// Private members
		/// </summary>
		// --------------------------------------------------------
		private bool mIsPlaying;
		private float mElapsedTime;

		// --------------------------------------------------------
		/// <summary>
		/// Public methods
		/// </summary>
		// --------------------------------------------------------
		public void StartEffect(bool restartIfPlaying)
		{
			// While playing, a call without restart is ignored and the effect keeps its current
			// progress.
			if (mIsPlaying && !restartIfPlaying)
				return;

			mElapsedTime = 0f;
			mIsPlaying = true;
		}

		// --------------------------------------------------------
		/// <summary>
		/// Protected methods
		/// </summary>
		// --------------------------------------------------------
		protected abstract void Setup();

		protected abstract void InitEffect();

		protected abstract void UpdateEffect(float ratioValue);

		protected abstract void ResetEffect();

		// --------------------------------------------------------
		/// <summary>
		/// Private methods
		/// </summary>
		// --------------------------------------------------------
		private void Awake()
		{
			Setup();
			InitEffect();
		}

		private void Update()
		{
			if (!mIsPlaying)
				return;

			mElapsedTime += Time.deltaTime;
			// With mDuration 0.5 and 1/60 frames, the ratio reaches 1 on the 30th frame;
			// UpdateEffect receives exactly 1 once before ResetEffect.
			float ratioValue = Mathf.Clamp01(mElapsedTime / mDuration);
			UpdateEffect(ratioValue);
			if (ratioValue >= 1f)
			{
				mIsPlaying = false;
				ResetEffect();
			}
		}
	}
}
