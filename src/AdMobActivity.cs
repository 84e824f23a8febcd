/*
 * Forwards ad control and device queries to static methods of one Java class through Unity's
 * Android bridge. Every method goes through GetPluginClass, so they all share the same class
 * handle, and each returns whatever the matching Java method returns.
 */
using UnityEngine;
public class AdMobActivity {

	private static AndroidJavaClass s_PluginClass = null;

	private static AndroidJavaClass GetPluginClass()
	{
		// The Java class handle is made once and kept, so calls each frame make no new native
		// references.
		if (s_PluginClass == null) {
			s_PluginClass = new AndroidJavaClass("jp.co.talroto.AdmobJava.AdmobController");
		}
		return s_PluginClass;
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
		return GetPluginClass ().CallStatic<int> ("mannerMode");
	}
	// 使用可能メモリ
	public static int AvailMem()
	{
		// AvailMem, Threshold and LowMemory each make their own Java call, so values read one
		// after another may come from different moments.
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

	public static bool FileCopy(string fName)
	{
		return GetPluginClass().CallStatic<bool>("FileCopy",fName);
	}
}
