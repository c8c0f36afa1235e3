/*
 * Coroutine that fetches a URL with UnityWebRequest and writes the response body to a local file
 * unless that file already exists. While it copies, it reports progress in megabytes through a
 * static event, then raises a completion event.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;

public class DownLoadFile
{
    const string url = "http://assets.example/HotFixAssetBandle/";
    const string http = "http://admin.example/indieAdmin/";
    internal static event Action<string> OnDownloadProgressEvent;
    internal static event Action OnUnZipCompletedEvent;
    internal static event Action OnDownloadCompleteEvent;

    public static IEnumerator DownLoadUnity(string url, string desFileName)
    {
        // Removing the handler before adding it keeps Debuglog subscribed only once, however many
        // times the coroutine is started.
        OnDownloadProgressEvent -= Debuglog;
        OnDownloadProgressEvent += Debuglog;
        //开始分包下载
        if (!File.Exists(desFileName))
        {
            UnityWebRequest remoteRequest = UnityWebRequest.Get(url);
            // The whole response is buffered in memory before anything is written, so the chunked
            // loop below only spreads the disk copy over frames.
            yield return remoteRequest.SendWebRequest();
            // On an HTTP or network error the coroutine ends here, so no file is created and
            // OnDownloadCompleteEvent is not raised.
            if (remoteRequest.isHttpError || remoteRequest.isNetworkError)
            {
                remoteRequest.Dispose();
                yield break;
            }
            if (remoteRequest.isDone)
            {
                // Data is copied in 20480-byte chunks with one frame yielded per chunk, so a 2 MB
                // body (2097152 bytes) takes 103 chunks and 103 frames.
                int packLength = 20480;
                int nReadSize = 0;
                byte[] nbytes = new byte[packLength];
                using (FileStream fileStream = new FileStream(desFileName, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                {
                    using (Stream netStream = new MemoryStream(remoteRequest.downloadHandler.data))
                    {
                        nReadSize = netStream.Read(nbytes, 0, packLength);
                        while (nReadSize > 0)
                        {
                            fileStream.Write(nbytes, 0, nReadSize);
                            nReadSize = netStream.Read(
                              nbytes, 0, packLength);
                            // Progress is measured after each write, using 1048576 bytes per
                            // megabyte for both the written and total sizes.
                            double nCurrentLength = fileStream.Length * 1.0 / 1048576;
                            double nTotalLength = remoteRequest.downloadHandler.data.Length * 1.0 / 1048576;
                            string downloadProgress = string.Format("已下载 {0:F}M / {1:F}M", nCurrentLength, nTotalLength);
                            if (OnDownloadProgressEvent != null)
                            {
                                OnDownloadProgressEvent.Invoke(downloadProgress);
                            }
                            Debug.Log(downloadProgress);
                            yield return null;
                        }
                    }

                }
            }
            remoteRequest.Dispose();
        }
        // The completion event also fires when the file already existed and the download was
        // skipped.
        if (OnDownloadCompleteEvent != null)
        {
            Debug.Log("download  finished");
            OnDownloadCompleteEvent.Invoke();
        }

    }
    public static void Debuglog(string ss)
    {
        UnityEngine.Debug.Log(ss);
    }
}
