using UnityEngine;

public class SetAchievementDisplay : MonoBehaviour 
{
	public int AchievementID;
	
	public UISprite SelfAchievementContainer;
	public UISprite SelfAchievementIcon;
	public UILabel SelfAchievementTitle;
	public UILabel SelfAchievementLabel;
	
	/// <summary>
	/// Alpha and text are refreshed each time the display is enabled.
	/// </summary>
	void OnEnable()
	{
		// check if the player has already completed this achievement
		bool IsFinished = PropertyManager.Instance.HasCompletedAchievement[AchievementID];
		
		// update the alpha of our various elements
		SelfAchievementContainer.alpha = (IsFinished == true) ? 1.0f : 0.6f;
		SelfAchievementIcon.alpha = (IsFinished == true) ? 1.0f : 0.4f;
		
		// add the credit reward info to the title
		string AchievementTitle = 	PropertyManager.Instance.GetAchivementOther(AchievementID, "title") + 
									" (" + int.Parse(PropertyManager.Instance.GetAchivementOther(AchievementID, "reward")).ToString("n0") + " CR)";
		
		SelfAchievementTitle.text = AchievementTitle;
		
		string AchievementText = 	PropertyManager.Instance.GetAchivementDescription(AchievementID, IsFinished);
		
		// Finished entries put the text below an earned line, others add a call to act.
		SelfAchievementLabel.text = (IsFinished == true) ? "Already earned!\n" + AchievementText : AchievementText + " to earn this achievement!";
	}
}
