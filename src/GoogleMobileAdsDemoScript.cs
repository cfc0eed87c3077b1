/*
 * Loads and shows interstitial and rewarded video ads through the Google Mobile Ads API and ties
 * them to the game-over flow. Start publishes Instance, hides both overlays, attaches the
 * rewarded-video handlers and requests both ads. Showing a rewarded video first checks
 * connectivity with a web request, then shows a ready video, polls for one, or shows the
 * no-connection panel. The reward handler records its decision in Should_Continue or credits
 * coins, and the close handler acts on that decision and loads the next video. Interstitials are
 * rebuilt on each request.
 */
using System;
using System.Collections;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
    public InterstitialAd interstitial;
    private NativeExpressAdView nativeExpressAdView;
    public RewardBasedVideoAd rewardBasedVideo;
    private float deltaTime;
    public Text coinText;
    /// <summary>
    /// Spinner overlay shown while work waits on the network; Leader_Board also toggles it and the
    /// no-connection panel through Instance.
    /// </summary>
    public GameObject Loader;
    public GameObject No_Connection_Panel;
    [HideInInspector]
    public bool Interstitial_Close;
    /// <summary>
    /// Carries the outcome of the reward event to the close event: set only by
    /// HandleRewardBasedVideoRewarded while the continue panel is up, then read and cleared by
    /// HandleRewardBasedVideoClosed.
    /// </summary>
    bool Should_Continue;

    /// <summary>
    /// Assigned in Start, so code that reads it before then gets null.
    /// </summary>
    public static GoogleMobileAdsDemoScript Instance { get; set; }
    public void Start()
    {

        Instance = this;
        Loader.SetActive(false);
        No_Connection_Panel.SetActive(false);
        Should_Continue = false;
        
        // The rewarded-video object comes from the library's static Instance and is kept across
        // loads, so its handlers are attached here rather than on every request.
        rewardBasedVideo = RewardBasedVideoAd.Instance;

        // Called when an ad request has successfully loaded.
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        // Called when an ad request failed to load.
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        // Called when an ad is shown.
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        // Called when the ad starts to play.
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        // Called when the user should be rewarded for watching a video.
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        // Called when the ad is closed.
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        // Called when the ad click caused the user to leave the application.
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

        // Both ad types begin loading at start so one may be ready when a show is asked for.
        RequestInterstitial();
        RequestRewardBasedVideo();
       

    }
    public void Update()
    {
        // Moves the smoothed value a tenth of the way toward the latest frame time: from 0.020
        // with a 0.030 frame it becomes 0.021.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        if (Loader.activeSelf)
        {
            // Turns by fixedDeltaTime × 1500 degrees per rendered frame, not per second: with a
            // 0.02 fixed step that is 30 degrees each frame whatever the frame rate.
            Loader.transform.GetChild(0).Rotate(Vector3.back * Time.fixedDeltaTime * 1500);
        }

    }

    private AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder().Build();
    }
    /// <summary>
    /// Builds a new InterstitialAd on every call, destroying the previous one first, and attaches
    /// the five handlers to the new object before loading; Start, HandleInterstitialClosed and the
    /// not-loaded branch of ShowInterstitial call it.
    /// </summary>
    public void RequestInterstitial()
    {
        print("Interstial is Requested-------------------------------------------------------------------------------------");
        string Url = "YOUR_INTERSTITIAL_AD_UNIT_ID";
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        interstitial = new InterstitialAd(Url);
        // Called when an ad request has successfully loaded.
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        // Called when an ad request failed to load.
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        // Called when an ad is shown.
        interstitial.OnAdOpening += HandleInterstitialOpened;
        // Called when the ad is closed.
        interstitial.OnAdClosed += HandleInterstitialClosed;
        // Called when the ad click caused the user to leave the application.
        interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

        // Loading finishes later and reports through OnAdLoaded or OnAdFailedToLoad; until it
        // succeeds IsLoaded is false.
        interstitial.LoadAd(CreateAdRequest());
    }
    public void RequestRewardBasedVideo()
    {
        print("Request for RewardBased Video ADS......................");
        string MY_REWARD_AD_UNIT_ID = "YOUR_REWARDED_AD_UNIT_ID";
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        this.rewardBasedVideo.LoadAd(this.CreateAdRequest(), MY_REWARD_AD_UNIT_ID);
    }
    /// <summary>
    /// Expects interstitial to have been set by an earlier RequestInterstitial. A ready ad is shown
    /// and the game-over panel then opens from HandleInterstitialClosed; otherwise the panel opens
    /// at once and a fresh load starts for next time.
    /// </summary>
    public void ShowInterstitial()
    {

        if (this.interstitial.IsLoaded())
        {
            print("Interstial is Loaded And Now showing------------------------------------------------------------------------" + Time.fixedTime);
            this.interstitial.Show();

        }
        else
        {
            StartCoroutine(Game_Over.Instance.Open_Game_Over_Panel());
            RequestInterstitial();
            print("Interstitial is not Loded----------------------------------------------------------------");
           
        }


    }
    /// <summary>
    /// Plays the first sound of the game controller's list, shows the loader, then leaves the
    /// network wait to a coroutine.
    /// </summary>
    public void ShowRewardBasedVideo()
    {

        Game_Controller.Instance.Sounde_Contro_List[0].GetComponent<AudioSource>().Play();
        Loader.SetActive(true);

        StartCoroutine(ShowRewardBasedVideo_1());

    }
    /// <summary>
    /// A completed request with a null error counts as online. Online with a video ready, the
    /// loader hides and the video shows; online without one, a new load starts and
    /// LoadRewardedvideoad polls; offline, the loader gives way to the no-connection panel.
    /// </summary>
    IEnumerator ShowRewardBasedVideo_1()
    {
        WWW www = new WWW("https://www.google.com");
        yield return www;

        if (www.error == null)//Connection is sucessfull
        {
            if (this.rewardBasedVideo.IsLoaded())
            {
                Loader.SetActive(false);
                this.rewardBasedVideo.Show();
            }
            else
            {
                RequestRewardBasedVideo();
                StartCoroutine(LoadRewardedvideoad());
            }

        }
        else//Connection is not sucessfull
        {
            Loader.SetActive(false);
            No_Connection_Panel.SetActive(true);
        }
    }

    /// <summary>
    /// Polls at most about 400 times, each after its connection check has completed, then
    /// WaitForSeconds(0.001f) waits about one more frame.
    /// </summary>
    IEnumerator LoadRewardedvideoad()
    {
        int i = 0;
        print("Loader Is Active...................................................");

        // Each pass first repeats the connectivity request and stops polling on any error; i
        // counts passes so the loop gives up after a fixed number of them.
        while (!this.rewardBasedVideo.IsLoaded())
        {
            WWW www = new WWW("https://www.google.com");
            yield return www;

            if (www.error != null)
            {
                break;
            }

            yield return new WaitForSeconds(0.001f);

            if (i >= 400)
            {
                break;
            }

            i++;
        }

        // The outcome rests on IsLoaded alone, so a video that loaded during the last wait still
        // shows, while a timeout reaches the same no-connection panel as a network error.
        if (this.rewardBasedVideo.IsLoaded())
        {
            Loader.SetActive(false);
            this.rewardBasedVideo.Show();
        }
        else
        {
            No_Connection_Panel.SetActive(true);
            Loader.SetActive(false);
        }
    }
    /// <summary>
    /// Dismisses the no-connection overlay; if the continue panel is still up, play moves on to the
    /// game-over panel rather than staying there.
    /// </summary>
    public void Close_No_Connection_Panel()
    {

        Game_Controller.Instance.Sounde_Contro_List[0].GetComponent<AudioSource>().Play();
        Loader.SetActive(false);
        No_Connection_Panel.SetActive(false);
        if (Game_Over.Instance.Continue_panel.activeSelf)
        {
            StartCoroutine(Game_Over.Instance.Open_Game_Over_Panel());
        }
    }

    #region HANDLE MAIN BANNER AD EVENTS and PROPERTIES
    public void HandleAdLoaded(object sender, EventArgs args)
    {
        print("HandleAdLoaded event received");
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleFailedToReceiveAd event received with message: " + args.Message);

    }

    public void HandleAdOpened(object sender, EventArgs args)
    {

        print("HandleAdOpened event received");
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        Interstitial_Close = false;
        print("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {

        print("HandleAdLeftApplication event received");
    }
    #endregion
    #region HANDLE INTERSTITIAL AD EVENTS and PROPERTIES
    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        print("HandleInterstitialLoaded event received");

    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleInterstitialFailedToLoad event received with message: " + args.Message);

    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        print("Interstitial Open--------------------Interstitial Open--------------------");


        print("HandleInterstitialOpened event received");
    }

    /// <summary>
    /// Same follow-up as the not-loaded branch of ShowInterstitial: open the game-over panel and
    /// load a new interstitial, since RequestInterstitial replaces the closed one.
    /// </summary>
    public void HandleInterstitialClosed(object sender, EventArgs args)
    {

        StartCoroutine(Game_Over.Instance.Open_Game_Over_Panel());
        RequestInterstitial();
        print("HandleInterstitialClosed event received");
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        print("HandleInterstitialLeftApplication event received");
    }
    public void HandleNativeExpressAdLoaded(object sender, EventArgs args)
    {

        print("HandleNativeExpressAdAdLoaded event received");


    }

    public void HandleNativeExpresseAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleNativeExpressAdFailedToReceiveAd event received with message: "
            + args.Message);
    }

    public void HandleNativeExpressAdOpened(object sender, EventArgs args)
    {
        print("HandleNativeExpressAdAdOpened event received");
    }

    public void HandleNativeExpressAdClosed(object sender, EventArgs args)
    {
        print("HandleNativeExpressAdAdClosed event received");
    }

    public void HandleNativeExpressAdLeftApplication(object sender, EventArgs args)
    {
        print("HandleNativeExpressAdAdLeftApplication event received");
    }
    #endregion
    #region HANDLE REWARD BASED VIDEO AD EVENTS and PROPERTIES
    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoLoaded event received");

    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print(
            "HandleRewardBasedVideoFailedToLoad event received with message: "
                             + args.Message);



    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        print("Rewardbase Video Open--------------------Rewardbase Video Open--------------------");
        print("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoStarted event received");
    }

    /// <summary>
    /// Acts on the decision the reward handler stored: with the continue panel up, a granted reward
    /// resumes the run through Continue_Button_1, and a video closed without one opens the
    /// game-over panel; with the panel hidden nothing starts. The flag is cleared and a new video
    /// loaded in every case.
    /// </summary>
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        if (Game_Over.Instance.Continue_panel.activeSelf && Should_Continue == false)
        {
            StartCoroutine(Game_Over.Instance.Open_Game_Over_Panel());
        }
        else if (Game_Over.Instance.Continue_panel.activeSelf && Should_Continue == true)
        {
            StartCoroutine(Game_Over.Instance.Continue_Button_1());

        }
        Should_Continue=false;
        print("HandleRewardBasedVideoClosed event received-----------------------************************");
        RequestRewardBasedVideo();
    }

    /// <summary>
    /// With the continue panel up the reward only sets Should_Continue, which the close handler
    /// acts on; otherwise a fixed 2000 coins go to the saved total and the coin text, so 500
    /// becomes 2500. The type and amount sent with the reward are only logged.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        if (Game_Over.Instance.Continue_panel.activeSelf)
        {
            Should_Continue=true;
        }
        else
        {
            // GetInt returns 0 for a key never saved, so the first reward stores exactly 2000.
            PlayerPrefs.SetInt("Total_Coin", PlayerPrefs.GetInt("Total_Coin") + 2000);

            coinText.text = PlayerPrefs.GetInt("Total_Coin").ToString();
        }

        string type = args.Type;
        double amount = args.Amount;
        print(
            "HandleRewardBasedVideoRewarded event received for "
                        + amount.ToString() + " " + type+"-----------------------------********************");
        
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        print(
                        "HandleRewardBasedVideoLeftApplication event received");
    }
    #endregion

}
