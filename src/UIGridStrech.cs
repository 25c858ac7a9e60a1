/*
 * Runs once on Start to fit this object to the screen. It multiplies the transform's x and y scale
 * by the ratio of the NGUI active size to baseWidth and baseHeight, and scales the optional
 * panel's clip range the same way. A zero base size leaves both ratios at 1.
 */
using UnityEngine;

[System.Serializable]
public class UIGridStrech : MonoBehaviour
{
	
	/// <summary>
	/// 기준 넓이
	/// </summary>
	public float baseWidth;
	
	/// <summary>
	/// 기준 높이
	/// </summary>
	public float baseHeight;
	
	public UnitStrechStyle style = UnitStrechStyle.Filled;
	public UIPanel panel;
	private UIRoot uiRoot;
	
	
	private float ratioWidth = 1;
	private float ratioHeight = 1;
	
	/// <summary>
	/// 초기화를 한번만 진행 하는 부분. 요기서 사이즈를 조절한다
	/// </summary>
	public virtual void Start ()
	{
		uiRoot = NGUITools.FindInParents<UIRoot> (gameObject);
		
		float pixelSize = UIRoot.GetPixelSizeAdjustment (this.gameObject);
		float activeHeight = uiRoot.activeHeight;
		float activeWidth = pixelSize * Screen.width;
		
		if (baseWidth != 0 && baseHeight != 0) {
			if (this.style == UnitStrechStyle.Filled) {
				ratioWidth = activeWidth / baseWidth;
				ratioHeight = activeHeight / baseHeight;
			} else {
				
				float tempWidthRatio = activeWidth / baseWidth;
				float tempHeightRatio = activeHeight / baseHeight;
				
				// Non-Filled styles use the smaller ratio on both axes to keep proportions. Active
				// 1280x720 against base 960x640 gives 1.33 and 1.125, so both axes become 1.125.
				if (tempWidthRatio <= tempHeightRatio) {
					ratioWidth = tempWidthRatio;
					ratioHeight = tempWidthRatio;
				} else {
					ratioWidth = tempHeightRatio;
					ratioHeight = tempHeightRatio;
				}
			}
		}
		
		this.transform.localScale = new Vector3 (transform.localScale.x * ratioWidth, transform.localScale.y * ratioHeight, transform.localScale.z);
		
		if (panel != null) {
			Vector4 v = panel.clipRange;		
			panel.clipRange = new Vector4 (v.x * ratioWidth, v.y * ratioHeight, v.z * ratioWidth, v.w * ratioHeight);
		}
	}
}
