using UnityEngine;

public class RandomScr {

	/// <summary>
	/// A whole number from min to max, both included.
	/// </summary>
	public int GetRnd(int min, int max){
		return Random.Range(min, max + 1);
	}
}
