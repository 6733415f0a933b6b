/*
 * Wraps Unity's WWW requests in coroutines that poll until the download finishes or a timeout
 * passes. The response text is then sorted into a result code, and the message goes to a success
 * or failure callback. One lazily created shared instance holds the timeout and polling settings
 * that both Post and Get read. The class is not a MonoBehaviour, so callers must run the returned
 * enumerators themselves, for example with StartCoroutine.
 */
using UnityEngine;
using System.Collections;

public class HttpRequest
{
    private static HttpRequest instance;

    public static HttpRequest Instance
    {
        get
        {
            // Double-checked locking: the outer test skips the lock once the instance exists, and
            // the inner test stops two threads that both saw null from creating two instances.
            if (instance == null)
            {
                lock (lockHelper)
                {
                    if (instance == null)
                    {
                        instance = new HttpRequest();
                    }
                }
            }
            return instance;
        }
        // Assignments to Instance are accepted and ignored, so the shared object cannot be
        // replaced.
        set { }
    }

    private static readonly object lockHelper = new object();

    //超时时间
    public float waitTime = 10.0f;
    //每等待一次所需要的时间
    public float yieldWait = 0.5f;

    //回调
    public System.Action<string> OnCommonLogic = (param) => { };

    private HttpRequest() { }

    public IEnumerator Post(string url, WWWForm wwwForm, System.Action<string> success = null, System.Action<string> fail = null)
    {
        WWW player_post = new WWW(url, wwwForm);
        // With the defaults of 10 and 0.5 seconds, the loop checks isDone about 20 times before
        // giving up. On timeout, HandleLogic sees isDone still false and reports code 100.
        float stop = Time.time + waitTime;
        while (!player_post.isDone && stop > Time.time)
        {
            yield return new WaitForSeconds(yieldWait);
        }

        this.HandleLogic(player_post, success, fail);
    }

    public IEnumerator Get(string url, string param, System.Action<string> success = null, System.Action<string> fail = null)
    {
        // param is appended as-is, so it must carry its own query separator and encoding.
        WWW player_post = new WWW(url + param);
        float stop = Time.time + waitTime;
        while (!player_post.isDone && stop > Time.time)
        {
            yield return new WaitForSeconds(yieldWait);
        }

        this.HandleLogic(player_post, success, fail);
    }

    #region Post返回逻辑判断
    private void HandleLogic(WWW www, System.Action<string> success = null, System.Action<string> fail = null)
    {
        // If the text matches none of the prefixes below, phprtn stays empty, which is not "0", so
        // fail is called with an empty message.
        string phprtn = string.Empty;
        string message = string.Empty;

        if (!www.isDone)                                    //--isDone属性，当网络数据下载完成（下载进度达到100%）的时候返回true  
        {
            phprtn = "100";
            message = "An error occured while retrieving data from server.";
        }
        else if (www.error != null)                         //error，如果下载出错则返回出错信息，否则返回null  
        {
            phprtn = "110";
            message = "There was an error getting info: " + www.error;
        }
        else if (www.text.StartsWith("<br />"))               //text属性，将下载的数据以文本形式返回  
        {
            phprtn = "-2";
            message = "Some error in script!" + www.text;
        }
        else if (www.text.StartsWith("<html>"))
        {
            phprtn = "-3";
            message = "Some Unknown error!" + www.text;
        }
        else if (www.text.StartsWith("Error|"))
        {
            // The prefix guarantees a '|', so index 1 always exists; it holds the text up to the
            // next '|' or the end.
            string phprtn_temp = www.text.Split('|')[1];

            if (phprtn_temp.Equals("-1"))                   //关键参数没有传递过来或者密钥错误
            {
                phprtn = phprtn_temp;
                message = "ErrorThe SecretKey provided is different compared to the one in the database.";
            }
            else
            {
                phprtn = phprtn_temp;
                message = "ErrorSome Other Error!" + phprtn_temp;
            }
        }
        else if (www.text.StartsWith("Info|"))          //返回数据格式正确
        {
            string phprtn_temp = www.text.Split('|')[1];

            phprtn = "0";
            message = phprtn_temp;
        }

        // Every outcome, success included, is logged as an error and passed to OnCommonLogic
        // before the specific callback runs.
        Debug.LogError(message);
        OnCommonLogic(message);

        if (phprtn.Equals("0"))
        {
            if (success != null)
            {
                success(message);
            }
        }
        else
        {
            if (fail != null)
            {
                fail(message);
            }
        }
    }
    #endregion
}
