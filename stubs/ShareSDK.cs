// Stand-in for the ShareSDK share service (cn.sharesdk.unity3d), which is not rebuilt here: the
// platform list logs what would be shared and answers that the share succeeded.
using System.Collections;
using LitJson;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
	public enum ContentType { Text, Image }

	public enum PlatformType { WeChat, WeChatMoments, SinaWeibo, Facebook, QQ }

	public enum ResponseState { Success, Fail, Cancel }

	public delegate void ShareResultEvent(int reqID, ResponseState state, PlatformType type, Hashtable result);

	public class ShareContent
	{
		internal string imagePath;
		internal int shareType;

		public void SetImagePath(string path) => imagePath = path;

		public void SetShareType(int type) => shareType = type;
	}

	public class ShareSDK : MonoBehaviour
	{
		public ShareResultEvent shareHandler;
		public ShareResultEvent authHandler;
		int _lastRequestId;

		/// <summary>The player picks the first platform, and the share goes through.</summary>
		public int ShowPlatformList(PlatformType[] platforms, ShareContent content, int x, int y)
		{
			int requestId = ++_lastRequestId;
			Debug.Log("[ShareSDK] platforms " + string.Join(", ", platforms) + "; " + (ContentType)content.shareType + " " + content.imagePath);
			if (shareHandler != null)
				shareHandler(requestId, ResponseState.Success, platforms[0], new Hashtable { { "platform", platforms[0].ToString() } });
			return requestId;
		}
	}

	public static class MiniJSON
	{
		public static string jsonEncode(object json) => JsonMapper.ToJson(json);
	}
}
