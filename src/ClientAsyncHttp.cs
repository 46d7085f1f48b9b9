/*
 * Runs one HTTP GET per GameObject and hands the result back on Unity's main thread. Create spawns
 * a new GameObject holding this component and stores the URL, callback and timeout, and Request
 * then starts the asynchronous request. The completion callback may run on a worker thread, so it
 * only stores the body and raises a volatile flag. Update polls that flag and the timeout each
 * frame, calls the callback with (body, 0) or (empty string, 1), then destroys the GameObject.
 */
using UnityEngine;
using System.IO;
using System.Net;
using System.Text;
using System;

public class ClientAsyncHttp : MonoBehaviour
{
	/// <summary>
	/// Receives the body and a code: 0 after any response, 1 after a timeout. The GameObject is
	/// destroyed only when this is non-null.
	/// </summary>
	private Action<string, int> _onResponseSucceed;

    [SerializeField]
	private string _responseString;

	private HttpWebRequest _webRequest;
    
	[SerializeField]
	private string _dstUrl;
    
	[SerializeField]
	private float _requestTimer;

    [SerializeField]
    private float _timeOut;

	[SerializeField]
	private volatile bool _isResponseTriggered;

	[SerializeField]
	private bool _isTimeOutTriggered;

	[SerializeField]
	private bool _isWaitingResponse;

    public static ClientAsyncHttp Create(string url, Action<string, int> callback, float timeOut = 6.0f)
    {
        GameObject obj = new GameObject("ClientAsyncHttp", typeof(ClientAsyncHttp));
        ClientAsyncHttp http = obj.GetComponent<ClientAsyncHttp>();
        http._dstUrl = url;
        http._onResponseSucceed = callback;
        http._timeOut = timeOut;
        return http;
    }

    public float GetRequestTime()
    {
        return _requestTimer;
    }

    public void Request(string requestString = null)
    {
        _isResponseTriggered = false;
        _isTimeOutTriggered = false;
        _isWaitingResponse = true;

        // Holds the start timestamp, not a duration. GetRequestTime returns it, and both the
        // elapsed time and the timeout are measured from it.
        _requestTimer = Time.realtimeSinceStartup;
        StartAsyncRequest(new Uri(_dstUrl));
        CSharpUtils.LogFormat("[request]:{0}, at:{1}s, time out:{2}s", _dstUrl, _requestTimer, _timeOut);
    }

    void Update()
    {
        // Checked before the timeout, so a response seen in the same frame that the timeout passes
        // wins, and clearing _isWaitingResponse stops the timeout branch below.
        if (_isResponseTriggered)
        {
            // Example: started at 10.0 s and seen at 10.25 s gives 250 ms.
            int elapsed = (int)((Time.realtimeSinceStartup - _requestTimer) * 1000);
            CSharpUtils.LogFormat("[response]:{0}, <color=white>elapsed:{1}ms</color>", _dstUrl, elapsed);

            _isResponseTriggered = false;
            _isWaitingResponse = false;

            if (_onResponseSucceed != null)
            {
                _onResponseSucceed(_responseString, 0);
                Destroy(gameObject);
            }
        }

        // With the default 6 s timeout and a start at 12.0 s, the first Update after 18.0 s fires
        // this. _isTimeOutTriggered keeps it from firing again when no callback is set and the
        // object stays alive.
        if (CheckTimeOut() && _isWaitingResponse && !_isTimeOutTriggered)
        {
            CSharpUtils.LogFormat("<color=yellow>[request]:{0} TIME OUT</color>", _dstUrl);
            _isTimeOutTriggered = true;
			_webRequest.Abort();
            if (_onResponseSucceed != null)
            {
                _onResponseSucceed(string.Empty, 1);
                Destroy(gameObject);
            }
        }
    }

    private bool CheckTimeOut()
    {
        return (Time.realtimeSinceStartup - _requestTimer) > _timeOut;
    }

	private void StartAsyncRequest(Uri uri)
    {
		_webRequest = (HttpWebRequest)WebRequest.Create(uri);
        _webRequest.Method = "GET";
        _webRequest.KeepAlive = false;
        _webRequest.Proxy = null;
        _webRequest.BeginGetResponse(OnRequestServerResponse, _webRequest);
    }

	private void OnRequestServerResponse(IAsyncResult ar)
    {
		try
        {
			HttpWebRequest webRequest = (HttpWebRequest)ar.AsyncState;
			HttpWebResponse response = (HttpWebResponse)webRequest.EndGetResponse(ar);
			OnResponseReceived(response, webRequest);
		}
        catch (Exception ex)
        {
			CSharpUtils.LogFormat("GetRequestStreamCallback Failed! {0}", ex);
		}
	}

    void OnResponseReceived(HttpWebResponse response, HttpWebRequest request)
    {
        if (response.StatusCode == HttpStatusCode.OK)
        {
            Stream responseStream = response.GetResponseStream();
            StreamReader streamReader = new StreamReader(responseStream, Encoding.UTF8);
            _responseString = streamReader.ReadToEnd();

            responseStream.Close();
            streamReader.Close();
            response.Close();
            _isResponseTriggered = true;            
        }
        else
        {
            // A non-OK status still raises the flag, so the callback gets an empty body with code
            // 0, not 1.
            _responseString = string.Empty;
            _isResponseTriggered = true;
            CSharpUtils.LogFormat("<color=yellow>接收请求失败，状态{0}</color>", response.StatusCode);
            response.Close();
        }
    }
}
