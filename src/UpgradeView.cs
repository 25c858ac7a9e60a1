/*
 * Shows an upgrade's current and next values as label text and its progress on a slider, skipping
 * any unassigned widget.
 */
using UnityEngine;

[System.Serializable()]
public class UpgradeView : MonoBehaviour{
	public	UILabel				currentData;
	public	UILabel				nextData;
	public	UISlider			progressbar;

	public virtual void Start (){
	}
	
	public virtual void Update (){
	}

	public virtual void setCurrentData(float val){
		if(currentData != null)
			currentData.text = val.ToString();   
	}

	public virtual void setNextData(float val){
		if(nextData != null)
			nextData.text = val.ToString();   
	}

	public virtual void setSlider(float val){
		if(progressbar == null) return;
		
		// Values outside 0..1 are clamped, so 1.3 shows full and -0.2 shows empty.
		if(val >= 1)	progressbar.sliderValue = 1;
		else if(val <= 0)	progressbar.sliderValue = 0;
		else progressbar.sliderValue = val;
	}
}
