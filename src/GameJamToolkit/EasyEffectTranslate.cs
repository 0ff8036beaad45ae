/*
 * Moves an object away from its starting local position along three animation curves, driven by a
 * ratio the base effect class supplies. Setup grabs the transform and InitEffect records its local
 * position as the origin. Each UpdateEffect call then rebuilds the offset from scratch, so offsets
 * never pile up across frames. ResetEffect puts the object back on that origin.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameJamToolkit
{
	public class EasyEffectTranslate : EasyEffectBase
	{
		// --------------------------------------------------------
		/// <summary>
		/// Public members
		/// </summary>
		// --------------------------------------------------------
		[Tooltip("The X pos added over time.")]
		public AnimationCurve mLocalPosX;
		public bool mUseCurveX = true;

		[Tooltip("The Y pos added over time.")]
		public AnimationCurve mLocalPosY;
		public bool mUseCurveY = true;

		[Tooltip("The Z pos added over time.")]
		public AnimationCurve mLocalPosZ;
		public bool mUseCurveZ = true;

		[Tooltip("The curve value will be multiplied by this (default : 1).")]
		public float mMultiplicator = 1f;


		// --------------------------------------------------------
		/// <summary>
		/// Private members
		/// </summary>
		// --------------------------------------------------------
		private Vector3 mBasePos;
		private Vector3 mCurPos;

		// --------------------------------------------------------
		/// <summary>
		/// Private methods
		/// </summary>
		// --------------------------------------------------------
		protected override void UpdateEffect(float ratioValue)
		{
			// A disabled axis gets zero offset, so that coordinate stays at its base value.
			if (mUseCurveX)	mCurPos.x = mLocalPosX.Evaluate(ratioValue);
			else mCurPos.x = 0;
			if (mUseCurveY) mCurPos.y = mLocalPosY.Evaluate(ratioValue);
			else mCurPos.y = 0;
			if (mUseCurveZ) mCurPos.z = mLocalPosZ.Evaluate(ratioValue);
			else mCurPos.z = 0;

			// The multiplier applies after evaluation: a curve value of 0.5 with mMultiplicator 2
			// gives an offset of 1.
			mCurPos *= mMultiplicator;

			// With a base of (1, 0, 0) and an X offset of 1, the object is placed at (2, 0, 0).
			mTrans.localPosition = mBasePos + mCurPos;
		}

		protected override void ResetEffect()
		{
			mTrans.localPosition = mBasePos;
		}

		protected override void InitEffect()
		{
			// If mTrans has not been set yet, the base position keeps its zero default, so later
			// offsets are measured from the parent's origin.
			if(mTrans != null)
			{
				mBasePos = mTrans.localPosition;
			}
		}

		protected override void Setup()
		{
			mTrans = GetComponent<Transform>();
		}
	}
}
