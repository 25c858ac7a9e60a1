using UnityEngine;
using System.Collections;
using UnityScript.Lang;

//색상 변경시 쓰기위한 클래스.
[System.Serializable]
public class MetrialColorInfo {
	public Transform target = null;		//타겟 오브젝트.
	public Color color = Color.white;	//타겟 오브젝트의 기본 색.
}

//알림 타입별 on, off 구분.
[System.Serializable]
public class AlertInfo {
    public ALERT_TYPE alertType = ALERT_TYPE.NONE;
    public bool alertOn = false;

    public AlertInfo(ALERT_TYPE type, bool isAlert) {
        alertType = type;
        alertOn = isAlert;
    }
}

//아이템 별로 화면에 발동 여부를 알리는 기능은 여기에 있음.
// 1. 여러개의 아이템 사용시 화면에서 그 아이템들을 켜고 끄고 하지 않도록.
// 2. 여러개의 아이템 사용시 사용 순서에 따라 먼저 알림.
// 3. 쿨타임 종료후에 지속시간이 남아 있는지 확인.
//=> OnOff 코루틴 방식을 업그레이드해서 컨트롤 시스템을 셋팅해서 사용중.
//플레이어가 바뀔경우 이 스크립트를 캐릭터들 마다 돌아가며 맞춰줘야됨. (게임씬에서 캐릭터 변경으로 가능해짐)경고할것!
[System.Serializable]
public class AlertNotice : MonoBehaviour {

	public GameObject target;			//플레이어.
	public Color alertOnColor = Color.white;	//알림시 바꿀 하이라이트 색상.
	public float alertChangeTime = 0.5f;		//깜박임 시간 간격.
	
	private float alertStartTime = 0.0f;			//알림 체크 시간.
	private bool isStartAlert = false;			//알림이 켜 있는지.
	private int alertState = 0;						//알림 상태 체크.
	private Array metrialObjects;					//하이라이트를 바꿀 플레이어의 오브젝트.
	private int callCount = 0;
	
	private AlertInfo alertHelmet;					//아이템별 on, off 확인.
	private AlertInfo alertShield;
	private AlertInfo alertDash;
	
	public void Awake() {
	    metrialObjects = new Array();
    }
    
	public void Start() {
		alertHelmet = new AlertInfo(ALERT_TYPE.HELMET, false);
		alertShield = new AlertInfo(ALERT_TYPE.SHIELD, false);
		alertDash = new AlertInfo(ALERT_TYPE.DASH, false);
	}

    //아이템 켜기.
    public void AlertOn(ALERT_TYPE type) {
        switch (type) {
            case ALERT_TYPE.HELMET:
                if (alertHelmet != null) alertHelmet.alertOn = true;
                break;
            case ALERT_TYPE.SHIELD:
                if (alertShield != null) alertShield.alertOn = true;
                break;
            case ALERT_TYPE.DASH:
                if (alertDash != null) alertDash.alertOn = true;
                break;
        }

        //알림 코루틴 중복체크.
		if(!IsInvoking("SetAlert")) InvokeRepeating("SetAlert", 0.01f, alertChangeTime * 2);
	}

    //아이템 끄기.
    public void AlertOff(ALERT_TYPE type) {
        switch (type) {
            case ALERT_TYPE.HELMET:
                if (alertHelmet != null) alertHelmet.alertOn = false;
                break;
            case ALERT_TYPE.SHIELD:
                if (alertShield != null) alertShield.alertOn = false;
                break;
            case ALERT_TYPE.DASH:
                if (alertDash != null) alertDash.alertOn = false;
                break;
        }

        //다 꺼졌는지 확인.
        if (alertHelmet.alertOn == false && alertShield.alertOn == false && alertDash.alertOn == false) {
            // Colours are restored before cancelling so the model never stays in the highlight
            // colour after the last item ends.
            ResetColor();
            CancelInvoke("SetAlert");
        }
	}
	
	//플레이어가 바뀔때마다 분해 보여지는 종류가 다르기 때문에 체크해줘야함.
	public void AlerChangeMetrial() {
            // A fresh list is built so renderers of the previous player are never recoloured.
            if (metrialObjects != null) metrialObjects = null;
    		metrialObjects = new Array();
    		SearchTargetMetrials();
	}
	
    //알림이 켜져 있는 동안 계속 깜빡이도록 하는 코루틴.
	public IEnumerator DoCheck() {
		float waitTime = alertChangeTime;

		while(isStartAlert == true) {
			if(alertState == 0) ChangeMetrialColor();
			else ResetColor();
			
			yield return new WaitForSeconds(waitTime);
			// Toggling after the wait means each DoCheck pass alternates highlight and original
			// colour, one change per alertChangeTime.
			alertState ^= 1;
		}
	}
	
	//아이템 켜질때 깜빡이도록 코루틴
	public IEnumerator DoAlert() {
		float waitTime = alertChangeTime;
		
		//서로 왔다갔다 하면서 Alert 상태전환.
		if(alertState == 0) ChangeMetrialColor();
		else ResetColor();
		
		yield return new WaitForSeconds(waitTime);
		// SetAlert repeats every alertChangeTime * 2, so with 0.5 each run flips the state once
		// per second, e.g. highlight at 0.01s, restore at 1.01s.
		alertState ^= 1;
	}
	
	public void SetAlert() {
		StartCoroutine("DoAlert");
	}
	
	public void SetPlayerMetrials(GameObject targetObject) {
	    // Falls back to the object tagged Player only while no moto or character is selected and
	    // no target is given.
	    if (ComData.selectedMoto == null || ComData.selectedCharacter == null) {
	        if (targetObject == null) {
                target = GameObject.FindWithTag("Player");
                SearchTargetMetrials();
                return;
            }
        }
        
		if(targetObject == null) return;
		
		// Clears first so repeated calls do not store the same renderer twice.
		metrialObjects.Clear();
		
		Transform[] objectList = targetObject.GetComponentsInChildren<Transform>();
		foreach(Transform obj in objectList) {
			if(obj.renderer != null) {
				MetrialColorInfo temp = new MetrialColorInfo();
				if(temp != null) {
					temp.target = obj;
					// Records the colour at scan time; scanning while highlighted would store the
					// highlight as the original.
					temp.color = obj.renderer.material.color;
					metrialObjects.Add(temp);
				}
			}
		}
	}
	
	private void SearchTargetMetrials() {
		// Appends without clearing, so callers must empty metrialObjects first.
		Transform[] objectList = target.GetComponentsInChildren<Transform>();
		foreach(Transform obj in objectList) {
			if(obj.renderer != null) {
				MetrialColorInfo temp = new MetrialColorInfo();
				if(temp != null) {
					temp.target = obj;
					temp.color = obj.renderer.material.color;
					metrialObjects.Add(temp);
				}
			}
		}
	}
	
	private void ChangeMetrialColor() {
		for(int i = 0; i < metrialObjects.length; i++) {
			MetrialColorInfo info = metrialObjects[i] as MetrialColorInfo;
			if(info != null && info.target != null) info.target.renderer.material.color = alertOnColor;
		}
	}
	
	private void ResetColor() {
		for(int i = 0; i < metrialObjects.length; i++) {
			MetrialColorInfo info = metrialObjects[i] as MetrialColorInfo;
			if(info != null && info.target != null) info.target.renderer.material.color = info.color;
		}
	}
}
