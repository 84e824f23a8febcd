using System;
using UnityEngine;

//数学常用方法
public class MathUtil
{
	public MathUtil ()
	{
	}
	
	//产生随机整数
	public static int generateRandumInt()
	{
		System.Random r = new System.Random();
		int a = r.Next();
		return a;
	}
	public static int generateRandumInt(int max)
	{
		// Range excludes max: 0 to max-1.
		int a =  UnityEngine.Random.Range (0,max);
		return a;
	}	
	public static int generateRandumInt(int min,int max)
	{
		System.Random r = new System.Random();
		// Next also excludes max; min equal to max gives min.
		int a = r.Next(min,max);
		return a;
	}
}
