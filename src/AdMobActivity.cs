using UnityEngine;
public class AdMobActivity {

	private static AndroidJavaClass GetPluginClass()
	{
		// A new Java class handle is created on every call, so no plugin state is cached on the C#
		// side.
		return new AndroidJavaClass("jp.co.talroto.AdmobJava.AdmobController");
	}

	public static void initAds(string value)
	{
		GetPluginClass ().CallStatic ("initAds",value);
	}
	public static string getAdsKey()
	{
		return GetPluginClass ().CallStatic<string>("getAdsKey");
	}
	
	public static void startAds()
	{
		GetPluginClass ().CallStatic ("startAds");
	}
	public static void stopAds()
	{
		GetPluginClass ().CallStatic ("stopAds");
	}

	// - 共通メソッド -

	public static int mannerMode()
	{
		// The integer is passed through exactly as the plugin returns it. Its values are not
		// interpreted here.
		return GetPluginClass ().CallStatic<int> ("mannerMode");
	}
	// 使用可能メモリ
	public static int AvailMem()
	{
		return GetPluginClass ().CallStatic<int> ("AvailMem");
	}
	public static  int Threshold()
	{
		return GetPluginClass ().CallStatic<int> ("Threshold");
	}
	public static bool LowMemory()
	{
		return GetPluginClass().CallStatic<bool>("LowMemory");
	}

	/// <summary>
	/// The result is whatever success flag the plugin reports for copying the named file.
	/// </summary>
	public static bool FileCopy(string fName)
	{
		return GetPluginClass().CallStatic<bool>("FileCopy",fName);
	}
}
