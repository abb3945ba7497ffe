/*
 * A touchpad that keeps gliding after movement. Each frame when Constants.istouch is false, it
 * scales the axis values by SpeedDecay and reports them until they are nearly zero.
 */
using UnityEngine;

namespace JoyStickNew
{
public class CNThrowableTouchpad : CNTouchpad
{
	[SerializeField]
	[HideInInspector]
	private float _speedDecay=0.9f;
	
	public float SpeedDecay
	{
		get
		{
			return this._speedDecay;
		}
		set
		{
			this._speedDecay=value;
		}
	}

	protected override void ResetControlState()
	{
		this.IsCurrentlyTweaking=false;
		this.OnFingerLifted();
	}

	protected override void Update()
	{
		if (!Constants.istouch)
		{
			base.Update();
		
			if (this.CurrentAxisValues.sqrMagnitude <=0.001f)
			{
				// With decay 0.9, a value of magnitude 1 drops below 0.001 squared magnitude after
				// about 33 frames and is then zeroed.
				this.CurrentAxisValues=Vector2.zero;
				return;
			}
		
			this.CurrentAxisValues*=this.SpeedDecay;
		
			this.OnControllerMoved(this.CurrentAxisValues);
		}
	}
}
}
