/*
 * Runs the in-game HUD as a single instance that asks PanelManager to switch between the ingame,
 * pause, summary, loading, tutorial and empty panels by index. Badge unlocks pass through a queue:
 * one achievement banner plays in and out, and when it finishes the next queued badge is shown.
 * The summary screen writes the final score, the high score, the badge for the score and the
 * accumulated progress slider, then sends the score to the backend. The button handlers pause or
 * resume time and input, or leave for the menu and leaderboard.
 */
using UnityEngine;
using Elrinex_CoopTheGoon.Localization;
using System.Collections;
using System.Collections.Generic;

public class HUDManager : MonoBehaviour 
{
	public PanelManager panelManager;
	public UILabel scoreLabel;
	
	public UILabel summaryScoreLabel;
	public UILabel summaryBadgeHeader;
	public UILabel summaryBadgeDescription;
	public UISprite summaryBadgeSprite;	
	public BadgeInfo[] badgeInfo;	// define badges and score threshold
	public ScoreLabelFeedback scoreLabelFeedback;

	public Blackout blackout;
	
	public UILabel highScoreLabel;
	public GameObject achievementPanel;
	public UITweener[] achievementTweens;
	public UILabel achievementLabel;
	public float	achievementWaitTime = 1.5f;
	
	public UITweener bonusFrameTween;
	public UILabel bonusLabel;
	
	public GameObject twitterButton;
	/// <summary>
	/// Badges that unlock while a banner is showing wait here in arrival order.
	/// </summary>
	List<Badge> unlockedBadges = new List<Badge>();
	
	private Scorekeeper scorekeeper;
	private bool showingAchievement;
	/// <summary>
	/// Set by SetBadgeInfo, and the share handlers read it, so sharing uses the badge from the last
	/// summary.
	/// </summary>
	private int badgeIndex;

	#region dirty pimp progress indicator thingie
	public PimpScoreProgress pimpScoreProgress;
	#endregion

	public static HUDManager instance;
	void Awake () 
	{ 
		// A second HUDManager removes its own GameObject, and the static instance stays with the
		// first one.
		if (instance != null)
		{
			GameObject.Destroy(gameObject);
			return; 
		}
		scorekeeper = GameObject.FindObjectOfType(typeof(Scorekeeper)) as Scorekeeper;
		
		instance = this;

		bonusFrameTween.Play(false);

		SetFonts();
	}

	private void SetFonts()
	{
		scoreLabel.SetFont();
		summaryScoreLabel.SetFont();
		summaryBadgeHeader.SetFont();
		summaryBadgeDescription.SetFont();
		highScoreLabel.SetFont();
		achievementLabel.SetFont();
		bonusLabel.SetFont();
	}
	
	public void BringInIngame()
	{
		panelManager.BringInPanel(0);
	}
	
	public void BringInPause()
	{
		panelManager.BringInPanel(1);
	}

	public void BringInBonusStageHUD()
	{
		bonusFrameTween.Play(true);
	}

	public void HideBonusStageHUD()
	{
		bonusFrameTween.Play(false);
	}
	
	public void ShowBadgeUnlock(Badge badge)
	{
		// While a banner is on screen the badge is queued; otherwise the panel is switched on and
		// this badge is shown at once.
		if (showingAchievement)
		{
			unlockedBadges.Add(badge);
		}
		else
		{
			achievementPanel.SetActiveRecursively(true);
			DoShowAchievement(badge);
		}
	}
	
	void DoShowAchievement(Badge badge)
	{
		showingAchievement = true;
		achievementLabel.SetText(Globalizer.GetLocalizedPhrase(badge.headerCopyID));
		StartCoroutine(ShowPanelRoutine());
	}
	
	/// <summary>
	/// The wait matches the slowest tween's duration plus delay. For tweens of 0.3+0.1 and 0.5+0
	/// seconds it is 0.5, plus the default 1.5 hold, so 2.0 seconds pass before the tweens play
	/// backward.
	/// </summary>
	IEnumerator ShowPanelRoutine()
	{
		float maxWaitTime = 0;
		foreach (UITweener u in achievementTweens)
		{
			if (u.duration + u.delay > maxWaitTime)
			{
				maxWaitTime = u.duration + u.delay;
			}
			u.Play(true);
		}
		yield return new WaitForSeconds(maxWaitTime + achievementWaitTime);
		
		foreach (UITweener u in achievementTweens)
		{
			if (u.duration + u.delay > maxWaitTime)
			{
				maxWaitTime = u.duration + u.delay;
			}
			u.Play(false);
		}
		// The extra 0.25 seconds lets the backward tweens settle before the next badge or the
		// hide.
		yield return new WaitForSeconds(maxWaitTime + 0.25f);

		AchievementShowFinished();
	}
	
	void AchievementShowFinished()
	{
		// Takes the oldest queued badge first, so badges appear in the order they unlocked.
		if (unlockedBadges.Count > 0)
		{
			DoShowAchievement(unlockedBadges[0]);
			unlockedBadges.RemoveAt(0);
		}
		else
		{
			achievementPanel.SetActiveRecursively(false);
			showingAchievement = false;

			
		}
	}
	
	public void BringInSummary(int score)
	{
		// The score is zero-padded to six digits, so 42 shows as 000042.
		summaryScoreLabel.SetText(score.ToString("000000"));

		#region update pimp progress
		// The progress is read before this run's score is added, so the slider starts at the old
		// value. The animation at the end then moves it to the new value.
		pimpScoreProgress.SetUnlockedVehicles(TransportersSettings.GetAccumulatedScoreData().completed);
		pimpScoreProgress.SetSliderValue(TransportersSettings.GetAccumulatedScoreData().progress);
		TransportersSettings.AccumulatedScore += score;
		#endregion

		// Only a strictly higher score is stored as the new best. A tie shows the existing best
		// after the prefix.
		if (score > PlayerPrefs.GetInt("HighScore", 0))
		{
			highScoreLabel.SetText(Globalizer.GetLocalizedPhrase("NewHighScore"));
			PlayerPrefs.SetInt("HighScore", score);
		}
		else
		{
			highScoreLabel.SetText(Globalizer.GetLocalizedPhrase("HighScorePrefix") + PlayerPrefs.GetInt("HighScore", 0).ToString());
		}		
		
		SetBadgeInfo(score);
		
		panelManager.BringInPanel(2);
		DoReportScore();

		#region start pimp progress animation
		pimpScoreProgress.AnimateSliderValue(TransportersSettings.GetAccumulatedScoreData().progress);
		#endregion
	}	
	
	public void BringInLoading()
	{
		panelManager.BringInPanel(3);
	}
	
	public void BringInTutorial01()
	{
		panelManager.BringInPanel(4);
	}
	
	public void BringInTutorial02(object e)
	{		
		StartCoroutine(Tutorial02Routine());
	}
	
	IEnumerator Tutorial02Routine()
	{
		// The panel swap happens while the screen is blacked out, so it can't be seen.
		yield return blackout.Fade(true);		
		panelManager.BringInPanel(5);
		yield return blackout.Fade(false);
	}
		
	public void BringInNothing()
	{
		panelManager.BringInPanel(6);
	}
	
	/// <summary>
	/// Time is paused and game input stops listening before the pause panel is brought in.
	/// </summary>
	void DoPause(GameObject e)
	{
		TimePauser timePauser = GameObject.FindObjectOfType(typeof(TimePauser)) as TimePauser;
		timePauser.Pause(true);
		Game game = GameObject.FindObjectOfType(typeof(Game)) as Game;
		game.input.listen = false;
		BringInPause();
	}
	
	void DoResume(GameObject e)
	{
		TimePauser timePauser = GameObject.FindObjectOfType(typeof(TimePauser)) as TimePauser;
		timePauser.Pause(false);
		Game game = GameObject.FindObjectOfType(typeof(Game)) as Game;
		game.input.listen = true;
		BringInIngame();
	}
	
	void DoLeaderboard(GameObject e)
	{
		// Badge progress is saved, the death routine stops and time is unpaused before the menu
		// scene loads.
		BadgeManager.Save();
		Game game = GameObject.FindObjectOfType(typeof(Game)) as Game;
		game.StopCoroutine("DeathRoutine");
		TimePauser timePauser = GameObject.FindObjectOfType(typeof(TimePauser)) as TimePauser;
		timePauser.Pause(false);
		
		BringInNothing();		
		Main.LoadMenuLeaderboard();
	}
	
	void DoMenu(GameObject e)
	{
		BadgeManager.Save();
		Game game = GameObject.FindObjectOfType(typeof(Game)) as Game;
		game.StopCoroutine("DeathRoutine");
		TimePauser timePauser = GameObject.FindObjectOfType(typeof(TimePauser)) as TimePauser;
		timePauser.Pause(false);
		
		BringInNothing();
		Main.LoadMenu();
	}
	
	void DoRestart(GameObject e)
	{
		Game game = GameObject.FindObjectOfType(typeof(Game)) as Game;
		game.Restart();
		bonusFrameTween.Play(false);
	}	
	
	void DoFacebookShare(GameObject e)
	{
		Dictionary<string, object> facebookParams = new Dictionary<string, object>();							
		facebookParams.Add("link", Globalizer.GetLocalizedPhrase("ShareBadgeURL"));
		facebookParams.Add("picture", Globalizer.GetLocalizedPhrase(badgeInfo[badgeIndex].pictureLocalizeString));
		facebookParams.Add("ShareBadgeName", Globalizer.GetLocalizedPhrase("ShareBadgeName"));							
		facebookParams.Add("caption", Globalizer.GetLocalizedPhrase("ShareBadgeCaption"));
		facebookParams.Add("description", Globalizer.GetLocalizedPhrase(badgeInfo[badgeIndex].headerLocalizeString) + Globalizer.GetLocalizedPhrase(badgeInfo[badgeIndex].descriptionLocalizeString));
		
		StartCoroutine(FacebookShareRoutine(facebookParams));
		Tracking.Track(Tracking.Point.FacebookShare);
	}	
	
	IEnumerator FacebookShareRoutine(Dictionary<string, object> facebookParams)
	{			
		yield return null;
		FacebookStandIn.Post(facebookParams["description"] + " " + facebookParams["link"], (posted, reason) => Debug.Log("HUDManager: Facebook share refused: " + reason));
		               
	}
	
	void DoTwitterShare(GameObject e)
	{		
		string shareMessage = Globalizer.GetLocalizedPhrase(badgeInfo[badgeIndex].headerLocalizeString) 
            + Globalizer.GetLocalizedPhrase(badgeInfo[badgeIndex].descriptionLocalizeString) 
            + Globalizer.GetLocalizedPhrase("ShareBadgeAppendix");
		StartCoroutine(TwitterShareRoutine(shareMessage));
	}	

	IEnumerator TwitterShareRoutine(string shareMessage)
	{
		yield return null;                            
		TwitterStandIn.Post(shareMessage, (posted, reason) => Debug.Log("HUDManager: Twitter share refused: " + reason));
	}

	public void UpdateScoreLabel(int score)
	{
		scoreLabel.SetText(score.ToString("000000"));
	}
	
	public void DoPickupEffect(int score, EntityID pickupID)
	{
		scoreLabelFeedback.DoEffect(score);
	}
	
	public void UpdateBonusStageTimeLabel(float time)
	{		
		// The float is rounded to two digits, so 7.6 seconds shows as 08.
		bonusLabel.SetText(Globalizer.GetLocalizedPhrase("bonus_stage_text") + time.ToString("00"));
	}
	
	/// <summary>
	/// Scans from the highest entry down and takes the first threshold the score meets, so the
	/// thresholds must rise with the index. For thresholds 0, 1000 and 5000, a score of 3200 picks
	/// entry 1. If none matches, the labels and badgeIndex are left as they were.
	/// </summary>
	void SetBadgeInfo(int score)
	{
		for (int i = badgeInfo.Length-1; i >= 0; i--)
		{
			if (score >= badgeInfo[i].minScoreInterval)
			{
				summaryBadgeSprite.spriteName = badgeInfo[i].spriteName;
				summaryBadgeHeader.SetText(Globalizer.GetLocalizedPhrase(badgeInfo[i].headerLocalizeString));
				summaryBadgeDescription.SetText(Globalizer.GetLocalizedPhrase(badgeInfo[i].descriptionLocalizeString));
				badgeIndex = i;
				return;
			}			
		}
	}

	void DoReportScore()
	{
        // A score is sent only for a logged-in user. Game time and distance are rounded to whole
        // numbers, and the cheat flag is sent as 1 or 0.
        if (User.Instance.IsLoggedIn)
        {
            Game game = GameObject.FindObjectOfType(typeof(Game)) as Game;
            Backend.Instance.Request<bool>(new BackendHighscoreSave(
                User.Instance.Session,
                scorekeeper.currentPoints,
                null,
                null,
                1,
                Application.platform.ToString(),
                BlackBox.CheatDetected() ? 1 : 0, //isCheat
                Mathf.RoundToInt(game.gameTime),
                Mathf.RoundToInt(game.distanceTraveled),
                scorekeeper.pickupCounter,
                scorekeeper.clickupCounter,
                scorekeeper.transformCounter,
                0, //clickupSplashCount
                0, //transformSplashCount
                0 //transformKironCount
            ), null, null, true);
        }
	}

	void ReportScoreSuccess() { }
	void ReportScoreFailed() { }
}
