using UnityEngine;
using VoxelBusters.NativePlugins;

/// <summary>
/// Persistent wrapper over the native game services for sign-in, scores and achievements.
/// </summary>
public class LeaderboardManager : MonoBehaviour {

	public static LeaderboardManager Instance;

	[SerializeField]
	[Header("Leaderboard Properties")]
	private eLeaderboardTimeScope m_timeScope;

	void Awake()
	{
		MakeSingleton();
	}

	/// <summary>
	/// The first instance survives scene loads; a later copy, such as one in a reloaded scene,
	/// destroys its own GameObject.
	/// </summary>
	void MakeSingleton()
	{
		//keep this as singleton
		if (Instance != null)
		{
			Destroy(gameObject);
		}
		else
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}

	#region API Functions

	/// <summary>
	/// This method will call native UI for authentication
	/// </summary>
	public void Authenticate()
	{
		// Sign-in only when the service exists and nobody is signed in, so repeat calls open no
		// extra login UI.
		if (NPBinding.GameServices.IsAvailable() && !NPBinding.GameServices.LocalUser.IsAuthenticated)
		{
			AuthenticateUser();
		}
	}

	public void UserSignOut()
	{
		if (NPBinding.GameServices.IsAvailable() && NPBinding.GameServices.LocalUser.IsAuthenticated)
		{
			SignOut();
		}
	}

	/// <summary>
	/// str is the leaderboard global ID; the result callback is ignored, so failures are silent.
	/// </summary>
	public void PostScore(string str, long value)
	{
		ReportScoreWithGlobalID(str, value);
	}

	public void ShowLeaderboard(string str)
	{
		ShowLeaderboardUIWithGlobalID(str);
	}

	/// <summary>
	/// step is the total progress so far, not a delta: it is turned into a percentage of the steps
	/// the achievement needs.
	/// </summary>
	public void IncrementAchievement(string str, int step)
	{
		ReportProgressWithGlobalID(str, step);
	}

	public void ShowAchievements()
	{
		ShowAchievementsUI();
	}

	public void BackToAdsScene()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene("TW_AdsSampleScene");
	}
	#endregion

	#region Local Methods

	/// <summary>
	/// This method will call Native plugin method to authenticate local user
	/// </summary>
	private void AuthenticateUser() 
	{
		NPBinding.GameServices.LocalUser.Authenticate((_success, _error) => {
		});
	}

	/// <summary>
	/// This method will call Native plugin method to sign out local user
	/// </summary>
	private void SignOut()
	{
		NPBinding.GameServices.LocalUser.SignOut((_success, _error) => {
		});
	}


	/// <summary>
	/// This method will call Native plugin method to post score to leaderboard (based on global id)
	/// </summary>
	private void ReportScoreWithGlobalID(string _leaderboardGID, long value)
	{
		NPBinding.GameServices.ReportScoreWithGlobalID(_leaderboardGID, value, (_success, _error) => {
		});
	}

	/// <summary>
	/// This method will call Native plugin method to show leaderboard (based on global id)
	/// </summary>
	private void ShowLeaderboardUIWithGlobalID(string _leaderboardGID)
	{
		NPBinding.GameServices.ShowLeaderboardUIWithGlobalID(_leaderboardGID, m_timeScope, (_error) => {
		});
	}

	/// <summary>
	/// This method will call Native plugin method to report progress for achievement by global id.
	/// </summary>
	private void ReportProgressWithGlobalID(string _achievementGID, int step)
	{
		int stepsNeeded = NPBinding.GameServices.GetNoOfStepsForCompletingAchievement(_achievementGID);

		// Example: 3 of 10 steps gives 30.0. If the step count is 0 the double division gives
		// infinity or NaN, not an exception.
		double value = ((double)step / stepsNeeded) * 100.0;

		NPBinding.GameServices.ReportProgressWithGlobalID(_achievementGID, value, (_status, _error) => {
		});
	}

	/// <summary>
	/// This method will call Native plugin method to show achievements.
	/// </summary>
	private void ShowAchievementsUI()
	{
		NPBinding.GameServices.ShowAchievementsUI((_error) => {
		});
	}

	#endregion

}
