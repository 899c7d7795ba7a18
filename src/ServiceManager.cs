/*
 * Reports the app's build number and holds instance share callbacks that two private methods
 * invoke when they are assigned. In the editor and on non-Android platforms, the build number is
 * "0".
 */
using UnityEngine;

public class ServiceManager : MonoBehaviour
{
	public delegate void ShareImageSuccessCallback();
	public delegate void ShareImageCancelCallback();

	public ShareImageSuccessCallback kShareImageSuccessCallback;
	public ShareImageCancelCallback kShareImageCancelCallback;

	static public string GetBuildNumber()
	{
		if (Application.isEditor)
			return "0";

		if (Application.platform == RuntimePlatform.Android)
		{
			// On Android, the current activity's PackageManager is reached through JNI, and the
			// versionCode of the package named by Application.identifier is returned as a string.
			AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
			string packageName = Application.identifier;
			AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, 0);
			return packageInfo.Get<int>("versionCode").ToString();
		}

		return "0";
	}

	public void ShareImage(Texture2D tex)
	{
	}


	private void OnShareImageSuccess()
    {
        if (kShareImageSuccessCallback != null)
        {
			kShareImageSuccessCallback();
        }
    }

	private void OnShareImageCancel()
	{
		if (kShareImageCancelCallback != null)
		{
			kShareImageCancelCallback();
		}
	}

	static public void SendMail(string toAddress, string subject, string body, string[] attachmentFilePaths)
	{
		if(UnityEngine.Application.isEditor)
        {
			return;
        }
	}
}
