/*
 * Scores chains of stunts and pays them out as credits. Timed stunts start through ActiveStunt and
 * earn reward per second in Update, scaled by the vehicle's star rating. They join the chain
 * through EndStunt if held long enough, while InstantStunt adds a fixed reward and joins the chain
 * at once. Once no stunt has run for MaxComboTime, EndStuntCombo pays chain length times the
 * accumulated reward, and CancelActiveStunts drops the chain unpaid.
 */
using UnityEngine;
using System.Collections.Generic;

public class StuntManager : MonoBehaviour {

	public static StuntManager Instance;

	private string CurActiveStunt = string.Empty;

	/// <summary>
	/// Idle seconds since the last counted stunt; this is compared with MaxComboTime to close the
	/// combo.
	/// </summary>
	private float LastStuntTimer = 0;
	private float CurStuntTimer = 0;

	private int TotalStuntChain = 0;

	private float StuntCooldown = 0;

	private float CurComboReward = 0;
	
	public float MaxComboTime = 3.0f;
	
	public float JumpRewardPerSecond = 10.0f;
	public float WheelsRewardPerSecond = 20.0f;
	public float DraftRewardPerSecond = 5.0f;

	public float FlipReward = 200.0f;
	public float RollReward = 150.0f;

	public float CollectionReward = 300.0f;

	public UILabel LastStuntLabel = null;
	public UILabel ComboLabel = null;
	public UILabel TotalScoreLabel = null;

	private bool _AllowStunts = true;
	public bool AllowStunts {
		get {
			return _AllowStunts;
		}
		set {
			_AllowStunts = value;
		}
	}

	public List<string> ComplimentWords = new List<string>();

	void Awake () {
		Instance = this;
	}

	void Update () {
		if (!AllowStunts) {
			return;
		}

		StuntCooldown += Time.deltaTime;
		if (CurActiveStunt == string.Empty) {
			LastStuntTimer += Time.deltaTime;
			// CurStuntTimer <= 0 means no timed stunt is mid-run. For example, with MaxComboTime 3
			// the payout happens 3 s after the last counted stunt.
			if (TotalStuntChain > 0 && LastStuntTimer >= MaxComboTime && CurStuntTimer <= 0) {
				EndStuntCombo();
			}
		} else {
			CurStuntTimer += Time.deltaTime;

			// For example, a Jump held 0.5 s at 10 per second on a 3-star vehicle adds 15.
			float StarRating = VehicleTableManager.Instance.GetVehicleStarRating(VehicleManager.Instance.CurrentVehicle);
			switch (CurActiveStunt) {
				case "Jump":
					CurComboReward += (JumpRewardPerSecond * StarRating) * Time.deltaTime;
					break;
				case "2 Wheeler":
					CurComboReward += (WheelsRewardPerSecond * StarRating) * Time.deltaTime;
					break;
				case "Drift":
					CurComboReward += (DraftRewardPerSecond * StarRating) * Time.deltaTime;
					break;
			}
		}
	}

	public void EndStuntCombo() {
		LastStuntLabel.text = string.Empty;
		LastStuntLabel.gameObject.SetActive(false);
		ComboLabel.text = string.Empty;
		ComboLabel.gameObject.SetActive(false);
		
		TotalScoreLabel.gameObject.SetActive(true);
		
		UITweener tween = TotalScoreLabel.GetComponent<UITweener>();
		
		TotalScoreLabel.alpha = 1;
        tween.ResetToBeginning();
        tween.PlayForward();
		
		// The payout multiplies chain length by reward: 3 stunts with 120.4 accumulated gives
		// 361.2, rounded to 361 cr. The same product is credited below.
		TotalScoreLabel.text = "Total Reward:\n" + Mathf.RoundToInt(TotalStuntChain * CurComboReward).ToString("n0") + " cr";
		
		CreditsManager.Instance.AddCredits(Mathf.RoundToInt(TotalStuntChain * CurComboReward));
		
		CurActiveStunt = string.Empty;
		TotalStuntChain = 0;
		CurComboReward = 0;
	}

	public void CancelActiveStunts() {
		LastStuntLabel.text = string.Empty;
		LastStuntLabel.gameObject.SetActive(false);
		ComboLabel.text = string.Empty;
		ComboLabel.gameObject.SetActive(false);
		
		TotalScoreLabel.text = string.Empty;
		TotalScoreLabel.gameObject.SetActive(false);
		
		CurActiveStunt = string.Empty;
		LastStuntTimer = 0;
		CurStuntTimer = 0;
		TotalStuntChain = 0;
		CurComboReward = 0;
	}

	public void ActiveStunt(string StuntName) {
		if (!AllowStunts) {
			return;
		}
	
		TotalScoreLabel.gameObject.SetActive(false);

		// Re-sending the running stunt's name does nothing, and a different stunt only takes over
		// 0.5 s after the last one ended.
		if (CurActiveStunt != StuntName && StuntCooldown >= 0.5f) {
			CurActiveStunt = StuntName;
		}
	}

	public void InstantStunt(string StuntName) {
		if (!AllowStunts) {
			return;
		}
	
		TotalScoreLabel.gameObject.SetActive(false);
		
		float StarRating = VehicleTableManager.Instance.GetVehicleStarRating(VehicleManager.Instance.CurrentVehicle);
		
		// Roll and Jump add flat amounts, and only a collected credit is scaled by star rating.
		// Any other name adds nothing but still lengthens the chain.
		switch (StuntName) {
			case "Roll":
				CurComboReward += RollReward;
				break;
			case "Jump":
				CurComboReward += FlipReward;
				break;
			case "Credit Collected":
				CurComboReward += CollectionReward * StarRating;
				
				PropertyManager.Instance.IncTotalBonusCoins();
				break;
		}

		TotalStuntChain++;
		
		int CompliWordID = Random.Range(0, ComplimentWords.Count);
		// Names of 10 or more characters, such as "Credit Collected", are shown without a
		// compliment word.
		LastStuntLabel.text = (StuntName.Length >= 10 ? StuntName + "!" : ComplimentWords[CompliWordID] + " " + StuntName + "!");

		LastStuntLabel.gameObject.SetActive(true);
		
		ComboLabel.text = "Combo x" + TotalStuntChain;
		ComboLabel.gameObject.SetActive(true);

		// Clears any timed stunt in progress and restarts the combo window, so the 0.5 s cooldown
		// also applies after an instant stunt.
		CurActiveStunt = string.Empty;
		LastStuntTimer = 0;
		CurStuntTimer = 0;
		StuntCooldown = 0;
	}

	public void EndStunt (string StuntName) {
		if (!AllowStunts) {
			return;
		}
	
		if (CurActiveStunt == StuntName) {
			// A Drift must last 3 s and other stunts 0.2 s to count. Shorter ones are still
			// cleared below without joining the chain.
			if ((CurStuntTimer >= 0.2f && StuntName != "Drift") || (CurStuntTimer >= 3 && StuntName == "Drift")) {
				TotalStuntChain++;
				
				LastStuntTimer = 0;
				
				if (StuntName == "Drift") {
					if (CurStuntTimer >= 10) {
						PropertyManager.Instance.UnlockAchievement(10);
					}
					
					PropertyManager.Instance.IncTotalDriftTime(CurStuntTimer);
				}
				
				if (StuntName == "Jump") {
					PropertyManager.Instance.IncTotalJumpTime(CurStuntTimer);
				}
				
				if (CurStuntTimer >= 5 && StuntName == "2 Wheeler") {
					PropertyManager.Instance.UnlockAchievement(17);
				}
				
				int CompliWordID = Random.Range(0, ComplimentWords.Count);
				LastStuntLabel.text = (StuntName.Length >= 10 ? StuntName + "! (" + CurStuntTimer.ToString("F2") + "s)" : ComplimentWords[CompliWordID] + " " + StuntName + "! (" + CurStuntTimer.ToString("F2") + "s)");
				
				LastStuntLabel.gameObject.SetActive(true);
				
				ComboLabel.text = "Combo x" + TotalStuntChain;
				ComboLabel.gameObject.SetActive(true);
				
				TotalScoreLabel.gameObject.SetActive(false);
			}
			
			// Runs whether or not the stunt counted; a call naming a stunt other than the active
			// one changes nothing.
			CurActiveStunt = string.Empty;
			CurStuntTimer = 0;
			StuntCooldown = 0;
		}
	}
	
}
