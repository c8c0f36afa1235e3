/*
 * Boots the game as a scene-wide hub: Awake publishes the instance and the platform settings, then
 * Start keeps the screen awake, loads text data, starts the coroutine that fills in any manager
 * missing from the inspector, and starts analytics. Managers, the Android bridge classes and the
 * advertising component are exposed through properties, several of them created lazily on first
 * access. The static instance lives from Awake to OnDestroy, so reading Instance before Awake or
 * after destruction gives null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UniRx;
using QFramework;
using QFramework.Example;
using DorraRo.AreaGame;

public class GameLogic : MonoBehaviour
{
    [SerializeField]
    private UIManager cls_UIManager;
    [SerializeField]
    private AudioSoundManager cls_AudioManager;
    [SerializeField]
    private UIMonoManager cls_UIMomoManager;

    [SerializeField]
    private Advertising cls_Advertising;
    public UIManager Cls_UIManager
    {
        get
        {
            return cls_UIManager;
        }
    }
    public AudioSoundManager Cls_AudioManager
    {
        get
        {
            return cls_AudioManager;
        }
    }

    QFramework.ResLoader loader;
    public static GameLogic Instance
    {
        get
        {
            return _self;
        }
    }
    static GameLogic _self;
    public UIMonoManager Cls_UIMomoManager
    {
        get
        {
            return cls_UIMomoManager;
        }
    }

    private void Awake()
    {
        // Awake runs before Start, so the platform settings read by FnUmengInit are already set.
        _self = this;
        // vivo
        Cls_PlatformSetting = new PlatformSetting("Vivo", 11, 11, "2566", "10317", "10315", "10314");
        MyDebug.Log("启动游戏");
    }
    AndroidJavaClass cls_UnionApplication;
    public AndroidJavaClass Cls_UnionApplication
    {
        get
        {
            // Created on first access and reused afterwards.
            if (cls_UnionApplication == null)
            {
                cls_UnionApplication = new AndroidJavaClass("com.bytedance.android.UnionApplication");
            }
            return cls_UnionApplication;
        }
    }
    public AndroidJavaClass cls_UnityPlayerActivity;
    public AndroidJavaClass Cls_UnityPlayerActivity
    {
        get
        {
            if (cls_UnityPlayerActivity == null)
            {
                cls_UnityPlayerActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            }
            return cls_UnityPlayerActivity;
        }
    }
    public AndroidJavaObject Cls_UnityPlayerObject
    {
        get
        {
            // Read again on every access rather than cached.
            return Cls_UnityPlayerActivity.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }
    public Advertising Cls_Advertising
    {
        get
        {
            // Without an inspector reference, an Advertising component is added to this object on
            // first access and kept.
            if (cls_Advertising == null)
            {
                cls_Advertising = gameObject.AddComponent<Advertising>();
            }
            return cls_Advertising;
        }
    }
    /// <summary>
    ///  设置游戏平台进行适配
    /// </summary>
    public PlatformSetting Cls_PlatformSetting;

    /// <summary>
    /// 加载界面最大数量
    /// </summary>
    public int Int_MaxLoadingIndex = 0;
    public int Int_MinLoadingIndex = 0;


    // Use this for initialization
    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Int_MaxLoadingIndex is set here, not in its field initializer, so any inspector value is
        // overwritten.
        Int_MaxLoadingIndex = 4;
        FnInitTxtData();

        StartCoroutine(FnCreateGameSomeObj());
        FnUmengInit();
        FnUnionInit();

    }

    private void OnDestroy()
    {
        _self = null;
    }
    /// <summary>
    /// 关闭安卓启动画面
    /// </summary>
    public void FnCloseAndroidView()
    {
        // AndroidJavaClass only works on an Android player, so the editor skips the call.
        if (!Application.isEditor)
        {
            if (Cls_UnityPlayerActivity != null)
            {
                Cls_UnityPlayerObject.Call("HideSplashView");
                Debug.Log("调用关闭View");
            }
        }
    }

    public void FnResInit()
    {
        QFramework.ResMgr.Init();
        // FnCreteAudioMono loads through this loader, so FnResInit has to run before it.
        loader = QFramework.ResLoader.Allocate();
    }
    /// <summary>
    /// 初始化TXT数据
    /// </summary>
    public void FnInitTxtData()
    {
        AllDataControl.Instance.FnInitAllTxtData();
    }
    /// <summary>
    /// 创建游戏必须物件
    /// </summary>
    /// <returns></returns>
    public IEnumerator FnCreateGameSomeObj()
    {
        // Each manager is created only when the inspector left it empty, and each step waits for
        // the end of a frame before the next one.
        if (cls_UIManager == null)
        {
            cls_UIManager = UIManager.Instance;
            cls_UIManager.SetResolution(1334, 750);
        }
        yield return new WaitForEndOfFrame();

        if (cls_UIMomoManager == null)
        {
            GameObject temp_obj = new GameObject("UIMonoManager");
            temp_obj.transform.ResetAll();
            cls_UIMomoManager = temp_obj.AddComponent<UIMonoManager>();
        }
        yield return new WaitForEndOfFrame();
        if (cls_AudioManager == null)
        {
            FnCreteAudioMono();
        }

        yield return new WaitForEndOfFrame();
        // Runs after all managers exist, just before the level controller UI is opened.
        MjLogicData.Instance.Init();
        UIManager.Instance.OpenUI<MjLevelControllerUI>();
    }
    /// <summary>
    /// 创建声音管理者
    /// </summary>
    public void FnCreteAudioMono()
    {
        // The prefab instance gets an AudioSoundManager added, which becomes cls_AudioManager; a
        // null instance leaves the field unset.
        GameObject audio_obj = loader.LoadSync<GameObject>("Resources/Prefabs/AudioSound/Audio").Instantiate();
        if (audio_obj != null)
        {
            audio_obj.InitializeObj("Audio");
            cls_AudioManager = audio_obj.AddComponent<AudioSoundManager>();
        }
    }

    public void FnUnionInit()
    {
    }


    public void FnUmengInit()
    {
        Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", Cls_PlatformSetting.Str_UMengPlatform);
        Umeng.Analytics.SetLogEnabled(Debug.isDebugBuild);
    }

    public void FnUpdateFileToNew()
    {
        MyDebug.Log("还原设置数据并保存");
        // The version string ends with the platform's post id; an id of 11 gives 1.2.0.11.
        MjLogicData.Instance.Str_Version = "1.2.0." + GameLogic.Instance.Cls_PlatformSetting.Int_PostPlatformId;
        //文件更新至最新版
        string[] list_filesname = new string[] { "asset_bindle_config.bin", "hotfix.json" };
        // Copies the two listed files from the streaming AssetBundles/Android folder to the same
        // folder under persistent data, then logs when done.
        MyTools.FnListGetFilesToOther(IOExtension.CombinePath(Application.streamingAssetsPath, "AssetBundles/Android"), IOExtension.CombinePath(Application.persistentDataPath, "AssetBundles/Android"),
        list_filesname, () =>
        {
            Debug.Log("替换文件完成");
        });
    }



}
