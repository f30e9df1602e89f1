/*
 * Moves a slider transform vertically inside a box collider so that its height tracks currentValue
 * between minValue and maxValue. The position is clamped to the range, but the stored value is
 * not.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class PositionSlider : MonoBehaviour {
	public float _currentValue = 0;
	public float maxValue;
	public float minValue;
	public BoxCollider slidingBounds;
	public Transform slider;
	
	private float yOffset;
	
	public virtual void Update() {
		if(Application.isEditor) {
			// While running in the editor, this recomputes each frame so that inspector edits show
			// immediately. maxValue must differ from minValue, or the division yields an infinite
			// value.
			float uPerUnit = slidingBounds.size.y / (maxValue - minValue);
			// This simplifies to size.y/2 − center.y, so the final y runs from the box bottom at
			// minValue to the box top at maxValue. For example, with height 10, center 0 and range
			// 0–100, a value of 25 gives 2.5 − 5 = −2.5.
			yOffset = (-(slidingBounds.center.y / (slidingBounds.size.y / 2) / 2) + 0.5f) * slidingBounds.size.y;
			float relative = uPerUnit * (Mathf.Clamp(currentValue, this.minValue, this.maxValue) - this.minValue);
			slider.localPosition = new Vector3(
				slider.localPosition.x,
				relative,
				slider.localPosition.z
			);
			float offsetRelative2 = slider.localPosition.y - yOffset;
			slider.localPosition = new Vector3(
				slider.localPosition.x,
				offsetRelative2,
				slider.localPosition.z
			);
		}
	}
	
	public virtual void Start() {
		yOffset = (-(slidingBounds.center.y / (slidingBounds.size.y / 2) / 2) + 0.5f) * slidingBounds.size.y;
	}
	
	public virtual float currentValue {
		get {
			return _currentValue;
		} set {
			// The setter relies on yOffset from Start or an editor Update. Before either has run,
			// yOffset is 0 and the slider is not shifted.
			_currentValue = value;
			float uPerUnit = slidingBounds.size.y / (maxValue - minValue);
			float relative = uPerUnit * (Mathf.Clamp(currentValue, this.minValue, this.maxValue) - this.minValue);
			slider.localPosition = new Vector3(
				slider.localPosition.x,
				relative,
				slider.localPosition.z
			);
		
			float offsetRelative2 = slider.localPosition.y - yOffset;
			slider.localPosition = new Vector3(
				slider.localPosition.x,
				offsetRelative2,
				slider.localPosition.z
			);
		}
	}
}
