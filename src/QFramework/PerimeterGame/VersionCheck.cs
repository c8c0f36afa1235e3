/*
 * Decides at startup whether to look for a hot update, compares the local and server version
 * descriptions, downloads changed files into persistent storage and then enables GameLogic.
 * VersionCheck.Start picks the path, and VersionCheckStartegy does the work, reading the local
 * version first and asking the server only from inside that callback. Files live under
 * AssetBundles/Android in persistentDataPath and are seeded from streaming assets on first run.
 * The hotfix.json there records the installed version, and download progress is shared with
 * UILoading through Const.flt_Progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using QFramework;
using UniRx;
using UnityEngine;
using UnityEngine.Networking;
using DorraRo.AreaGame;

namespace QFramework.PerimeterGame
{
    public class DLLJson//接收json
    {
        public float ver { get; set; }
        public string http { get; set; }
        public string ad{ get; set; }
    }
    /// <summary>
    /// Loads the bundled hotfix.json from streaming assets into the static field when Got is
    /// called.
    /// </summary>
    public static class LocalVersionDll
    {
        public static VersionDll localVersionDll;
        public static void Got()
        {
            localVersionDll = SerializeHelper.LoadJson<VersionDll>(IOExtension.CombinePath(Application.streamingAssetsPath, "AssetBundles/Android/hotfix.json"));
        }
    }
    /// <summary>
    /// Same pattern for the server copy: Got fills serverVersionDll by loading JSON from a fixed
    /// address through SerializeHelper.
    /// </summary>
    public static class ServerVersionDll
    {
        public static VersionDll serverVersionDll;
        public static void Got()
        {
            serverVersionDll = SerializeHelper.LoadJson<VersionDll>("http://203.0.113.10/");
        }
    }

    public class VersionCheck : MonoBehaviour
    {
        /// <summary>
        /// The version check runs only once the time limit from FnIsOutTime has passed and the
        /// network is reachable. Before that limit, or when offline, the game only makes sure the
        /// config bin exists and starts without asking the server.
        /// </summary>
        void Start()
        {
            if (FnIsOutTime())
            {
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    FnCheckBinGotoLogic();
                }
                else
                {
                    Debug.Log("开始版本检查");
                    FnVersionCheckLoading();
                }
            }
            else
            {
                FnCheckBinGotoLogic();
            }
        }
         
        /// <summary>
        /// The path without a server check: once the bin file is in persistent storage, it
        /// initialises resources, hides the game box, closes the Android view and enables
        /// GameLogic.
        /// </summary>
        void  FnCheckBinGotoLogic()
        {
            var versionCheckStartegy = new VersionCheckStartegy();
            versionCheckStartegy.FnBinCheck(() =>
            {
                GameLogic.Instance.FnResInit();
                MjLogicData.Instance.Is_ShowGameBox = false;
                GameLogic.Instance.FnCloseAndroidView();
                GetComponent<GameLogic>().Enable();
            });
        }
        /// <summary>
        /// 检测时效
        /// </summary>
        /// <returns></returns>
        bool FnIsOutTime()
        {
            
            // Returns true when the current Unix time is at or after a fixed cutoff; platform id 2
            // uses a different cutoff from the others.
            long OutTimeLimit;
            if (GameLogic.Instance.Cls_PlatformSetting.Int_PostPlatformId == 2)
            {
               OutTimeLimit = MyTools.DateTimeToUnixTimestamp(new DateTime(2020, 4, 09));
                
            }
            else
            {
               OutTimeLimit = MyTools.DateTimeToUnixTimestamp(new DateTime(2020, 01, 01));
            }
            long currTime = MyTools.DateTimeToUnixTimestamp(DateTime.Now);

            if (currTime>= OutTimeLimit)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        
        /// <summary>
        /// 版本检查，有新资源则进入游戏
        /// </summary>
        void FnVersionCheckLoading()
        {

            // Opens UILoading only when the server is ahead. The panel triggers the download
            // through HotFix, and on completion both loaders switch to persistent storage before
            // GameLogic is enabled. With no update, GameLogic is enabled at once.
            var versionCheckStartegy = new VersionCheckStartegy();
            versionCheckStartegy.VersionCheck((hasNewVersion, loaclVersion, serverVersion) =>
            {
                GameLogic.Instance.FnCloseAndroidView();
                if (hasNewVersion)
                {
                    UIMgr.OpenPanel<UILoading>(UILevel.Common,new UILoadingData
                    {
                        HotFix = ()=> versionCheckStartegy.UpdateRes(serverVersion, () =>
                        {
                            ILKit.LoadDLLFromStreammingAssetsPath = false;
                            ResKit.LoadResFromStreammingAssetsPath = false;
                            GetComponent<GameLogic>().Enable();
                        }),


                    });
                }
                else
                {
                    GetComponent<GameLogic>().Enable();
                }


            });
        }

        /// <summary>
        /// 全屏热更新
        /// </summary>
        void FnVersionCheckPlane()
        {
            
                // A flow that asks the player first. OK downloads the update, then enables
                // GameLogic with loading switched to persistent storage; NO closes the prompt and
                // starts with the current resources.
                var versionCheckStartegy = new VersionCheckStartegy();
                versionCheckStartegy.VersionCheck((hasNewVersion, loaclVersion, serverVersion) =>
                {
                        if (hasNewVersion)
                        {
                            UIMgr.OpenPanel<UIHotFixCheck>(UILevel.Const,new UIHotFixCheckData
                            {
                                Str_ServerVersion =serverVersion.ver.ToString(),
                                Str_LocalVersion = loaclVersion.ver.ToString(),
                                OnCancel = ()=> 
                                {
                                    UIMgr.ClosePanel(UIHotFixCheck.NAME);
                                    GetComponent<GameLogic>().Enable();
                                },
                                OnOk = ()=> versionCheckStartegy.UpdateRes(serverVersion, () =>
                                {
                                    ILKit.LoadDLLFromStreammingAssetsPath = false;
                                    ResKit.LoadResFromStreammingAssetsPath = false;
                                    UIMgr.ClosePanel(UIHotFixCheck.NAME);
                                    GetComponent<GameLogic>().Enable();
                                })
                           
                            });
                        }
                        else
                        {
                            GetComponent<GameLogic>().Enable();
                        }
                   
                    
                });
            
        }
    }

    public interface IVersionCheckStartegy
    {
        void LocalVersionGetter(Action<VersionDll> onLocalVersionGetted);
        void ServerVersionGetter(Action<VersionDll> onServerVersionGetted);

        void UpdateRes(VersionDll dll, Action done);
        void VersionCheck(Action<bool,VersionDll,VersionDll> onHasRes);

    }

	public class VersionCheckStartegy : IVersionCheckStartegy
	{
        public string ServerHotPath { get; set; }
        /// <summary>
        /// The server address comes from the VERSION_SERVER_URL environment variable, with a
        /// built-in default when it is unset.
        /// </summary>
        public string PostUrl
        {
            get { return Environment.GetEnvironmentVariable("VERSION_SERVER_URL") ?? "http://versions.example:8991/info"; }
        }

        
        public void LocalVersionGetter(Action<VersionDll> onLocalVersionGetted)
        {
            string localJsonFile = "";
            VersionDll localVersion =new VersionDll();
            // While DLLs still load from streaming assets, the bin file and hotfix.json are first
            // copied into persistent storage, so the version is always read from there; otherwise
            // the persistent copy is read directly. Resources are initialised only after the
            // callback returns.
            if (ILKit.LoadDLLFromStreammingAssetsPath)
            {
                FnBinCheck(() =>
                {
                    MyTools.FnOnGetFileToOther(IOExtension.CombinePath(Application.streamingAssetsPath, "AssetBundles/Android"), IOExtension.CombinePath(Application.persistentDataPath, "AssetBundles/Android"), "hotfix.json", () =>
                    {
                        localJsonFile = IOExtension.CombinePath(Application.persistentDataPath, "AssetBundles/Android/hotfix.json");
                        localVersion = SerializeHelper.LoadJson<VersionDll>(localJsonFile);
                        onLocalVersionGetted(localVersion);
                        MyDebug.Log("执行拷贝后获取的本地版本"+ localVersion.ver);
                        GameLogic.Instance.FnResInit();
                    });
                });
            }
            else
            {
                localJsonFile = IOExtension.CombinePath(Application.persistentDataPath, "AssetBundles/Android/hotfix.json");
                localVersion = SerializeHelper.LoadJson<VersionDll>(localJsonFile);
                onLocalVersionGetted(localVersion);
                MyDebug.Log("本地版本" + localVersion.ver);
                GameLogic.Instance.FnResInit();
            }
            
           
           
        }

        public void ServerVersionGetter(Action<VersionDll> onServerVersionGetted)
        {
            // Runs the POST coroutine through UniRx. The result arrives only through the callback,
            // not through the subscription.
            UniRx.Observable.FromCoroutine(()=>FnPostHttpGetJson(onServerVersionGetted)).Subscribe();
        }

        public IEnumerator FnPostHttpGetJson(Action<VersionDll> onPostVersionGetted)
        {
     
            WWWForm form = new WWWForm();
            // The server is asked for the version matching this platform and game id pair.
            form.AddField("platform", GameLogic.Instance.Cls_PlatformSetting.Int_PostPlatformId);
            form.AddField("gameId",GameLogic.Instance.Cls_PlatformSetting.Int_PostGameId);
            UnityWebRequest request = UnityWebRequest.Post(PostUrl, form);

            yield return request.SendWebRequest();
            // On a transport or HTTP error, the callback still fires, with the version string
            // already held in MjLogicData, so the comparison goes ahead against that.
            if (request.isHttpError || request.isNetworkError)
            {
                
                VersionDll versionDll = new VersionDll()
                {

                    ver = MjLogicData.Instance.Str_Version,
                };
                onPostVersionGetted(versionDll);
                MyDebug.Log("Web Error post :" + request.error);
            }
            else
            {
                JsonData jsonD = JsonMapper.ToObject(request.downloadHandler.text);
                // Only code 1 counts as success: its data object is deserialised into VersionDll,
                // and its ad, link and game box settings are stored. Any other code falls back as
                // in the error case.
                if (int.Parse(jsonD["code"].ToString()) == 1)
                {
                    VersionDll versionDll = SerializeHelper.FromJson<VersionDll>(jsonD["data"].ToJson());
                    MyDebug.Log("请求到的服务器版本号:" + versionDll.ver);
                    onPostVersionGetted(versionDll);
                    FnSavePostInfo(versionDll);
                }
                else 
                {
                    MyDebug.LogError("Error post Code:" + jsonD["code"].ToString());
                    onPostVersionGetted(new VersionDll() { ver = MjLogicData.Instance.Str_Version });
                }
            }
            request.Dispose();
        }
        const string cs_BinName = "asset_bindle_config.bin";
        /// <summary>
        /// Copies asset_bindle_config.bin from streaming assets into persistent storage if it is
        /// not there yet, passing done on to the copy. When the file already exists, done runs at
        /// once.
        /// </summary>
        public void FnBinCheck(Action done = null)
        {
            string readyFile = IOExtension.CombinePath(Application.persistentDataPath, "AssetBundles/Android/"+ cs_BinName);
            string sourceFile = IOExtension.CombinePath(Util.AppContentPath(), "AssetBundles/Android/"+cs_BinName);
            if (!File.Exists(readyFile))
            {
                if (Path.Combine(sourceFile) != null)
                {
                    MyTools.FnOnGetFileToOther(IOExtension.CombinePath(Application.streamingAssetsPath, "AssetBundles/Android"), IOExtension.CombinePath(Application.persistentDataPath, "AssetBundles/Android"), cs_BinName, done);
                }
                else
                {
                    Debug.LogError(sourceFile + "  IS NULL!!!");
                }
            }
            else
            {
                if (done != null)
                {
                    done();
                }
            }
        }
        
        /// <summary>
        /// 更新下载本地资源文件
        /// </summary>
        public void UpdateRes(VersionDll dll, Action done)
        {
            UniRx.Observable.FromCoroutine(() => DoDownload(dll)).Subscribe(_ =>
            {
                done();
            });
        }

        IEnumerator DoDownload(VersionDll version)
        {
            Const.flt_Progress = 0;
            float downindex = 0;
            bool isFailed = false;
            VersionInfoDll verinfo = SerializeHelper.FromJson<VersionInfoDll>(version.verInfo);
            string hotSavePath = IOExtension.CombinePath(Application.persistentDataPath, "AssetBundles/Android");
            // Each file is fetched from url/tag/name and written under the persistent
            // AssetBundles/Android folder, replacing any old copy. Progress counts only successful
            // files: with four files and three successes it stops at 0.75 before being forced to 1
            // at the end.
            foreach (var s in verinfo.hotfixfiles)
            {
                string path = verinfo.url + "/" + verinfo.tag + "/" + s;
                string outPath = IOExtension.CombinePath(hotSavePath, s);
                // Entries whose resolved path leaves the save folder, such as one containing ../,
                // are skipped and not counted.
                if (!IsInsideFolder(hotSavePath, outPath))
                {
                    MyDebug.Log("热更下载错误:" + s);
                    continue;
                }
                if (File.Exists(outPath))
                {
                    File.Delete(outPath);
                }
                var www = new UnityWebRequest(path);
                www.downloadHandler = new DownloadHandlerFile(outPath);
                yield return www.SendWebRequest();
                if (www.isHttpError || www.isNetworkError)
                {
                    MyDebug.Log("热更下载错误:" + www.error);
                    isFailed = true;
                }
                else
                {
                    downindex++;
                    Const.flt_Progress = downindex / verinfo.hotfixfiles.Count;
                }
                www.Dispose();

            }

            // hotfix.json and the recorded version change only when every download succeeded, so
            // the local version stays older after a partial update. The loop does not stop early
            // when a file fails.
            if (!isFailed)
            {
                string localJsonFile = IOExtension.CombinePath(Application.persistentDataPath, "AssetBundles/Android/hotfix.json");
                SerializeHelper.SaveJson(version, localJsonFile);
                MjLogicData.Instance.Str_Version = version.ver;
            }

            // Set to 1 even after failures, which ends UILoading's progress updates; UpdateRes
            // calls done once the coroutine finishes, either way.
            Const.flt_Progress = 1;
        }

        private static bool IsInsideFolder(string baseFolder, string candidate)
        {
            // A trailing separator is added so that a sibling such as AndroidOld is not taken as
            // inside Android. The comparison is ordinal on fully resolved paths.
            string root = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(candidate);
            return full.StartsWith(root, StringComparison.Ordinal);
        }

        public void FnSavePostInfo(VersionDll version)
        {
            VersionInfoDll versionInfo = SerializeHelper.FromJson<VersionInfoDll>(version.verInfo);
            // verInfo is a JSON string nested inside the response and is parsed again here;
            // showgamebox 1 means true and any other value false. Each link becomes one
            // name|icon|link string in a new Const.list_postAppInfo, replacing the previous list.
            MjLogicData.Instance.Int_AdType = versionInfo.adtype;
            MjLogicData.Instance.Int_AdPlatform = version.ad;
            MjLogicData.Instance.Is_ShowGameBox = versionInfo.showgamebox == 1?true:false;

             Const.list_postAppInfo = new List<string>();
             for (int i = 0; i < version.links.Count; i++)
             {
                 Const.list_postAppInfo.Add(version.links[i].name + "|" + version.links[i].icon + "|" + version.links[i].link);
             }
        }

        /// <param name="onHasRes">是不是有资源，结果参数3个，第1个是否有版本，第2个是本地的版本描述，第3个是服务器上版本描述</param>
		public void VersionCheck(Action<bool ,VersionDll,VersionDll> onHasRes)
        {
            this.LocalVersionGetter(localVersion =>
            {
                this.ServerVersionGetter(serverVersion =>
                {
                    // Versions are compared as the integers MyTools.FnGetVersionByString makes
                    // from them. Only a strictly greater server value counts as new, and then both
                    // descriptions are passed on; otherwise the callback gets false with two
                    // nulls.
                    int countLocalVer = MyTools.FnGetVersionByString(localVersion.ver);
                    int countServerVer = MyTools.FnGetVersionByString(serverVersion.ver);
                    if (countLocalVer < countServerVer)
                    {
                        onHasRes(true, localVersion, serverVersion);
                    }
                    else
                    {
                        onHasRes(false, null, null);
                    }
                });
            });


        }
    }
}
