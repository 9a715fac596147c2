/*
 * Runs the login sequence in stages: platform authentication, then the login server, then the
 * world server the backend recommends. Callbacks chain the stages: ReAuthenticate starts platform
 * login, OnPlatformAuthenticate calls TryLoginRegionServer to connect, the login answer requests a
 * recommended server, and its arrival makes OnConnectWorldServer connect and request world login.
 * Backend handlers are attached in OnEnable and detached in OnDisable. Two static flags are shared
 * by every instance: one sends later instances to the "Empty" scene on Awake, the other blocks
 * re-entry into ReAuthenticate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using uTools;
using CALVADOR;

public class LogonMode : GameMode
{
    
    /// <summary>
    /// Static re-entry guard for ReAuthenticate. ResetAuth clears it 2 seconds after it is set, so
    /// repeat calls within that window are ignored; OnDisable clears it when this mode goes away
    /// before that, since ResetAuth then stops with it.
    /// </summary>
    private static bool IsReAuthenticating = false;
    /// <summary>
    /// Set by the first Start and never cleared here, so every LogonMode that awakes after that
    /// loads the "Empty" scene.
    /// </summary>
    private static bool isInit;
    private void Awake()
    {
        if (isInit)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("Empty");
        }
    }
    
    public override void Start()
    {
        isInit = true;
        IsReAuthenticating = false;
    }

    public override void OnEnable()
    {
        GameBackend.loginEvent += OnLoginAnswer;
        GameBackend.recommendServerReceived += OnConnectWorldServer;
        GameBackend.welcomeEvent += OnWelcomeNotify;
        GameBackend.CreateNewCharacterEvent += OnCreateNewCharacter;
    }

    public override void OnDisable()
    {
        GameBackend.loginEvent -= OnLoginAnswer;
        GameBackend.recommendServerReceived -= OnConnectWorldServer;
        GameBackend.welcomeEvent -= OnWelcomeNotify;
        GameBackend.CreateNewCharacterEvent -= OnCreateNewCharacter;
        IsReAuthenticating = false;
    }

    private void OnCreateNewCharacter()
    {
        LoadingIndicator.Hide();
        CreateCharacterUI.ShowUI();
    }

    /// <summary>
    /// 重新登录平台
    /// </summary>
    public void ReAuthenticate()
    {
        SelectionPlatformUI.CloseUI();

        // A call within two seconds of the previous one only closes the platform selection UI and
        // returns.
        if (IsReAuthenticating)
        {
            Debug.Log("Platform Is In Authencitating......");
            return;
        }
        // The guard is cleared by the ResetAuth timer, not by the login result, so a retry becomes
        // possible after two seconds whether or not Login has answered.
        IsReAuthenticating = true;
        StartCoroutine(ResetAuth());

        PlatformManager.Current.Login(OnPlatformAuthenticate);

        // For the "Player" platform the login UI is chosen by isIosCheck, and isPlayerLoginSuccess
        // is set and the indicator hidden at once, without waiting for OnPlatformAuthenticate.
        if (PlatformManager.PlatformName == "Player")
        {
            if (DataPool.Instance.isIosCheck)
            {
                GUIManager.Instance.LoadUI<PlayerLoginUI>("PlayerLoginUI");
            }
            else
            {
                LoginByPlatformUI.ShowUI();
            }
            
            DataPool.Instance.isPlayerLoginSuccess = true;
            LoadingIndicator.Hide();
        }
        else
        {
            LoginByPlatformUI.ShowUI();
        }
    }

    public void LogoutAccount()
    {
        LoginByPlatformUI.ShowUI(false);

        PlatformManager.Current.Logout(delegate(bool isSuccess)
        {
        });

        PlatformManager.SetPlatform(null);
    }



    private void OnPlatformAuthenticate(bool result)
    {
        if (!result)
        {
            CALVADOR.Debugger.LogWarning(CALVADOR.L10N.Localize("平台授权失败"));
        }

        if (result)
        {
            TryLoginRegionServer();
        }
    }

    IEnumerator WaitforDo()
    {
        yield return new WaitForSeconds(2f);
    }

    IEnumerator ResetAuth()
    {
        yield return new WaitForSeconds(2f);
        IsReAuthenticating = false;
    }

    void OnWelcomeNotify()
    {
        PlatformManager.Current.GameServerValidation();
    }

    #region 连接登录服 login

    public void TryLoginRegionServer()
    {
        // Later calls go through the current mode, which must be a LogonMode, rather than through
        // this instance.
        LogonMode curMode = GameMode.currentMode as LogonMode;
        if (DataPool.Instance.PlatLogOut)
        {
            curMode.ReAuthenticate();
            return;
        }
        if (PlatformManager.Current.IsLogin)
        {
            // A negative Status marks the login server as not yet open: a localized notice is
            // shown and no connection is made.
            if (GameConfig.loginServerInfo != null && GameConfig.loginServerInfo.Status < 0)
            {
                MessageBox.Prompt(L10N.Localize("7月10日10:00火爆开启"));
                return;
            }
            curMode.ConnectLoginServer();
        }
        else
        {
            curMode.ReAuthenticate();
        }
    }

    public void ConnectLoginServer()
    {
        // The error callback is set to a no-op before Close, so if closing the old connection
        // reports an error no prompt is shown; the real handler is set only afterwards.
        NetworkLayer.Instance.networkErrorCallback = delegate (string err) { };
        NetworkLayer.Instance.Close();
        NetworkLayer.Instance.networkErrorCallback = new System.Action<string>(this.OnRegionServerError);
        LoadingIndicator.Show(L10N.Localize("正在登录..."));

        StartCoroutine(HideLoadingDelay(30f));
        
        Debug.Log(string.Format("logon server[{0}:{1}] conecting....", GameConfig.loginServerInfo.IP, GameConfig.loginServerInfo.Port));
        NetworkLayer.Instance.Connect(GameConfig.loginServerInfo.IP, GameConfig.loginServerInfo.Port, new System.Action<bool>(this.OnRegionServerConnected));
    }

    private void OnRegionServerError(string error)
    {
        MessageBox.Prompt(L10N.Localize("服务器连接失败，请重试"));
        LoadingIndicator.Hide(true);
    }

    IEnumerator HideLoadingDelay(float time)
    {
        yield return new WaitForSeconds(time);
        LoadingIndicator.Hide();
    }

    private void OnRegionServerConnected(bool result)
    {
        // A failed connect only prompts; the indicator stays until something else hides it, such
        // as the 30-second timer.
        if (!result)
        {
            MessageBox.Prompt(L10N.Localize("连接登录服错误"));
        }
    }
    #endregion
    #region 区域服 region

    private void OnLoginAnswer(bool result)
    {
        if (result)
        {
            // The server list is requested only when none is cached; the recommended server is
            // requested every time, and its answer arrives in OnConnectWorldServer.
            if(DataPool.Instance.ServerList==null)
                GameBackend.RequestServerList();
            GameBackend.RequestRecommendServer();
        }
        else
        {
            PlatformManager.Current.Logout(null);
        }
    }

    #endregion
    #region 连接具体world服务器
    public void OnConnectWorldServer(protocol.v2.ServerInfo serverInfo)
    {
        // Connect errors go to a no-op; the reconnect handler is installed only once the world
        // connection succeeds.
        NetworkLayer.Instance.networkErrorCallback = delegate (string err) { };
        NetworkLayer.Instance.Close();
        NetworkLayer.Instance.Connect(serverInfo.serverIP, serverInfo.serverPort, (bool result) => {
            if (result)
            {
                NetworkLayer.Instance.networkErrorCallback = delegate (string error) {
                    OnNeedReconnect(error);
                };
                GameBackend.RequestLoginWorld();
            }

        });
    }

    public void OnNeedReconnect(string _error)
    {
        // Automatic reconnect happens only while the login mode is current; in any other mode an
        // error dialog is shown whose confirm runs reLogin.
        if (GameMode.currentMode != null && GameMode.currentMode is LogonMode)
        {
            LoadingIndicator.Hide(false);
            NetworkLayer.Instance.Close();
            NetworkLayer.Instance.networkErrorCallback = delegate (string error) {
                OnNeedReconnect(error);
            };
            NetworkLayer.Instance.Close();
            NetworkLayer.Instance.Reconnect((bool success) =>
            {
                if (success && GameMode.currentMode != null && GameMode.currentMode is LogonMode)
                {
                    LoadingIndicator.Hide(false);
                    GameBackend.RequestLoginWorld();
                }
                
            });
        }
        else
        {
            LoadingIndicator.Hide();
            GameError.OnGameError(reLogin, L10N.Localize("网络已断开，点击确认重新登录."));
        }    
		
    }

    void reloginAndEnterWorld()
    {
    }

    private void reLogin()
    {
		// Already in login mode, reLogin only hides the indicator; otherwise it loads the "Empty"
		// scene, then switches to a new LogonMode and starts platform login.
		if (GameMode.currentMode != null && GameMode.currentMode is LogonMode)
		{
			LoadingIndicator.Hide(false);

			return;
		}

		StreamingSceneManager.LoadingScene("Empty", null,(bool s) => {
			LogonMode mode = GameMode.ChangeGameMode<LogonMode>();
			mode.ReAuthenticate();
		});
    }
    #endregion
}
