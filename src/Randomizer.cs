/*
 * Hands out integers from a range in random order without repeats until the pool empties, then
 * refills it. GetRandom redraws once when a value equals the one it returned last, which can
 * happen right after a refill.
 */
using System;
using System.Collections;
using UnityEngine;

public class Randomizer
{
	ArrayList array;
	int minValue = -1;
	int maxValue = 1;
	int lastValue = -1;
	
	public Randomizer(int count)
	{
		minValue = 0;
		maxValue = count;
		Reset();
	}
	
	public Randomizer(int minValue, int maxValue)
	{
		this.minValue = minValue;
		this.maxValue = maxValue;
		Reset();
	}
	
	public void Reset()
	{
		array = new ArrayList();
		// An empty or reversed range yields a pool holding only 0.
		if (minValue < maxValue)
		{
			for(int i = minValue; i < maxValue; i++)
				array.Add(i);
		}
		else
			array.Add(0);
	}

	int getRandom()
	{
		int index = UnityEngine.Random.Range(0, array.Count);
		int value = (int)array[index];
		array.RemoveAt(index);
		if (array.Count < 1)
			Reset();
		return value;
	}

	public int GetRandom()
	{
		int value = getRandom();
		if (value == lastValue)
			value = getRandom();
		lastValue = value;
		return value;
	}
}
