/*
 * A feedback popup that remembers the star rating. On Send or No it plays a click, hides, then
 * dispatches the button result.
 */
using UnityEngine;

public class SendMailPopup : BaseUIManager {

	public UILabel supportMessage;
	public int maxStar;
	
	public void ShowPopup(int maxStar)
	{
		this.maxStar = maxStar;
		Show();
	}
	
	public void OnSendClick()
	{
		SoundManager.Instance.playSfx ("click");
		// Reporting runs in the hide callback, so the message text is read after the popup closes.
		Hide (delegate(){
			GoogleAnalyticManager.Instance.ReportEvent(EventCategory.UserFeedback, "Rate " + maxStar + " with message: " + supportMessage.text);
			DispatchTweenForButtonFinishEvent(ButtonName.Yes);
		});
	}
	
	public void OnNoClick()
	{
		SoundManager.Instance.playSfx ("click");
		Hide (delegate() {
			DispatchTweenForButtonFinishEvent(ButtonName.No);
		});
	}
}
