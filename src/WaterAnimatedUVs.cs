/*
 * Scrolls a water material by writing one speed into the y and w parts of its WaveSpeed vector
 * each frame. The speed is chosen from a state that notification handlers set. backupSpeed is the
 * normal speed and touchScreenSpeed the boosted one. Listeners added in Start are removed in
 * OnDestroy.
 */
using UnityEngine;

public class WaterAnimatedUVs : MonoBehaviour {
	public const float SMOOTH_CHANGE = 0.1f;
	public const float MARGIN_ERROR = 0.05f;
	public int materialIndex = 0;
	public float InitialSpeed = 100.0f;
	private float speedIncrement = 20.0f;
	private float touchScreenSpeed = 200.0f;

	private enum eDiferentSpeeds{
		kPlayerHitBack,
		kPlayerHitSide,
		kTouchedScreen,
		kReturnToNormal,
		kPlayerDestroyed,
		kNoState
	}

	private eDiferentSpeeds SpeedState;
	private float backupSpeed;
	// Use this for initialization
	void Start () {
		// The inspector value of InitialSpeed becomes the base that later frames restore.
		backupSpeed = InitialSpeed;

		ChangeState(eDiferentSpeeds.kNoState);

		NotificationCenter.defaultCenter.addListener(OnPlayerDestroyed, NotificationType.OnPlayerDestroyed);
		NotificationCenter.defaultCenter.addListener(OnPressedPlayAgain, NotificationType.OnPressedPlayAgain);
		NotificationCenter.defaultCenter.addListener(OnSpeedUp, NotificationType.OnSpeedUp);
		NotificationCenter.defaultCenter.addListener(OnTouchedScreenAccel, NotificationType.OnTouchedScreenAccel);
	}

	void OnDestroy(){
		NotificationCenter.defaultCenter.removeListener(OnPlayerDestroyed, NotificationType.OnPlayerDestroyed);
		NotificationCenter.defaultCenter.removeListener(OnPressedPlayAgain, NotificationType.OnPressedPlayAgain);
		NotificationCenter.defaultCenter.removeListener(OnSpeedUp, NotificationType.OnSpeedUp);
		NotificationCenter.defaultCenter.removeListener(OnTouchedScreenAccel, NotificationType.OnTouchedScreenAccel);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// renderer.material gives this renderer its own material instance, so the change affects
		// only this object.
		Material mat = renderer.material;
		if( !mat )
			return;

		Vector4 v = mat.GetVector("WaveSpeed");

		// kPlayerDestroyed pins the speed at 35 and kTouchedScreen uses touchScreenSpeed.
		// kPlayerHitBack matches no branch and keeps the last speed. Every other state gets
		// backupSpeed.
		if( SpeedState == eDiferentSpeeds.kPlayerDestroyed )
		{
			InitialSpeed = 35.0f;
		}
		else if( SpeedState == eDiferentSpeeds.kTouchedScreen )
		{
			InitialSpeed = touchScreenSpeed;
		}
		else if(	(SpeedState != eDiferentSpeeds.kTouchedScreen) &&
					SpeedState != eDiferentSpeeds.kPlayerHitBack)
		{
			// The speed is set to backupSpeed just before the margin test, so the test passes at
			// once and the state drops to kNoState in the same frame.
			if( SpeedState == eDiferentSpeeds.kReturnToNormal )
			{
				InitialSpeed = backupSpeed;

				if( InitialSpeed <= backupSpeed + MARGIN_ERROR )
				{
						InitialSpeed = backupSpeed;
						ChangeState(eDiferentSpeeds.kNoState);
				}
			}
			else
			{
				InitialSpeed = backupSpeed;
			}
		}

		v.y = InitialSpeed;
		v.w = InitialSpeed;
		mat.SetVector("WaveSpeed", v);
	}

	void OnSpeedUp(Notification note)
	{
		// With the default values, two calls raise the normal speed from 100 to 140 and the touch
		// speed from 200 to 280.
		backupSpeed += speedIncrement;
		touchScreenSpeed += (speedIncrement*2);
	}

	void OnTouchedScreenAccel(Notification note)
	{
		// A notification of another type gives null, and reading varBool then throws.
		if((note as BoolNotification).varBool)
		{
			ChangeState(eDiferentSpeeds.kTouchedScreen);
		}
		else
		{
			ChangeState(eDiferentSpeeds.kReturnToNormal);
		}
	}

	void OnPlayerDestroyed(Notification note)
	{
		ChangeState(eDiferentSpeeds.kPlayerDestroyed);
	}

	void OnPressedPlayAgain(Notification note)
	{
		ChangeState(eDiferentSpeeds.kReturnToNormal);
	}

	void ChangeState(eDiferentSpeeds _state)
	{
		SpeedState = _state;
	}
}
