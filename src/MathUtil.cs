/*
 * Random integer helpers: two overloads share one System.Random, while the max-only overload uses
 * Unity's generator; upper bounds are exclusive.
 */
using System;
using UnityEngine;

//数学常用方法
public class MathUtil
{
	// 一つの乱数生成器を使い回す（続けて作ると同じ時刻の種になり、同じ値が続くため）
	private static System.Random s_Random = new System.Random();

	public MathUtil ()
	{
	}
	
	//产生随机整数
	public static int generateRandumInt()
	{
		return s_Random.Next();
	}
	public static int generateRandumInt(int max)
	{
		return UnityEngine.Random.Range (0,max);
	}	
	public static int generateRandumInt(int min,int max)
	{
		return s_Random.Next(min,max);
	}
}
