/*
 * Takes a screenshot and, outside the editor, opens the Android share chooser with the image and a
 * message. isProcessing blocks new shares until the coroutine ends. The coroutine finishes only
 * once OnApplicationFocus reports focus again, so a share counts as done when the user returns
 * from the chooser.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class Share : MonoBehaviour
{

    private bool isProcessing = false;
	//设置是否从前台到后台
	private bool isFocus = false;
	/// <summary>
	/// Set in Awake, so instance returns the last Share to wake and is null before any Awake.
	/// </summary>
	private static Share mInstance;
	public static Share instance
	{
		get{ return mInstance; }
	}

	void Awake()
	{
		mInstance = this;
	}
    public void ShareBtnPress()
    {
         //截屏并保存到本地
        if (!isProcessing)
		{
			StartCoroutine (ShareScreenshot ());
			IniTalkingSdk.Instance.OnEvent ("分享");
		}
    }

    IEnumerator ShareScreenshot()
    {
        isProcessing = true;
        yield return new  WaitForEndOfFrame();
        // Superscale 2 captures at twice screen resolution. The file is written after this call
        // returns, hence the 0.3 second wait before sharing it.
        ScreenCapture.CaptureScreenshot("screenshot.png", 2);
        string destination = Path.Combine(Application.persistentDataPath, "screenshot.png");

        yield return new WaitForSeconds(0.3f);

        if (!Application.isEditor)
        {
			//Android
			//create the android intent object
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            //create the URI for the file to include as a payload
            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);

            //set the payload fo rht eintent
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Can you beat my score?");
			//set the type of file

            intentObject.Call<AndroidJavaObject>("setType", "image/png");
			
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

			//创建选择界面类似微博，朋友圈等选择分享界面
            AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share your score");
            currentActivity.Call("startActivity", chooser);
			//这里一定要有等待操作，否则isFoucs判断会失效，到后面再说哈，这个一定等待至少0.5s以上，安卓手机上不同方式的测试延迟不一样，大家自行处理哈
            yield return new WaitForSeconds(1);
        }
        // In the editor no chooser opens, so this passes as soon as isFocus is true.
        yield return new WaitUntil(() => isFocus == true);

        isProcessing = false;
    }


    private void OnApplicationFocus(bool focus)
    {
        isFocus = focus;
    }

}
