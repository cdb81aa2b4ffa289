using UnityEngine;

/// <summary>
/// How to play event handler.
/// </summary>
public class HowToPlayEventHandler : MonoBehaviour {

	/// <summary>
	/// The click audio.
	/// </summary>
	public AudioSource ClickAudio;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start() {
		// Taking the generic handler makes any tap on the screen reach OnClick.
		UICamera.genericEventHandler = gameObject;
	}
	
	/// <summary>
	/// Raises the click event.
	/// </summary>
	void OnClick() {
		ClickAudio.Play ();
		SingletonPlayerPref.Instance.ShouldFadeIn = false;
		// The handler is released before the scene loads so later taps stop coming here.
		UICamera.genericEventHandler = null;
		Application.LoadLevel("GamePlay");
	}
}
