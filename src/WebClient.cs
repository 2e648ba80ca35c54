/*
 * Runs a web request on a temporary GameObject and reports the result through a callback. The
 * static Request overloads build a Web from a host, host setting or URL plus location, data and
 * retry settings. They create a new object with a WebClient and hand it the Web through SetData.
 * Start, a coroutine Unity runs later, waits for the Web's Request, passes its Result to the
 * callback if one was given and then destroys the object; without a Web it only destroys the
 * object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Object = UnityEngine.Object;

[Serializable]
public class WebLocation
{
    public enum Method
    {
        Get,
        Post
    }
    [SerializeField]
    public Method method;
    [SerializeField]
    public string location;
    public WebLocation(Method method, string location)
    {
        this.method = method;
        this.location = location;
    }
    /// <summary>
    /// A location alone defaults to a GET request.
    /// </summary>
    public WebLocation(string location)
        : this(Method.Get, location)
    { }
}

public class WebClient : MonoBehaviour
{
    private Web mWeb;
    private Action<WebResult> OnCompleteRequest;
    private
    IEnumerator Start()
    {
        if (mWeb != null)
        {
            yield return StartCoroutine(mWeb.Request(this));
            if (OnCompleteRequest != null)
            {
                OnCompleteRequest(mWeb.Result);
            }
        }
        Destroy(gameObject);
    }

    public static void Request(Web web, Action<WebResult> OnComplete = null)
    {
        // SetData runs in this same call, before Unity invokes Start on the new component, so
        // Start sees the data.
        GameObject webClientObject = new GameObject("Web Request");
        WebClient webClient = webClientObject.AddComponent<WebClient>();
        webClient.SetData(web, OnComplete);
    }

    public static void Request(WebHost host, WebLocation location, IDictionary data, Action<WebResult> OnComplete = null, int retry = 0, float retryDelay = 0f)
    {
        Web web = new Web(host, location, data, retry, retryDelay);
        Request(web, OnComplete);
    }

    public static void Request(HostSetting hostSetting, WebLocation location, IDictionary data, Action<WebResult> OnComplete = null, int retry = 0, float retryDelay = 0f)
    {
        Request(hostSetting.host, location, data, OnComplete, retry, retryDelay);
    }

    public static void Request(string url, WebLocation location, IDictionary data, Action<WebResult> OnComplete = null, int retry = 0, float retryDelay = 0f)
    {
        Web web = new Web(url, location, data, retry, retryDelay);
        Request(web, OnComplete);
    }

    public void SetData(Web web, Action<WebResult> OnComplete = null)
    {
        this.mWeb = web;
        this.OnCompleteRequest = OnComplete;
    }
}
