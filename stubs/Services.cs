// Part of the stand-ins: clears the static state the plug-in stand-ins keep, for Engine.Reset.
namespace UnityEngine
{
	internal static class Services
	{
		internal static void Reset()
		{
			Physics.Reset();
			EasyTouch.Reset();
			DialogManager.Reset();
			Prime31.FacebookAndroid.Reset();
		}
	}
}
