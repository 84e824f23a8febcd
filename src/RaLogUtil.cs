/*
 * Passes debug messages to Debug.Log, which in this build writes them to standard output.
 */
using UnityEngine;

public class RaLogUtil {
	
	//デバッグログ出力
	public static void debugLog(string msg){
		Debug.Log(msg);
	}
}
