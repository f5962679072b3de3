/*
 * Downloads one Google Sheets tab as CSV when the A key is pressed, then writes either the
 * response text or the request error to the log. Nothing is parsed or stored here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class CSVReader : MonoBehaviour
{
    //作成したスプレッドシート
    private const string SHEET_ID = "YOUR_SHEET_ID";
    //読み込むシート名
    private const string SHEET_NAME = "Test";

    private void Update()
    {
        if (Input.GetKeyDown("a"))
        {
            ReLoadGoogleSheet();
        }
    }


    /// <summary>
    /// コルーチンを開始するメソッド
    /// </summary>
    public void ReLoadGoogleSheet()
    {
        StartCoroutine(DownloadSheet(SHEET_NAME));
    }


    /// <summary>
    /// スプレッドシートからデータをダウンロードするコルーチン
    /// </summary>
    /// <param name="sheetName">タブの名前</param>
    private IEnumerator DownloadSheet(string sheetName)
    {
        UnityWebRequest request = UnityWebRequest.Get(string.Format("https://docs.google.com/spreadsheets/d/{0}/gviz/tq?tqx=out:csv&sheet=", SHEET_ID) + sheetName);
        // The coroutine resumes once the request has finished, whether it succeeded or failed.
        yield return request.SendWebRequest();

        if (request.isHttpError || request.isNetworkError)
        {
            // リクエストに失敗しました
            Debug.Log(request.error);
        }
        else
        {
            Debug.Log(request.downloadHandler.text);
        }
        // Runs on both paths, after the text or the error has been read.
        request.Dispose();
    }
}
