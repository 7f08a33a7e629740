/*
 * Holds global tuning constants and random helpers that return whole numbers within inclusive
 * bounds.
 */
using System;
using UnityEngine;

public class GlobalSettings
{
	public static float zAttackConstant = 0.6f;
	public static float xAttackConstant = 3.0f;
	
	public static int GetRandom(int maximum)
	{
		return GetRandom(maximum, 0);
	}
	
	/// <summary>
	/// Draws from 1 to maximum and draws again recursively whenever the result equals lastNumber.
	/// With the default lastNumber of 0 no redraw happens, and a maximum of 1 returns 1 straight
	/// away.
	/// </summary>
	public static int GetRandom(int maximum, int lastNumber)
	{
		if(maximum == 1)
			return 1;
		
		int number = 0;
		do
		{
			number = UnityEngine.Random.Range(1, maximum+ 1);
		}while(number > maximum);
		
		if(number == lastNumber)
			return GetRandom(maximum, lastNumber);
		
		return number;
	}
	
	public static int GetRandomRange(int minimum, int maximum)
	{
		if(maximum == minimum)
			return maximum;
		
		int number = 0;
		do
		{
			// The draw covers minimum-1 to maximum, and the loop rejects minimum-1, so the result
			// lies from minimum to maximum inclusive.
			number = UnityEngine.Random.Range(minimum - 1, maximum+ 1);
		}while(number > maximum || number < minimum);
		
		return number;
	}
}
