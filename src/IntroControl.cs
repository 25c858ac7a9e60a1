/*
 * Runs a timed intro: after 1.2 seconds it swaps the company panel for the game image panel and
 * starts loading the UIMain scene asynchronously; afterwards it only resets its timer each second.
 */
using UnityEngine;

[System.Serializable]
public class IntroControl : MonoBehaviour {
	// Config
	public GameObject panelKakao;		// kakao game object
	public GameObject panelCompany;		// company game object
	public GameObject panelGameImage;		// game image object
	// Value
	private float introTime = 0;
	private int state = 0;
	
	public virtual void  Start (){
		introTime = 0;
		state = 0;
	}
	
	public virtual void  Update (){
		introTime += Time.deltaTime;
		if (state == 0) {
			if (introTime >= 1.2f) {
				// If either panel is unassigned, the swap and scene load never happen.
				if (panelCompany != null && panelGameImage != null) {
					panelCompany.SetActive(false);
					panelGameImage.SetActive(true);
					introTime = 0;
					state = 1;
					Application.LoadLevelAsync("UIMain");
				}
			}
		}
		else {
			if (introTime >= 1) {
				introTime = 0;
				state = 1;
			}
		}
		
	}
}
