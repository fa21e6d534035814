/*
 * Tracks the highest lit star index for a rating widget. RateStar clicks raise or lower it,
 * relighting stars 0 to index and updating the label.
 */
using UnityEngine;

public class StarManager : MonoBehaviour {

    public UILabel content;
	public RateStar[] stars;
	/// <summary>
	/// Starts at 4, so all five stars light and the label reads Good; MaxStar is the index plus
	/// one.
	/// </summary>
	int currentMaxIndex = 4;

	public int MaxStar { get { return currentMaxIndex + 1; }}

	void Start()
	{
		for(int i = 0; i < stars.Length; i ++)
		{
			if (i <= currentMaxIndex) {
				stars[i].SetState(true);
			}
			else {
				stars[i].SetState(false);
			}
		}
		UpdateContent ();
	}

	public void OnHoverActive(int index)
	{
		// Only raises the rating; an equal or lower index is ignored here.
		if(currentMaxIndex < index) {
			for(int i = 0; i < stars.Length; i ++)
			{
				if (i <= index) {
					stars[i].SetState(true);
				}
				else {
					stars[i].SetState(false);
				}
			}
            currentMaxIndex = index;
            UpdateContent();
        }
	}

    void UpdateContent() {
        // Indices outside 0 to 4 leave the label text unchanged.
        switch (currentMaxIndex) {
            case 0: 
                content.text = "Extremely Bad";
                break;
            case 1:
                content.text = "Very Bad";
                break;
            case 2:
                content.text = "Bad";
                break;
            case 3:
                content.text = "Normal";
                break;
            case 4:
                content.text = "Good";
                break;
        }
    }

	public void OnHoverDeactive(int index)
	{
		// Example: from 4, index 2 lights stars 0 to 2, shows Bad and makes MaxStar 3.
		if(currentMaxIndex > index) {
			for(int i = 0; i < stars.Length; i ++)
			{
				if (i <= index) {
					stars[i].SetState(true);
				}
				else {
					stars[i].SetState(false);
				}
			}
			currentMaxIndex = index;
			UpdateContent();
		}
	}
}
