/*
 * Runs the title cover: it checks the service state, logs the device in, waits for a tap, then
 * plays a timed eye sequence before handing control to the game engine. Account events drive
 * login, with fallback registration and limited retries, and end by showing the start prompt.
 * After the tap, Update acts as a one-shot timer: methods set iTime, iNextTime and EventCallBack
 * to chain the next step. iState orders the steps, and LoadingCompleted and OnEyeStarted use it so
 * the sequence advances whichever of the two finishes first.
 */
using System.Security.Cryptography;
using UnityEngine;

public class CoverUI : BaseContainerUI
{
    /// <summary>
    /// The states are ordered integers because OnGameConfiged compares with "&lt;", so new states
    /// must keep this ascending order.
    /// </summary>
    private const int ST_C_NETERROR = -1;
    private const int ST_C_START = 0;
    private const int ST_C_INITED = 1;
    private const int ST_C_CONFIGED = 2;
    private const int ST_C_LOGINED = 3;
    private const int ST_C_EYESTARTED = 4;
    private const int ST_C_DATALOADED = 5;
    private const int ST_C_COMLETED = 6;

    public GameObject[] animObj;
    public GameObject startLabel;
    public GameObject logo;
    public GameObject eyeStart;
    public GameObject eyeRecycle;
    public GameObject eyeGrow;
    public UIButton pressBack;
    public UIButton switchBtn;

    public UIPopupList serviceList;

    /// <summary>
    /// Timer pair read by Update: iTime accumulates frame time, and a non-positive iNextTime
    /// disables the timer.
    /// </summary>
    private float iTime;
    private float iNextTime;
    /// <summary>
    /// Once the timer expires, Update calls this on every frame until the callback itself clears or
    /// replaces the timer.
    /// </summary>
    private EventDelegate.Callback EventCallBack;

    private int iState;
    /// <summary>
    /// Counts registration failures that were retried; ServiceSelection resets it for a new server.
    /// </summary>
    private int iLogTimes;

    public override void InitUI(params object[] attrs)
    {
        NGUITools.SetActive(startLabel, true);
        startLabel.GetComponent<UILabel>().text = Localization.Get("BPLoad");
        pressBack.isEnabled = false;

        iState = ST_C_START;
        MusicController.PlayAudioBg(0);

        NetGameEngine engine = BaseGameEngine.GetController() as NetGameEngine;
        // A positive ServiceState is treated as a prohibition period, zero as normal service, and
        // a negative value as a network error, unless a client update is required first.
        if(engine.ServiceState <= 0)
        {
            if(ResourceManager.IsNeedUpdate(engine.ServiceVersionLimit))
            {
                TweenAlpha tAlpha = logo.GetComponent<TweenAlpha>();
                tAlpha.PlayForward();

                if(string.IsNullOrEmpty(engine.NewVersionPath))
                {
                    BaseGameEngine.ShowProhibit(Localization.Get("S000025"), string.Empty, true, true, null);
                }
                else
                {
                    // The OK button only appears when there is a download path to open.
                    BaseGameEngine.ShowProhibit(Localization.Get("S000025"), Localization.Get("OK"), true, false, delegate()
                    {
                        Application.OpenURL(engine.NewVersionPath);
                        Debug.Log("open Url");
                    });
                }
            }
            else if(engine.ServiceState == 0)
            {
                if(engine.IsConfigLoaded())
                {
                    // If the config is not loaded yet, the state stays at INITED and login waits
                    // for OnGameConfiged to be called later.
                    OnGameConfiged();
                }
                else
                {
                    iState = ST_C_INITED;
                }
            }
            else
            {
                iState = ST_C_NETERROR;

                TweenAlpha tAlpha = logo.GetComponent<TweenAlpha>();
                tAlpha.PlayForward();

                if (switchBtn != null)
                {
                    NGUITools.SetActive(switchBtn.gameObject, false);
                }

                BaseGameEngine.ShowProhibit(Localization.Get("S000018"), string.Empty, true, true, null);
            }
        }
        else
        {
            TweenAlpha tAlpha = logo.GetComponent<TweenAlpha>();
            tAlpha.PlayForward();

            BaseGameEngine.ShowProhibit(string.Format(Localization.Get("S000017"), TimeConver.UnixToString(engine.ServiceProhibitTime, ".", false, true, true, true, true)), string.Empty, true, true, null);
        }
        

        // Registration success goes to the same handler as login success, so either path ends with
        // the start prompt; DestroyUI removes these exact handlers so that covers shown later do
        // not stack subscriptions.
        AccountManager.OnLoginSuccess += OnLoginSuccess;
        AccountManager.OnLoginError += OnLoginError;

        AccountManager.OnRegistSuccess += OnLoginSuccess;
        AccountManager.OnRegistError += OnRegistError;

        OnTweenEnd();
    }

    public override void DestroyUI()
    {
        AccountManager.OnLoginSuccess -= OnLoginSuccess;
        AccountManager.OnLoginError -= OnLoginError;

        AccountManager.OnRegistSuccess -= OnLoginSuccess;
        AccountManager.OnRegistError -= OnRegistError;
    }

    public override void SetLoadState(float load)
    {
        base.SetLoadState(load);
    }

    public void OnGameConfiged()
    {
        // This guard keeps a repeated config notification from starting a second device login;
        // ServiceSelection lowers iState to START so the guard passes again after a server switch.
        if(iState < ST_C_CONFIGED)
        {
            AccountManager.ImeiLogin(SystemInfo.deviceUniqueIdentifier, false);
            iState = ST_C_CONFIGED;
        }
    }

    public void OnTweenEnd()
    {
        TweenAlpha tAlpha = startLabel.GetComponent<TweenAlpha>();
        // Pulses the prompt between half and full opacity, two seconds each way, until it is
        // tapped.
        tAlpha.from = 0.5f;
        tAlpha.to = 1.0f;
        tAlpha.duration = 2.0f;
        tAlpha.style = UITweener.Style.PingPong;

        tAlpha.ResetToBeginning();
        tAlpha.PlayForward();
    }

    public void OnCoverClicked()
    {
        MusicController.Play("SU1", 1.0f);
        if (switchBtn != null)
        {
            switchBtn.isEnabled = false;
        }

        // HideStart sets a fast ping-pong fade on the label, and HideStart2 immediately overrides
        // it with a single 0.5 second fade-out, so the second settings win.
        HideStart();
        HideStart2();

        LoginOvered();
    }

    private void HideStart()
    {
        NGUITools.SetActive(serviceList.gameObject, false);
        pressBack.isEnabled = false;

        TweenAlpha tAlpha = logo.GetComponent<TweenAlpha>();

        tAlpha.PlayForward();

        tAlpha = startLabel.GetComponent<TweenAlpha>();
        tAlpha.from = 1.0f;
        tAlpha.to = 0.0f;
        tAlpha.duration = 0.05f;
        tAlpha.style = UITweener.Style.PingPong;
        tAlpha.ResetToBeginning();
        tAlpha.PlayForward();

        startLabel.GetComponent<UILabel>().applyGradient = false;
        TweenScale tScale = startLabel.GetComponent<TweenScale>();
        tScale.enabled = false;
        startLabel.transform.localScale = Vector3.one;
    }

    private void HideStart2()
    {
        TweenAlpha tAlpha = startLabel.GetComponent<TweenAlpha>();
        tAlpha.from = 1.0f;
        tAlpha.to = 0.0f;
        tAlpha.duration = 0.5f;
        tAlpha.style = UITweener.Style.Once;
        tAlpha.ResetToBeginning();
        tAlpha.PlayForward();

        iTime = 0.0f;
        iNextTime = 0.0f;
        // Clearing the timer here matters because LoginOvered, called right after, sets up the
        // next timed step.
        EventCallBack = null;
    }

    public void OnLoginSuccess()
    {
        CreateServiceList();

        NGUITools.SetActive(startLabel, true);
        startLabel.GetComponent<UILabel>().text = Localization.Get("BPStart");
        pressBack.isEnabled = true;
    }

    public void OnLoginError(int state)
    {
        NGUITools.SetActive(serviceList.gameObject, false);
        pressBack.isEnabled = false;

        // A failed device login falls back to registering the same device identifier.
        AccountManager.FastRegist(SystemInfo.deviceUniqueIdentifier, 0, false);
    }

    public void OnRegistError(int state)
    {
        // The first two failures each retry login, taking iLogTimes from 0 to 1 and then from 1 to
        // 2. The third failure, with iLogTimes at 2, shows the error and stops.
        if (iLogTimes > 1)
        {
            BaseGameEngine.ShowProhibit(Localization.Get("S000018"), string.Empty, true, true, null);
            return;
        }
        
		iLogTimes ++;
        NGUITools.SetActive(serviceList.gameObject, false);
        pressBack.isEnabled = false;
        AccountManager.ImeiLogin(SystemInfo.deviceUniqueIdentifier, false);
    }

    private void StartLogin()
    {
        iState = ST_C_LOGINED;
        iTime = 0.0f;
        iNextTime = 1.0f;
        EventCallBack = ShowLogin;
    }

    private void ShowLogin()
    {
        BaseGameEngine.GetController().StartNewGame(0);
    }

    private void LoginOvered()
    {
        NGUITools.SetActive(eyeStart, true);
        // Stopping before playing restarts the particle effect from the beginning.
        eyeStart.particleSystem.Stop();
        eyeStart.particleSystem.Play();
        iState = ST_C_LOGINED;
        iTime = 0.0f;
        iNextTime = 1.0f;
        // The timing chain runs as follows: after more than 1 second, StartFlash runs, and after
        // more than 0.5 seconds more, OnEyeStarted runs.
        EventCallBack = StartFlash;

        BaseGameEngine.GetController().CoverStartContinueMatch();
    }

    public void OnBtnSwitch()
    {
        NGUITools.SetActive(serviceList.gameObject, false);
        pressBack.isEnabled = false;

        TweenAlpha tAlpha = logo.GetComponent<TweenAlpha>();
        tAlpha.PlayForward();
        NGUITools.SetActive(startLabel, false);
        ShowLogin();
    }

    private void StartFlash()
    {
        iTime = 0.0f;
        iNextTime = 0.5f;
        EventCallBack = OnEyeStarted;
    }

    private void OnEyeStarted()
    {
        NGUITools.SetActive(eyeRecycle, true);

        // If loading has not reported yet, OnEyeStarted parks in EYESTARTED with the timer off and
        // waits for LoadingCompleted. If LoadingCompleted already set EYESTARTED, it continues
        // here instead.
        if(iState == ST_C_LOGINED)
        {
            EventCallBack = null;
            iTime = 0.0f;
            iNextTime = 0.0f;
            iState = ST_C_EYESTARTED;
        }
        else if(iState == ST_C_EYESTARTED)
        {
            LoadingCompleted();
        }
    }

    public void LoadingCompleted()
    {
        // With the eye shown, this moves to DATALOADED and schedules ToNextUI about 0.8 seconds
        // later. If the eye has not finished (state LOGINED), it only records EYESTARTED, and
        // OnEyeStarted calls back here when it fires.
        if(iState == ST_C_EYESTARTED)
        {
            NGUITools.SetActive(eyeGrow, true);
            iTime = 0.0f;
            iNextTime = 0.8f;
            iState = ST_C_DATALOADED;
            EventCallBack = ToNextUI;
        }
        else
        {
            iState = ST_C_EYESTARTED;
        }
    }

    private void ToNextUI()
    {
        iTime = 0.0f;
        iNextTime = 0.0f;
        iState = ST_C_COMLETED;
        EventCallBack = null;
        // Setting COMLETED and clearing the callback first keeps Update from calling CoverEnd
        // again on later frames.
        BaseGameEngine.GetController().CoverEnd();
    }

    public void CreateServiceList()
    {
        NGUITools.SetActive(serviceList.gameObject, false);
    }

    public void ServiceSelection()
    {
        ServerInfo tInfo = UIPopupList.current.data as ServerInfo;
        
        // The check compares references, so picking the server that is already current does
        // nothing.
        if((object)tInfo == (object)BaseGameEngine.GetController().CurrentServerInfo)
        {
            return;
        }

        NGUITools.SetActive(serviceList.gameObject, false);
        NGUITools.SetActive(startLabel, false);
        pressBack.isEnabled = false;

        // The UI returns to START so the next configuration can run device login against the new
        // server.
        iState = ST_C_START;
		iLogTimes = 0;
		
        BaseGameEngine.GetController().SetServerConfig(tInfo);
        (BaseGameEngine.GetController() as NetGameEngine).ClearPlayerData();
        (BaseGameEngine.GetController() as NetGameEngine).ResetConfig();
    }

    void Start()
    {

    }
    
    // Update is called once per frame
    void Update()
    {
        if(iNextTime > 0)
        {
            iTime += Time.deltaTime;
            // Because the comparison is strict, a step with iNextTime 1.0 fires on the first frame
            // after more than one second has passed.
            if (iTime > iNextTime)
            {
                if(EventCallBack != null)
                {
                    EventCallBack();
                }
            }
        }
    }
}
