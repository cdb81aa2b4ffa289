/*
 * Turns clicks on the game-over buttons into notifications. On iPhone or Android, PlayAgain shows
 * an incentivized ad when one is available and otherwise posts OnVideoShown with false; on other
 * platforms it posts OnPressedPlayAgain directly. ReturnToMenu posts OnPressedReturnToMenu. Both
 * notification objects are built once in Start and reused, so OnClick needs Start to have run.
 */
using UnityEngine;

/// <summary>
/// Game over.
/// </summary>
public class GameOver : MonoBehaviour {
    /// <summary>
    /// One instance serves both buttons; its type is reassigned before each post.
    /// </summary>
    private Notification message; 
    private BoolNotification videoMessage; 
	// Use this for initialization
	void Start () {
        message = new Notification(NotificationType.OnPressedReturnToMenu);
        videoMessage = new BoolNotification(NotificationType.OnVideoShown, false);
	}

	/// <summary>
	/// Raises the click event.
	/// </summary>
	void OnClick() {

        // Without a current touch, reading its target on the next line would throw.
        if (UICamera.currentTouch == null) return;

        if (UICamera.currentTouch.current != null)
        {
            string buttonName = UICamera.currentTouch.current.name;
            if (buttonName == "PlayAgain")
            {
                if ( Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
                {
                    if (AlleTro.Bridge.isAvailableHZIncentivizedAd("continue-free"))
                    {
                        videoMessage.varBool = true;
                        AlleTro.Bridge.showHZIncentivizedAd("continue-free");
                    }
                    else
                    {
                        // An earlier click may have left this true, so it is reset before
                        // listeners learn that no video was shown.
                        videoMessage.varBool = false;
                        NotificationCenter.defaultCenter.postNotification(videoMessage);
                    }
                }
                else
                {
                    message.type = NotificationType.OnPressedPlayAgain;
                    NotificationCenter.defaultCenter.postNotification(message);
                }
            }
            else
            {
                if (buttonName == "ReturnToMenu")
                {
                    message.type = NotificationType.OnPressedReturnToMenu;
                    NotificationCenter.defaultCenter.postNotification(message);
                }
            }
        }
	}
}
