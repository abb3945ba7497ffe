/*
 * Turns a dragged touch into per-frame movement. Each touch point becomes a world point through
 * the parent camera and is compared with the previous point. The result is optionally normalized
 * and then reported through OnControllerMoved.
 */
using System;
using UnityEngine;

namespace JoyStickNew
{
	public class CNTouchpad: CNAbstractController
	{
		[SerializeField]
		[HideInInspector]
		bool _isAlwaysNormalized=true;

		public bool IsAlwaysNormalized
		{
			get
			{
				return this._isAlwaysNormalized;
			}
			set
			{
				this._isAlwaysNormalized=value;
			}
		}

		public Vector3 PreviousPosition
		{
			get;
			set;
		}

		protected virtual void Update()
		{
			if(this.TweakIfNeeded())
				return;
		
			Touch t;
		
			if(!this.IsTouchCaptured(out t))
				return;
		
			this.PreviousPosition=ParentCamera.ScreenToWorldPoint(t.position);
		}
		
		protected override void TweakControl(Vector2 touchPosition)
		{
			
				Vector3 worldPosition=ParentCamera.ScreenToWorldPoint(touchPosition);
			
				Vector3 axisValues=worldPosition-PreviousPosition;

			if(this.IsAlwaysNormalized)
					axisValues.Normalize();
			
			this.CurrentAxisValues=axisValues;
			this.OnControllerMoved(axisValues);
			
			// Storing this point makes the next call measure only the movement made since this
			// one.
			this.PreviousPosition=worldPosition;
		}
	}
}
