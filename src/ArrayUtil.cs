/*
 * Helpers for numeric arrays: parse comma-separated text into int or float arrays, add two arrays
 * element by element when their lengths may differ, find a NodeObject by name, and negate two
 * components of a translation. Results typed System.Array must be cast back to int[] or float[] by
 * callers.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Globalization;

public class ArrayUtil : MonoBehaviour {

	/// <summary>
	/// 文字列の数値リストを数値に変換する
	/// </summary>
	/// <returns>数値に変換したリスト</returns>
	/// <param name="value">変換対象</param>
	public static System.Array convertNumberArray(string value,string name){
		// Split keeps empty entries, so "1,,2" or an empty string gives an empty token that Parse
		// rejects with a FormatException.
		string[] temp = value.Split (',');
		int length = temp.Length;
		// Any name other than "int" selects the float branch.
		if (name == "int") {
			int[] resultList = new int[length];
			for(int i = 0; i < temp.Length ; i++){
				resultList[i] = int.Parse(temp[i]);
			}
			return resultList;
		} else {
			float[] resultList = new float[length];
			for(int i = 0; i < temp.Length ; i++){
				// InvariantCulture makes "1.5" parse with a dot whatever the device locale.
				resultList[i] = float.Parse(temp[i], CultureInfo.InvariantCulture);
			}
			return resultList;
		}
	}

	/// <summary>
	/// intの加算配列処理
	/// </summary>
	/// <returns>The addition.</returns>
	/// <param name="one">One.</param>
	/// <param name="two">Two.</param>
	public static System.Array arrayAddition(int[] one,int[] two){
		int number = 0;
		int remainder = 0;
		// number is the shorter length and remainder the extra count; lengths 3 and 5 give number
		// 3, remainder 2, result length 5.
		if (one.Length < two.Length) {
			number = one.Length;
			remainder = two.Length - one.Length;
		} else {
			number = two.Length;
			remainder = one.Length-two.Length;
		}
		int[] resultList = new int[number + remainder];
		for (int i = 0; i < number; i++) {
			resultList[i] = one[i] + two[i];
		} 

		// The tail of the longer array is copied unchanged: [1,2] plus [10,20,30] gives
		// [11,22,30].
		if (one.Length < two.Length) {
			for (int i = 0; i < remainder; i++) {
				resultList[number + i] = two[number + i];
			}
		} else {
			for (int i = 0; i < remainder; i++) {
				resultList[number + i] = one[number + i];
			}
		}
		return resultList;
	}

	/// <summary>
	/// floatの加算配列処理
	/// </summary>
	/// <returns>The addition.</returns>
	/// <param name="one">One.</param>
	/// <param name="two">Two.</param>
	public static System.Array arrayAddition(float[] one,float[] two){
		int number = 0;
		int remainder = 0;
		if (one.Length < two.Length) {
			number = one.Length;
			remainder = two.Length - one.Length;
		} else {
			number = two.Length;
			remainder = one.Length-two.Length;
		}
		float[] resultList = new float[number + remainder];
		for (int i = 0; i < number; i++) {
			resultList[i] = one[i] + two[i];
		} 
		
		if (one.Length < two.Length) {
			for (int i = 0; i < remainder; i++) {
				resultList[number + i] = two[number + i];
			}
		} else {
			for (int i = 0; i < remainder; i++) {
				resultList[number + i] = one[number + i];
			}
		}
		return resultList;
	}

	/// <summary>
	/// 配列から指定したノードオブジェクトを取得
	/// </summary>
	/// <returns>The node object.</returns>
	/// <param name="nodeObjectArray">Node object array.</param>
	/// <param name="targetName">Target name.</param>
	public static NodeObject getNodeObject(ArrayList nodeObjectArray, string targetName){
		// foreach casts each element to NodeObject, so any other element type throws; the first
		// name match wins, and null means none matched.
		foreach (NodeObject nd in nodeObjectArray) {
			if(nd.objectName.Equals(targetName)){
				return nd;
			}
		}
		return null;
	}

	public static float[] convertTranslation(float[] translation){
		// The given array is changed in place and returned, and it must have at least three
		// elements.
		translation[1] = -1f * translation[1];
		translation[2] = -1f * translation[2];
		return translation;
	}
}
