/*
 * Wraps Google Mobile Ads banner and interstitial ads and Unity Ads rewarded video in one scene
 * component, reached through the static Instance. Start requests each enabled ad kind once. After
 * each scene load, OnLevelWasLoaded checks the scene-index lists to show or hide the banner and to
 * start the interstitial cooldown. Update counts that cooldown down and ShowInterstitialBanner
 * uses it up, and closing an interstitial loads the next one. Rewarded video results come back
 * through HandleShowResult and are raised as the static shown and not-shown events. The component
 * also runs in edit mode, so each lifecycle method checks Application.isPlaying before touching
 * ads.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

[ExecuteInEditMode]
public class AdMob : MonoBehaviour
{

    /// <summary>
    /// These mirror the Android Configuration orientation values that GetDeviceDefaultOrientation
    /// reads from the activity's configuration.
    /// </summary>
    public static int ORIENTATION_PORTRAIT = 1;
    public static int ORIENTATION_LANDSCAPE = 2;
    public static int ORIENTATION_UNDEFINED = 0;


    /// <summary>
    /// These mirror the values Android's Display.getRotation returns, 0 to 3 for quarter turns.
    /// </summary>
    public static int ROTATION_0 = 0;
    public static int ROTATION_90 = 1;
    public static int ROTATION_180 = 2;
    public static int ROTATION_270 = 3;


    /// <summary>
    /// Return values of GetDeviceDefaultOrientation; RequestBanner picks the banner size by
    /// PORTRAIT and LANDSCAPE.
    /// </summary>
    public static int PORTRAIT = 0;
    public static int PORTRAIT_UPSIDEDOWN = 1;
    public static int LANDSCAPE = 2;
    public static int LANDSCAPE_LEFT = 3;

    public delegate void RewardedVideoShownEvent (); 

	/// <summary>
	/// Static, so subscriptions outlive any single AdMob instance and are raised by whichever
	/// instance receives the video result.
	/// </summary>
	public static event RewardedVideoShownEvent OnRewardedVideoShown;

    public delegate void RewardedVideoNotShownEvent();

    public static event RewardedVideoNotShownEvent OnRewardedVideoNotShown;

	/// <summary>
	/// Set in Awake. With dntDestroyOnLoad it holds the first kept copy; otherwise it holds the
	/// most recently awakened one.
	/// </summary>
	public static AdMob Instance;
	public bool isTesting = true;
    public bool useRewardBasedVideo = false;
    public bool dntDestroyOnLoad = false;

    private BannerView bannerView;
	private InterstitialAd interstitial;

    /// <summary>
    /// Seconds of cooldown after an interstitial shows before ShowInterstitialBanner may show
    /// another; Update counts them.
    /// </summary>
    public float timeBetweenIntBanner = 60f;
    private float interstitialTimer = 0f;



    /// <summary>
    /// Unity Ads placement passed to IsReady and Show. It differs from rewardedBasedVideoID, which
    /// is the id given to Initialize.
    /// </summary>
    private string rewardedBasedVideoZoneID = "rewardedVideo";



    public bool useNormalBanner = true;
    public bool useInterstitialBanner = true;
    /// <summary>
    /// Build indices of scenes. An empty interstitial list starts the cooldown in every scene
    /// without showing on load, while an empty banner list leaves the banner untouched on scene
    /// loads.
    /// </summary>
    public int[] scenesToShowIntBanner;
    public int[] scenesToShowNormalBanner;

    /// <summary>
    /// False from the moment an interstitial shows until the cooldown in Update expires.
    /// </summary>
    private bool intBannerCanShow = true;
    /// <summary>
    /// Gates the cooldown timer. Scene loads set it, and nothing in this component clears it, so
    /// once started it keeps counting in later scenes.
    /// </summary>
    private bool startShowIntBanner = false;
    private bool sceneShowsNormalBanner;



    // Use this for initialization
    void Awake()
    {
        InitAwake();
    }
    /// <summary>
    /// Unity calls this after a scene loads; Application.loadedLevel is the build index compared
    /// against both lists.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        if (Application.isPlaying)
        {
            if (useInterstitialBanner)
            {
                if (scenesToShowIntBanner.Length > 0)
                {
                    foreach (int sceneIndex in scenesToShowIntBanner)
                    {
                        if (sceneIndex == UnityEngine.Application.loadedLevel)
                        {
                            startShowIntBanner = true;
                            ShowInterstitialBanner();
                        }
                    }
                }
                else
                {
                    startShowIntBanner = true;
                }
            }

            if (useNormalBanner)
            {
                if (scenesToShowNormalBanner.Length > 0)
                {
                    // Reset on each load so that a scene missing from the list hides a banner an
                    // earlier scene showed.
                    sceneShowsNormalBanner = false;
                    foreach (int sceneIndex in scenesToShowNormalBanner)
                    {
                        if (sceneIndex == UnityEngine.Application.loadedLevel)
                        {
                            ShowNormalBanner();
                            sceneShowsNormalBanner = true;
                        }
                    }

                    if(!sceneShowsNormalBanner)
                    {
                        HideNormalBanner();
                    }
                }
            }

        }
    }
    void Start()
    {
        if (Application.isPlaying)
        {
            //banner
            if (useNormalBanner)
            {
                RequestBanner();
            }
        
            //int banner
            if (useInterstitialBanner)
            {
                RequestInterstitial();
            }

            if (useRewardBasedVideo)
            {
                InitRewardBasedVideo();
            }

        }
    }
    /// <summary>
    /// DontDestroyOnLoad runs before the duplicate check. A second kept copy destroys itself, so
    /// only the first survives scene loads and keeps its ads.
    /// </summary>
    void InitAwake()
    {
        if (Application.isPlaying)
        {
            if (dntDestroyOnLoad)
            {
                DontDestroyOnLoad(gameObject);
                if (Instance != null)
                {
                    Destroy(gameObject);
                    return;
                }
                else
                {
                    Instance = this;
                }
            }
            else
            {
                Instance = this;
            }
        }
    }

    void InitRewardBasedVideo()
    {
        InitUnityAds();
    }
    /// <summary>
    /// Initializes Unity Ads at most once, using isTesting as test mode; platforms without support
    /// skip it.
    /// </summary>
    void InitUnityAds()
    {
        if (Advertisement.isSupported && !Advertisement.isInitialized)
        {
            Advertisement.Initialize(rewardedBasedVideoID, isTesting);
        }
    }

    /// <summary>
    /// Counts only while an interstitial has been shown and a scene has started the feature.
    /// Example: with timeBetweenIntBanner 60, frame deltas add up until 60 s have passed, then the
    /// timer goes back to zero and showing is allowed again.
    /// </summary>
    void Update()
    {
        if (Application.isPlaying)
        {
            if (!intBannerCanShow)
            {
                if (startShowIntBanner)
                {
                    interstitialTimer += RealTime.deltaTime;
                    if (interstitialTimer >= timeBetweenIntBanner)
                    {
                        interstitialTimer = 0f;
                        intBannerCanShow = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The ads go with this component, so a copy that is not kept across loads leaves none behind.
    /// </summary>
    void OnDestroy()
    {
        if (bannerView != null)
        {
            bannerView.Destroy();
        }
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
    }

    /// <summary>
    /// Read when Start requests ads and again when an interstitial is reloaded after closing, so
    /// SetAdMobKeys must run before Start for the first requests to use new ids.
    /// </summary>
    public string normalBannerID = string.Empty;
    public string interstitialBannerID = string.Empty;
    public string rewardedBasedVideoID = string.Empty;
    /// <summary>
    /// An empty rewardKey keeps the previous rewarded id; the banner and interstitial ids are
    /// always overwritten.
    /// </summary>
    public void SetAdMobKeys(string normalKey, string interstitialKey, string rewardKey = "")
    {
        normalBannerID = normalKey;
        interstitialBannerID = interstitialKey;
        if (rewardKey != string.Empty) { rewardedBasedVideoID = rewardKey; }
    }
    public void ReloadNormalBanner()
    {
        // Loads a new request into the existing view, so RequestBanner must already have created
        // it.
        bannerView.LoadAd(createAdRequest());
    }
    /// <summary>
    /// Chooses the banner size from the device's natural orientation: Leaderboard for landscape,
    /// Banner otherwise, both at the bottom. Example: a tablet reporting rotation 0 with a
    /// landscape configuration yields LANDSCAPE and so a Leaderboard.
    /// </summary>
    private void RequestBanner()
    {

        string adUnitId = normalBannerID;

        // Clean up banner ad before creating a new one.
        if (bannerView != null)
        {
            bannerView.Destroy();
        }

        // Default view, kept for any orientation value other than the two handled in the branches
        // below.
        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);

        if (GetDeviceDefaultOrientation() == PORTRAIT)
        {
            bannerView.Destroy();
            bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
        }
        else if (GetDeviceDefaultOrientation() == LANDSCAPE)
        {
            bannerView.Destroy();
            bannerView = new BannerView(adUnitId, AdSize.Leaderboard, AdPosition.Bottom);
        }


        // Called when an ad request has successfully loaded.
        bannerView.OnAdLoaded += HandleAdLoaded;
        // Called when an ad request failed to load.
        bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
        // Called when an ad is clicked.
        bannerView.OnAdOpening += HandleAdOpened;
        // Called when the user returned from the app after an ad click.
        bannerView.OnAdClosed += HandleAdClosed;
        // Called when the ad click caused the user to leave the application.
        bannerView.OnAdLeavingApplication += HandleAdLeftApplication;

        // Passes the banner unit id to MobileAds.Initialize before the first request loads.
        MobileAds.Initialize(adUnitId);

        AdRequest request = createAdRequest();



        this.bannerView.LoadAd(request);
    }

    /// <summary>
    /// Replaces any previous interstitial with a newly loading one. HandleInterstitialClosed calls
    /// this after each close so the next show has an ad ready.
    /// </summary>
    private void RequestInterstitial()
    {

        string adUnitId = interstitialBannerID;
        // Clean up interstitial ad before creating a new one.
        if (interstitial != null)
        {
            interstitial.Destroy();
        }

        // Create an interstitial.
        this.interstitial = new InterstitialAd(adUnitId);

        // Register for ad events.
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitial.OnAdOpening += HandleInterstitialOpened;
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;


        // Load an interstitial ad.
        this.interstitial.LoadAd(createAdRequest());
    }


    /// <summary>
    /// Test mode adds two test-device entries to the request; otherwise an empty request is built.
    /// </summary>
    AdRequest createAdRequest()
    {
        if (isTesting)
        {
            return new AdRequest.Builder()
                .AddTestDevice("SIMULATOR")
                .AddTestDevice("YOUR_TEST_DEVICE_ID")
                .Build();

        }
        else
        {
            return new AdRequest.Builder()
                 .Build();
        }
    }

    /// <summary>
    /// Shows only when the cooldown allows and an ad is loaded; an unloaded ad, or none yet (a
    /// scene load runs before Start requests it), leaves intBannerCanShow true so a later call
    /// can still show.
    /// </summary>
    public void ShowInterstitialBanner()
    {
        if (intBannerCanShow && interstitial != null)
        {
            if (interstitial.IsLoaded())
            {
                intBannerCanShow = false;
                interstitial.Show();
            }
        }
    }
    public void ShowVideoBanner()
    {
        ShowUnityRewardedVideo();
    }
    /// <summary>
    /// Skips the cooldown and scene gating used by ShowInterstitialBanner and leaves
    /// intBannerCanShow unchanged.
    /// </summary>
    public void ShowInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            print("Interstitial is not ready yet.");
        }
    }
    /// <summary>
    /// Does nothing until RequestBanner has created bannerView: never if useNormalBanner was off,
    /// and not yet when a scene load runs before Start.
    /// </summary>
    public void ShowNormalBanner()
    {
        if (bannerView != null) bannerView.Show();
    }
    public void HideNormalBanner()
    {
        if (bannerView != null) bannerView.Hide();
    }

    /// <summary>
    /// Shows the unity reward based video.
    /// </summary>
    public void ShowUnityRewardedVideo()
    {
        // The show result is handed to HandleShowResult, which turns it into the static events.
        if (Advertisement.IsReady(rewardedBasedVideoZoneID))
        {
            print("Video show.");
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(rewardedBasedVideoZoneID, options);
        }
        else
        {
            print("Video not ready.");
        }
    }
    /// <summary>
    /// Raises exactly one of the two static events; the null checks cover the case of no
    /// subscribers.
    /// </summary>
    void RewardedVideoShown(bool isShown = true)
    {
        if (isShown)
        {
            if (OnRewardedVideoShown != null)
            {
                OnRewardedVideoShown.Invoke();
            }

        }
        else
        {
            if (OnRewardedVideoNotShown != null)
            {
                OnRewardedVideoNotShown.Invoke();
            }
        }
    }

    #region NormalBanner callback signatures
    public void HandleAdLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLoaded event received.");

    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print(
            "HandleFailedToReceiveAd event received with message: " + args.Message);

    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdOpened event received");
    }

    void HandleAdClosing(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdClosing event received");
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLeftApplication event received");
    }
    #endregion

    #region Interstitial callback signatures
    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLoaded event received.");

    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print(
            "HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialOpened event received");
    }

    void HandleInterstitialClosing(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialClosing event received");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        // Loads the next interstitial as soon as the current one closes.
        RequestInterstitial();
        MonoBehaviour.print("HandleInterstitialClosed event received");
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLeftApplication event received");
    }
    #endregion

    #region Unity RewardedBasedVideo callback signatures

    /// <summary>
    /// Only Finished counts as shown; Skipped and Failed both raise OnRewardedVideoNotShown.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                RewardedVideoShown();
                print("Video completed.");
                break;
            case ShowResult.Skipped:
                RewardedVideoShown(false);
                print("Video was skipped.");
                break;
            case ShowResult.Failed:
                RewardedVideoShown(false);
                print("Video failed to show.");
                break;
        }

    }
    #endregion


    #region GetDeviceDefaultOrientation
    /// <summary>
    /// Fetched once on the first Android call and then reused; the rotation and the orientation
    /// field are read anew on every call.
    /// </summary>
    AndroidJavaObject mConfig;
    AndroidJavaObject mWindowManager;

    /// <summary>
    /// Infers the device's natural orientation. A landscape configuration at rotation 0 or 180, or
    /// a portrait one at 90 or 270, means the unrotated display is landscape. Example: a phone held
    /// sideways reports rotation 1 with landscape, which matches neither case, so the result is
    /// PORTRAIT.
    /// </summary>
    public int GetDeviceDefaultOrientation()
    {
        // Only an Android device has the Java classes below; elsewhere the banner is the portrait one.
        if (Application.platform != RuntimePlatform.Android)
        {
            return PORTRAIT;
        }

        if (mWindowManager == null || mConfig == null)
        {
            // The using blocks dispose the UnityPlayer class and activity wrappers, while the
            // window manager and configuration stay cached in the fields.
            using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                mWindowManager = activity.Call<AndroidJavaObject>("getSystemService", "window");
                mConfig = activity.Call<AndroidJavaObject>("getResources").Call<AndroidJavaObject>("getConfiguration");
            }
        }
        int rotation = mWindowManager.Call<AndroidJavaObject>("getDefaultDisplay").Call<int>("getRotation");
        int orientation = mConfig.Get<int>("orientation");

        if ((rotation == ROTATION_0 || rotation == ROTATION_180) && (orientation == ORIENTATION_LANDSCAPE) ||
            (((rotation == ROTATION_90) || (rotation == ROTATION_270)) && (orientation == ORIENTATION_PORTRAIT)))
        {

            return LANDSCAPE;
        }



        return PORTRAIT;
    }

    #endregion
}
