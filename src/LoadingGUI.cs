/*
 * Shows a loading screen with two spinning images and decides when to move on to the scene named
 * in the static levelNameToBeLoaded. Two flags gate the move: _wait holds while an interstitial ad
 * may still appear, and _ad_finished is false while one is loaded or showing. Start and the ad
 * event handlers set these flags, and timers clear them. Update loads the target one second after
 * it has fully streamed and both flags allow it. Ad listeners registered in Start are removed in
 * OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LoadingGUI : MonoBehaviour
{
    public GUISkin guiSkin;
    public static string levelNameToBeLoaded = "Menu";
    public static Menus MenuToDisplay = Menus.MainMenu;

    private Rect groupBoxLocation = new Rect(0, 0, Screen.width, Screen.height);
    private const float leftOfPleaseWait = 880f;
    private const float topOfPleaseWait = 840f;
    private const float PleaseWaitWidth = 86f;
    private Rect PleaseWaitDots = new Rect(Properties.unit(leftOfPleaseWait), Properties.unit(topOfPleaseWait, false), Properties.unit(PleaseWaitWidth), Properties.unit(PleaseWaitWidth));
    private Rect PleaseWaitCircle = new Rect(Properties.unit(leftOfPleaseWait), Properties.unit(topOfPleaseWait, false), Properties.unit(PleaseWaitWidth), Properties.unit(PleaseWaitWidth));
    private Rect PleaseWaitText = new Rect(Properties.unit(leftOfPleaseWait), Properties.unit(topOfPleaseWait, false), Properties.unit(PleaseWaitWidth), Properties.unit(PleaseWaitWidth));
    /// <summary>
    /// This is the centre of the square rectangle shared by all three boxes, so both images spin in
    /// place about their middle.
    /// </summary>
    private Vector2 pivotPointPleaseWait = new Vector2(Properties.unit(leftOfPleaseWait) + Properties.unit(PleaseWaitWidth) / 2, Properties.unit(topOfPleaseWait, false) + Properties.unit(PleaseWaitWidth) / 2);
    private float rotAnglePleaseWaitDots = 0f, rotAnglePleaseWaitCircle = 0f;
    private bool _wait = true;
    private bool _ad_finished = true;
    private bool _ad_error = false;

    private void loadingMenu()
    {
        GUI.BeginGroup(groupBoxLocation);
        GUI.Box(groupBoxLocation, string.Empty, "LoadingBG");
        // The matrix is restored after each rotated box so that the two rotations do not add up
        // and the text box is drawn unrotated.
        Matrix4x4 save = GUI.matrix;

        GUIUtility.RotateAroundPivot(rotAnglePleaseWaitDots, pivotPointPleaseWait);
        GUI.Box(PleaseWaitDots, string.Empty, "PleaseWaitDots");
        GUI.matrix = save;

        GUIUtility.RotateAroundPivot(rotAnglePleaseWaitCircle, pivotPointPleaseWait);
        GUI.Box(PleaseWaitCircle, string.Empty, "PleaseWaitCircle");
        GUI.matrix = save;

        GUI.Box(PleaseWaitText, string.Empty, "PleaseWaitText");

        GUI.EndGroup();
    }

    private void OnGUI()
    {
        GUI.skin = guiSkin;
        loadingMenu();
    }

    private void FixedUpdate()
    {
        // Per fixed step the circle turns 100 degrees backward and the dots turn 2 degrees
        // forward. At a 0.02 s step that is 5000 and 100 degrees per second.
        rotAnglePleaseWaitCircle -= 100f;
        rotAnglePleaseWaitDots += 2f;
    }

    private void Update()
    {
        // Stream progress of 1 means the target scene can be loaded. With ads disabled, the flags
        // are cleared here so nothing waits.
        if (Application.GetStreamProgressForLevel(levelNameToBeLoaded) == 1)
        {
            if (!Properties.AdsEnabled)
            {
                _wait = false;
                _ad_finished = true;
            }
            if (!_wait && _ad_finished) StartCoroutine(waitAndLoad());
        }
    }

    private IEnumerator waitAndLoad()
    {
        yield return new WaitForSeconds(1);
        Application.LoadLevel(levelNameToBeLoaded);
    }

    // Use this for initialization
    private void Start()
    {
        // _wait starts set, and this timer clears it after 6 seconds whatever the ad does, though
        // a retry through DisplayAdmob can set it again.
        _wait = true;
        StartCoroutine(WaitAndFinishWaiting());
        _ad_finished = true;
        _ad_error = false;
        // No ad is tried when replaying, when heading back to the menu or with ads off. The else
        // branches also clear isReplaying, so the replay skip applies to one load only.
        if (!Properties.isReplaying && levelNameToBeLoaded != "Menu" && Properties.AdsEnabled)
        {
            // FrequencyOfAdsInLevels is 1, so every level qualifies here.
            if (Properties.currentLevel % Properties.FrequencyOfAdsInLevels == 0 || Properties.is_time_trail)
            {
                // The store variant chooses which ad unit IDs the controller is set up with, and
                // test devices are added only when IS_TEST_AD is set.
                if (Properties.is_amazon_version) //amazon config
                {
                    SA_Singleton<AndroidAdMobController>.instance.Init("ADMOB_AMAZON_BANNER_UNIT_ID");
                    SA_Singleton<AndroidAdMobController>.instance.SetInterstisialsUnitID("ADMOB_AMAZON_INTERSTITIAL_UNIT_ID");
                }
                else //google config
                {
                    SA_Singleton<AndroidAdMobController>.instance.Init("ADMOB_GOOGLE_BANNER_UNIT_ID");
                    SA_Singleton<AndroidAdMobController>.instance.SetInterstisialsUnitID("ADMOB_GOOGLE_INTERSTITIAL_UNIT_ID");
                }
                if (Properties.IS_TEST_AD)
                {
                    SA_Singleton<AndroidAdMobController>.instance.AddTestDevice("TEST_DEVICE_ID_PHONE"); // phone
                    SA_Singleton<AndroidAdMobController>.instance.AddTestDevice("TEST_DEVICE_ID_EMULATOR"); // emu
                }

                // Listeners are added on every Start of this scene and removed in OnDestroy.
                SA_Singleton<AndroidAdMobController>.instance.addEventListener("on_interstitial_ad_loaded", OnAdmobInterstisialsLoaded);
                SA_Singleton<AndroidAdMobController>.instance.addEventListener("on_interstitial_ad_opened", OnAdmobInterstisialsOpened);
                SA_Singleton<AndroidAdMobController>.instance.addEventListener("on_interstitial_ad_closed", OnAdmobInterstisialsClosed);
                SA_Singleton<AndroidAdMobController>.instance.addEventListener("on_interstitial_ad_failed_loading", OnAdmobInterstisialsFailedLoading);
                StartCoroutine(DisplayAdmob());
            }
            else
            {
                _wait = false;
                _ad_finished = true;
                Properties.isReplaying = false;
            }
        }
        else
        {
            _wait = false;
            _ad_finished = true;
            Properties.isReplaying = false;
        }
    }

    /// <summary>
    /// Loaded and opened events and a first failure close _ad_finished, and this opens it again
    /// after 3 seconds even if no close event arrives.
    /// </summary>
    IEnumerator WaitAndFinishAd() //if failed 
    {
        yield return new WaitForSeconds(3);
        _ad_finished = true;
    }

    IEnumerator WaitAndFinishWaiting() //if ad takes to long
    {
        yield return new WaitForSeconds(6);
        _wait = false;
    }

    /// <summary>
    /// Requests the interstitial, then holds _wait for AdWaitTime seconds so loading cannot begin
    /// before the ad has had that long to appear.
    /// </summary>
    IEnumerator DisplayAdmob()
    {
        SA_Singleton<AndroidAdMobController>.instance.StartInterstitialAd();
        _wait = true;
        yield return new WaitForSeconds(Properties.AdWaitTime);
        _wait = false;
    }

    void OnAdmobInterstisialsLoaded()
    {
        _ad_finished = false;
        StartCoroutine(WaitAndFinishAd());
    }

    void OnAdmobInterstisialsOpened()
    {
        _ad_finished = false;
        StartCoroutine(WaitAndFinishAd());
    }

    /// <summary>
    /// Only the close event clears _wait as well, ending the wait at once instead of at a timer.
    /// </summary>
    void OnAdmobInterstisialsClosed()
    {
        _ad_finished = true;
        _wait = false;
    }

    /// <summary>
    /// The first failure retries the whole request and blocks loading for 3 seconds. _ad_error then
    /// stays set, so a second failure clears both flags and lets loading go ahead.
    /// </summary>
    void OnAdmobInterstisialsFailedLoading()
    {
        if (_ad_error)
        {
            _ad_finished = true;
            _wait = false;
        }
        else
        {
            _ad_finished = false;
            StartCoroutine(DisplayAdmob());
            StartCoroutine(WaitAndFinishAd());
        }
        _ad_error = true;
    }

    /// <summary>
    /// The ad controller outlives this screen, so its listeners go with it.
    /// </summary>
    void OnDestroy()
    {
        // Removal runs whether or not Start registered the handlers.
        SA_Singleton<AndroidAdMobController>.instance.removeEventListener("on_interstitial_ad_loaded", OnAdmobInterstisialsLoaded);
        SA_Singleton<AndroidAdMobController>.instance.removeEventListener("on_interstitial_ad_opened", OnAdmobInterstisialsOpened);
        SA_Singleton<AndroidAdMobController>.instance.removeEventListener("on_interstitial_ad_closed", OnAdmobInterstisialsClosed);
        SA_Singleton<AndroidAdMobController>.instance.removeEventListener("on_interstitial_ad_failed_loading", OnAdmobInterstisialsFailedLoading);
    }
}
