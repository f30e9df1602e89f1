/*
 * Coroutine helper that counts a label from start to end over a duration, writing "heading value"
 * each frame.
 */
using System.Collections;

[System.Serializable]
public class LabelAnimation : UnityEngine.MonoBehaviour {
	public LabelAnimation () {	
	}
	
	public static IEnumerator CountTo(int start, int end, float duration, tk2dTextMesh label, string heading) {
            float elapsedTime = 0;
         
            while (elapsedTime < duration) {
               	elapsedTime += UnityEngine.Time.deltaTime;
                // The fraction reaches or passes 1 on the last frame and Lerp clamps it, so the
                // final frame shows end. A duration of 0 or less never enters the loop.
                int labelValue = (int)UnityEngine.Mathf.Lerp ( start, end, elapsedTime / duration );
                label.text = string.Format("{0} {1}", heading, labelValue.ToString());
                yield return null;
            }
    }
}
