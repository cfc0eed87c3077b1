/*
 * Connects the game to a Google Play Games leaderboard. Awake configures and activates the
 * platform and sets up the leaderboard handle; OpenLEaderboard then runs a connectivity check that
 * reuses the loader and no-connection panel of GoogleMobileAdsDemoScript.Instance, so that
 * component must have started first, and either shows the board or signs the player in. The first
 * successful sign-in copies the player's leaderboard score into PlayerPrefs.
 */
using System;
using System.Collections;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class Leader_Board : MonoBehaviour
{
    /// <summary>
    /// Leaderboard handle used only to read back the local player's score; its id and user filter
    /// are set in Awake.
    /// </summary>
    ILeaderboard lb = PlayGamesPlatform.Instance.CreateLeaderboard();
    public GameObject Authentication;
    public static Leader_Board Instance { get; set; }

    public void Awake()
    {

        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
  .Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();

        string[] users = new string[1];
        users[0] = Social.localUser.id;
        lb.id = "YOUR_LEADERBOARD_ID";
        lb.SetUserFilter(users);
        
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();

        // The sign-in prompt starts hidden and is shown when sign-in fails.
        Authentication.SetActive(false);
    }
    public void Start()
    {

        Instance = this;

    }
    /// <summary>
    /// Shows the shared loader and tests connectivity; online, a signed-in player sees the board at
    /// once and others go through SIgnIn, which hides the loader itself; offline, the no-connection
    /// panel appears.
    /// </summary>
    public IEnumerator CheckInternetConnectionForLeaderbord()
    {
        GoogleMobileAdsDemoScript.Instance.Loader.SetActive(true);
        WWW www = new WWW("http://www.google.com");
        yield return www;

        if (www.error == null)//Connection is sucessfull
        {

            if (Social.localUser.authenticated)
            {
                ShowLeaderboardUI();

                GoogleMobileAdsDemoScript.Instance.Loader.SetActive(false);
            }
            else
            {
                SIgnIn();
            }


        }
        else//Connection is not sucessfull
        {
            GoogleMobileAdsDemoScript.Instance.Loader.SetActive(false);
            GoogleMobileAdsDemoScript.Instance.No_Connection_Panel.SetActive(true);

        }
    }
    void Hello(int num)
    {
        Debug.Log("Hello ------------------------------------------" + num);
    }
    void Run()
    {
        Action<int> func = Hello;
        func(10);
    }
    public void SIgnIn()
    {

        Run();
        Social.localUser.Authenticate((bool Success) =>
        {

            if (Success)
            {
                Debug.Log("Authentication successful");

                // FirstLaunch defaults to 1, so the score read happens on the first successful
                // sign-in only; the flag is cleared right after LoadScores is called, not when its
                // callback reports.
                if (PlayerPrefs.GetInt("FirstLaunch", 1) == 1)
                {
                    lb.LoadScores(ok =>
                    {
                        if (ok)
                        {
                            // The leaderboard value is a long and is cast to int for storage.
                            PlayerPrefs.SetInt("YourbestDistance", (int)lb.localUserScore.value);
                        }
                        else
                        {
                            Debug.Log("Error retrieving leaderboard");
                        }
                    });

                    PlayerPrefs.SetInt("FirstLaunch", 0);
                }

                ShowLeaderboardUI();
                GoogleMobileAdsDemoScript.Instance.Loader.SetActive(false);

            }
            else
            {
                GoogleMobileAdsDemoScript.Instance.Loader.SetActive(false);
                // Switching it off then on gives the prompt a fresh activation even when it was
                // already showing.
                Authentication.SetActive(false);
                Authentication.SetActive(true);

                Debug.Log("Authentication failed");
            }
        });


    }
    public void OpenLEaderboard()
    {
        StartCoroutine(CheckInternetConnectionForLeaderbord());

    }
    #region Leaderboard

    public static void AddScoreToLeaderboard(long score)
	{
        Social.ReportScore(score, "YOUR_LEADERBOARD_ID", success =>
		{
			if (success)
			{
				print("Success-------------------------------" + score);
			}
			else
			{
				print("Success--fail-------------------------" + score);

			}
		}
	);
	}
	/// <summary>
	/// The cast holds once Activate in Awake has made Play Games the active social platform.
	/// </summary>
	public static void ShowLeaderboardUI()
	{
        (Social.Active as PlayGamesPlatform).ShowLeaderboardUI("YOUR_LEADERBOARD_ID");

    }
    #endregion


}
