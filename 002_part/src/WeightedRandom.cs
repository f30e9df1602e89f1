/*
 * Get averages weight uniform draws from one shared generator, so larger weights cluster results
 * nearer 0.5; zero weight yields NaN.
 */
using System;
using Random = System.Random;


[System.Serializable]
public class WeightedRandom {
	[System.NonSerializedAttribute]
	private static System.Random rnd = new System.Random();
	
	public static float Get(int weight){
		double total = 0.0;
		
		for(int i = 0; i < weight; i++) {
			var r = rnd.NextDouble();
			total += r;
		}
		
		return (float)(total / weight);
	}
}
