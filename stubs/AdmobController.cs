// Stand-in of the game's AdMob Java plugin jp.co.talroto.AdmobJava.AdmobController: not the
// plugin and no ad service, only the static methods that AdMobActivity calls through
// AndroidJavaClass. No ad is served; the device's figures come from this machine.
using System;
using System.IO;

namespace jp.co.talroto.AdmobJava
{
	public class AdmobController
	{
		private const long MB = 1024 * 1024;

		private static string s_AdsKey;

		// Whether ads are shown, switched by startAds and stopAds.
		public static bool adsShown{ private set; get; }

		// The device's ringer mode; Android's normal mode is 2.
		public static int ringerMode = 2;

		// Where FileCopy reads the bundled files and where it writes them.
		public static string assetsPath = Path.Combine( Directory.GetCurrentDirectory(), "assets" );
		public static string dataPath = Path.Combine( Directory.GetCurrentDirectory(), "data" );

		public static void initAds( string key ){
			s_AdsKey = key;
		}

		public static string getAdsKey(){
			return s_AdsKey;
		}

		public static void startAds(){
			adsShown = true;
		}

		public static void stopAds(){
			adsShown = false;
		}

		public static int mannerMode(){
			return ringerMode;
		}

		public static int AvailMem(){
			GCMemoryInfo info = GC.GetGCMemoryInfo();
			return (int)( ( info.TotalAvailableMemoryBytes - info.MemoryLoadBytes ) / MB );
		}

		// The free memory under which the runtime counts the load as high.
		public static int Threshold(){
			GCMemoryInfo info = GC.GetGCMemoryInfo();
			return (int)( ( info.TotalAvailableMemoryBytes - info.HighMemoryLoadThresholdBytes ) / MB );
		}

		public static bool LowMemory(){
			return AvailMem() <= Threshold();
		}

		public static bool FileCopy( string fName ){
			string src = Path.Combine( assetsPath, fName );
			if( !File.Exists( src ) ){
				return false;
			}
			Directory.CreateDirectory( dataPath );
			File.Copy( src, Path.Combine( dataPath, fName ), true );
			return true;
		}
	}
}
