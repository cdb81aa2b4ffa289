using UnityEngine;

/// <summary>
/// Full-screen fade: drives the alpha of the widget on its object.
/// </summary>
public class SceneFade : MonoBehaviour
{
	public const float FADE_TIME = 0.5f;
	
	private float from = 0.0f;
	private float to = 0.0f;
	private float fadeTime = 0.0f;
	private float elapsed = 0.0f;
	private bool fading = false;
	
	public void HideFade()
	{
		fading = false;
		SetAlpha(0.0f);
	}
	
	public void FadeIn(float time = FADE_TIME)
	{
		StartFade(1.0f, 0.0f, time);
	}
	
	public void FadeOut(float time = FADE_TIME)
	{
		StartFade(0.0f, 1.0f, time);
	}
	
	void StartFade(float start, float end, float time)
	{
		from = start;
		to = end;
		fadeTime = time;
		elapsed = 0.0f;
		fading = true;
		SetAlpha(start);
	}
	
	void Update()
	{
		if(!fading)
		{
			return;
		}
		elapsed += Time.deltaTime;
		SetAlpha(Mathf.Lerp(from, to, elapsed / fadeTime));
		if(elapsed >= fadeTime)
		{
			fading = false;
			// Only a finished fade out is announced: the menu loads the next scene on it.
			if(to > from)
			{
				NotificationCenter.defaultCenter.postNotification(new Notification(NotificationType.OnFadeOutDone));
			}
		}
	}
	
	void SetAlpha(float alpha)
	{
		var widget = GetComponent<UIWidget>();
		widget.color = new Color(widget.color.r, widget.color.g, widget.color.b, alpha);
	}
}
