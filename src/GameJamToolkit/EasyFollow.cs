/*
 * Makes an object track a target transform each frame. It works in one of two modes. As a custom
 * child, it copies the target's position, rotation or scale at once. Otherwise it moves toward the
 * target in the XY plane, stopping short by a chosen distance, either at a constant speed or by
 * easing. ForceApply runs the same step on demand, outside Update.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameJamToolkit
{
	public class EasyFollow : MonoBehaviour
	{
		// --------------------------------------------------------
		/// <summary>
		/// Public members
		/// </summary>
		// --------------------------------------------------------
		[Tooltip("The item you want to follow")]
		public Transform mTargetTransform;
		[Tooltip("The position will be affected by the target position")]
		public bool mUseCustomParentPosition = true;
		[Tooltip("Should the item keep its z pos?")]
		public bool mKeepZPos = true;
		[Tooltip("If checked, the item will act as a custom child. It means it will behave as if he was a child of the item")]
		public bool mActAsCustomChild;
		[Tooltip("The orientation will be affected by the target orientation")]
		public bool mUseCustomParentOrient;
		[Tooltip("The scale will be affected by the target scale")]
		public bool mUseCustomParentScale;
		[Tooltip("The distance where the follower has to stop")]
		public float mStopDist;
		[Tooltip("The item you want to follow")]
		public float mSpeed = 1f;
		[Tooltip("Linear or lerping to target")]
		public bool mLinear;

		// --------------------------------------------------------
		/// <summary>
		/// Private members
		/// </summary>
		// --------------------------------------------------------
		private Transform mCurTrans;

		// --------------------------------------------------------
		/// <summary>
		/// Public methods
		/// </summary>
		// --------------------------------------------------------
		public void ForceApply()
		{
			CustomUpdate();
		}
		
		// --------------------------------------------------------
		/// <summary>
		/// Private methods
		/// </summary>
		// --------------------------------------------------------
		private void Awake()
		{
			mCurTrans = transform;
		}

		private void CustomUpdate()
		{
			//targetTransform may have been destroyed
			if (mTargetTransform == null) return;

			// The custom-child branch snaps values directly and ignores mSpeed, mLinear and
			// mStopDist.
			if (mActAsCustomChild)
			{
				if (mUseCustomParentPosition)
				{
					if(mKeepZPos)
					{
						mCurTrans.position = new Vector3(mTargetTransform.position.x, mTargetTransform.position.y, mCurTrans.position.z);
					}
					else {
						mCurTrans.position = mTargetTransform.position;
					}
				}
				if (mUseCustomParentOrient)
					mCurTrans.rotation = mTargetTransform.rotation;

				if (mUseCustomParentScale)
					mCurTrans.localScale = mTargetTransform.localScale;
			}
			else
			{
				// The Vector2 conversion drops z, so the distance and the whole chase are measured
				// in XY only.
				float distBefore = Vector2.Distance(mTargetTransform.position, mCurTrans.position);
				float oldZPos = mCurTrans.position.z;
				// A stop distance of zero means keep moving every frame. A positive one means move
				// only while farther away than that distance.
				if (mStopDist == 0f || (mStopDist > 0 && distBefore > mStopDist))
				{
					Vector2 targetPosition = mTargetTransform.position;
					Vector2 dir = mTargetTransform.position - mCurTrans.position;
					// When the two positions coincide the direction becomes zero, and stoppedPos
					// collapses to the target itself.
					dir.Normalize();
					// This is the point on the approach line that lies mStopDist short of the
					// target. For a follower at (0,0), a target at (10,0) and a stop of 2, it is
					// (8,0).
					Vector2 stoppedPos = targetPosition - (dir * mStopDist);
					Vector2 newPos = mCurTrans.position;
					if(mLinear)
					{
						newPos += dir * Time.deltaTime * mSpeed;
						float distAfter = Vector2.Distance(mTargetTransform.position, newPos);
						// If the step passed the target or came inside the stop distance, the
						// follower snaps to stoppedPos rather than overshooting.
						if (distBefore < distAfter || distAfter < mStopDist)
							newPos = stoppedPos;
					}
					else {
						// Each frame covers the fraction mSpeed times deltaTime of the remaining
						// gap. Lerp clamps that fraction at 1, so a large value lands exactly on
						// stoppedPos.
						newPos = Vector2.Lerp(mCurTrans.position, stoppedPos, mSpeed * Time.deltaTime);
					}
					// The original z is restored because the movement was computed in 2D.
					mCurTrans.position =  new Vector3(newPos.x, newPos.y, oldZPos);
				}
			}
		}

		private void Update()
		{
			CustomUpdate();
		}
	}
}
