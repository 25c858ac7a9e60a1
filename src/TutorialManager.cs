using UnityEngine;
using System.Collections;

[System.Serializable]
public class TutorialManager : MonoBehaviour {

	[System.NonSerialized]
	public static TUTORIAL_STATE tutorialState = TUTORIAL_STATE.INTRO;

	public float introDisplayMessageTime = 3.0f;

	public float outroDiplayMessageTime = 3.0f;
	public float disapperDelayTime = 1.0f;


	public GameObject introUI;
	public GameObject moveLeftUI;
	public GameObject moveRightUI;
	public GameObject jumpUI;
	public GameObject slidingUI;
	public GameObject powerDashUI;
	public GameObject helmetUI;
	public GameObject outroUI;

	public GameObject progressUI;
	public GameObject skipUI;


	bool isTutorialStart = false;

	bool isMoveLeft = false;
	bool isMoveRight = false;
	bool isJump = false;
	bool isSliding = false;
	bool isPowerDash = false;
	bool isHelmet = false;
	bool isOutro = false;
	bool isSkip = false;

	bool isMoveLeftEnd = false;
	bool isMoveRightEnd = false;
	bool isJumpEnd = false;
	bool isSlidingEnd = false;
	bool isPowerDashEnd = false;
	bool isHelmetEnd = false;
	bool isOutroEnd = false;

	bool isLoadGame = false;
	float loadDelayTime = 0;
	
	// Use this for initialization
	public virtual void Start () {
		tutorialState = TUTORIAL_STATE.INTRO;
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if(Input.GetKeyUp(KeyCode.Escape)) 
		{
			Application.Quit();
		}

		if(isLoadGame)
		{
			loadDelayTime += Time.deltaTime;

			if(loadDelayTime > 1.5f)
			{
				if(ComData.replayTutorial == false) Application.LoadLevel("MainGame");
				else 
				{
					ComData.replayTutorial = false;
					Application.LoadLevel("UIMain");
				}

				isLoadGame = false;
				loadDelayTime = 0;
			}
		}

		switch(tutorialState)
		{
			case TUTORIAL_STATE.INTRO: ProcessIntro(); break;
			case TUTORIAL_STATE.LEFT: ProcessMoveLeft(); break;
			case TUTORIAL_STATE.RIGHT: ProcessMoveRight(); break;
			case TUTORIAL_STATE.JUMP: ProcessJump(); break;
			case TUTORIAL_STATE.SLIDING: ProcessSliding(); break;
			case TUTORIAL_STATE.DASH: ProcessPowerDash(); break;
			case TUTORIAL_STATE.HELMET: ProcessHelmet(); break;
			case TUTORIAL_STATE.OUTRO: ProcessOutro(); break;
			case TUTORIAL_STATE.LOAD:
			{
				if(isLoadGame == false)
				{
					isLoadGame = true;
					loadDelayTime = 0;
					SetCompleteValue(1);
				}
			}
			break;
		}
	}

	public virtual void ProcessIntro()
	{
		if(isTutorialStart == false)
		{
			DisplayIntroMessageUI();

			isTutorialStart = true;
		}

		if(isActiveUI(introUI) == false) tutorialState = TUTORIAL_STATE.START;
	}
	
	public virtual void ProcessMoveLeft()
	{
		if(isActiveUI(moveLeftUI) == false) 
		{
			ActiveUI(moveLeftUI);
			isMoveLeftEnd = false;
		}

		if(isMoveLeftEnd) 
		{
			InactiveUI(moveLeftUI);
			tutorialState = TUTORIAL_STATE.START;
		}
	}
	
	public virtual void ProcessMoveRight()
	{
		if(isActiveUI(moveRightUI) == false) 
		{
			ActiveUI(moveRightUI);
			isMoveRightEnd = false;
		}

		if(isMoveRightEnd) 
		{
			InactiveUI(moveRightUI);
			tutorialState = TUTORIAL_STATE.START;
		}
	}
	
	public virtual void ProcessJump()
	{
		if(isActiveUI(jumpUI) == false) 
		{
			ActiveUI(jumpUI);
			isJumpEnd = false;
		}
		
		if(isJumpEnd) 
		{
			InactiveUI(jumpUI);
			tutorialState = TUTORIAL_STATE.START;
		}
	}
	
	public virtual void ProcessSliding()
	{
		if(isActiveUI(slidingUI) == false) 
		{
			ActiveUI(slidingUI);
			isSlidingEnd = false;
		}
		
		if(isSlidingEnd) 
		{
			InactiveUI(slidingUI);
			tutorialState = TUTORIAL_STATE.START;
		}
	}

	public virtual void ProcessPowerDash()
	{
		if(isActiveUI(powerDashUI) == false) 
		{
			ActiveUI(powerDashUI);
			isPowerDashEnd = false;
		}
		
		if(isPowerDashEnd) 
		{
			InactiveUI(powerDashUI);
			tutorialState = TUTORIAL_STATE.START;
		}
	}

	public virtual void ProcessHelmet()
	{
		if(isActiveUI(helmetUI) == false) 
		{
			ActiveUI(helmetUI);
			isHelmetEnd = false;
		}
		
		if(isHelmetEnd) 
		{
			InactiveUI(helmetUI);
			tutorialState = TUTORIAL_STATE.START;
		}
	}
	
	public virtual void ProcessOutro()
	{					
		if(isActiveUI(outroUI) == false) 
		{
			ActiveUI(outroUI);
			tutorialState = TUTORIAL_STATE.END;
		}
	}

	public virtual void DisplayIntroMessageUI()
	{				
		if(introUI != null && introUI.activeSelf == false) introUI.SetActive(true);				
	}
	
	public virtual void DisplayOutroMessageUI()
	{
		if(outroUI != null && outroUI.activeSelf == false) outroUI.SetActive(true);						
	}

	public virtual void ActiveUI(GameObject obj)
	{
		if(obj != null && obj.activeSelf == false) obj.SetActive(true);
	}

	public virtual void InactiveUI(GameObject obj)
	{
		if(obj != null && obj.activeSelf) obj.SetActive(false);
	}

	public virtual bool isActiveUI(GameObject obj)
	{
		if(obj != null && obj.activeSelf) return true;

		return false;
	}

	public virtual IEnumerator EndTutorial()
	{
		yield return new WaitForSeconds(disapperDelayTime);

		switch(tutorialState)
		{
		case TUTORIAL_STATE.LEFT: isMoveLeftEnd = true; break;
		case TUTORIAL_STATE.RIGHT: isMoveRightEnd = true; break;
		case TUTORIAL_STATE.JUMP: isJumpEnd = true; break;
		case TUTORIAL_STATE.SLIDING: isSlidingEnd = true; break;
		case TUTORIAL_STATE.DASH: isPowerDashEnd = true; break;
		case TUTORIAL_STATE.HELMET: isHelmetEnd = true; break;
		case TUTORIAL_STATE.OUTRO: isOutroEnd = true; break;
		}
	}

	public virtual void SetCompleteValue(int val)
	{
		PlayerPrefs.SetInt("TutorialComplete", val);
	}

	public virtual void TutorialSkip()
	{		
		isSkip = true;
		Camera.main.SendMessage("FadeOut", SendMessageOptions.DontRequireReceiver);
		tutorialState = TUTORIAL_STATE.LOAD;
	}
}
