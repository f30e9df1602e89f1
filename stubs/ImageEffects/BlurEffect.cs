// Stand-in for Unity Standard Assets' BlurEffect image effect: keeps the blur settings; no image is blurred.
using UnityEngine;

public class BlurEffect : MonoBehaviour
{
	public int iterations = 3;
	public float blurSpread = 0.6f;
}
