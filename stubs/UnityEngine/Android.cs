// Stand-in for the Android activity (com.unity3d.player.UnityPlayer.currentActivity) and its ad SDK:
// prints every call with its arguments. After showRewardedVideoAd_JALBEVIA it does what the ad SDK does
// once a video has been watched: sends Callback_RewardAd to the object named "Nativebridge".
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className;
        public AndroidJavaObject(string className) { this.className = className; }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("[activity] " + methodName + "(" + string.Join(", ", args.Select(a => a?.ToString())) + ")");
            if (methodName == "showRewardedVideoAd_JALBEVIA")
                GameObject.Find("Nativebridge")?.SendMessage("Callback_RewardAd");
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return default;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject(fieldName);
    }
}
