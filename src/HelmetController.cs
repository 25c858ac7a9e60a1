using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class HelmetController : MonoBehaviour {
	// Config
	public bool canHelmetUse = true;						// Can use helmet item ?
	public bool canDoubleTab = true;						// Can use doubletab mode ?
	public bool canHelmetTestMode = false;					// for test
	public Transform helmetPrefab;							// Helmet character
	public float helmetPowerTime = 10.0f;					// Helmet power sustentation time
	public float helmetMoveSpeed = 10.0f;					// Helmet move speed
	public float tapDelayTime = 0.5f;						// Tap check delay time
	public ProgressController guiProgress;					// GUI progress display controller
	public Transform fxHelmetUse;							// helmet use fx
	public Transform fxHelmetCollision;						// helmet collision fx
	public SoundClip soundHelmetUse = new SoundClip();		// helmet sound use
	public SoundClip soundHelmetHit = new SoundClip();		// helmet sound hit
	// Value
	private Transform createdHelmet;		// created helmet object
	private bool isPlayHit = false;			// is play hitted sound
	private bool isHelmetMoving = false;	// Is helmet moving?
	private bool isDoubleTouch = false;		// check is already doubletouched
	private bool isDoubleTapMode = false;	// double tap mode
	private bool isPrevTapped = false;		// check prev tapped for multi touch
	private float curTime;
	private bool isMoveCombo = false;
	private int touchMoveDistance;
	private Vector2 touchStart;
	private bool isAlertOn = false;
	private bool isDead = false;
	// Static
	[NonSerialized]
	public static bool isHelmetMode = false;// Helmet mode

	/// <summary>
	/// Helmet mode is static and shared by every instance, so it is cleared here before any Start
	/// runs.
	/// </summary>
	public virtual void  Awake (){
		// Init control value
		SetHelmetDefaultTime();
		isHelmetMode = false;
	}
	
	
	/// <summary>
	/// Runs after Awake, so a character's helmet prefab replaces the inspector one before the first
	/// tap.
	/// </summary>
	public virtual void  Start (){
		SetCharacterHelmet(ComData.selectedCharacter);
	}
	
	
	/// <summary>
	/// On non-touch platforms the "DoubleTap" input button stands in for a real double tap.
	/// </summary>
	public virtual void  MoveNormal (){
		// Check for screen touches
		if(Input.GetButtonDown("DoubleTap")) {
			isDoubleTapMode = true;
		}
	}
	
	/// <summary>
	/// A tap counts only if the finger moves 20 pixels or less between Began and Ended; only the
	/// first touch is read.
	/// </summary>
	public virtual void  MoveSmart (){
		Touch _touch;
		Vector2 _touchPos;
		float _moveDistance;
		
		
		if (Input.touches.Length > 0) {
			// Get first touch
			_touch = Input.touches[0];
			// Check touch state
			if (_touch.phase == TouchPhase.Began) {	// On began touch
				// Save touch pos
				touchStart = _touch.position;
			}
			else if (_touch.phase == TouchPhase.Ended) {	// On end touch
				// Calc move distance
				_touchPos = _touch.position;
				// Example: start (100,100), end (110,112) gives about 15.6, which is still a tap.
				_moveDistance = (touchStart - _touchPos).magnitude;
				// Check move can distance ?
				if (_moveDistance <= 20) {	// No move
					// Check doubletap
					if (_touch.tapCount >= 2 && isPrevTapped == true) {	// is doubletab
						// Needs both tapCount of 2 or more and a previous tap, so one stray tap
						// cannot trigger the helmet.
						isDoubleTapMode = true;		// Do active double tap mode
						isPrevTapped = false;
					}
					else {	// is single tab
						isPrevTapped = true;		// For next double tap
						isDoubleTapMode = false;	// Do deactive double tap mode
					}
				}
				else {	// Move
					// A swipe resets the pair, so a tap then a swipe then a tap does not count as
					// a double tap.
					isPrevTapped = false;			// Cancel double tab check
					isDoubleTapMode = false;		// Do deactive double tap mode
				}
			}
		}
	}
	
	/// <summary>
	/// Input is ignored while dead or waiting, so no helmet can be used then.
	/// </summary>
	public virtual void  Update (){
		// On player dead
		if (GameManager.state == STATE.DEAD || GameManager.state == STATE.WAIT) return;
		
		// Check for helmet up enable
		if (canHelmetUse) {
			// Check for can double tap
			if (canDoubleTab) {
				// Check for double touch(Tap)
				if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
					// Check smart tap
					MoveSmart();
				}
				else {
					// Check normal tap
					MoveNormal();
				}
				// Helmet mode change
				if (isDoubleTapMode) {
					// The order matters: mode is set first, so CreateHelmet sees isHelmetMode and
					// spawns the prefab.
					ChangeHelmetMode();
					CreateHelmet();
					PlaySound(soundHelmetUse);
				}
			}
			// Check for helmet moving mode
			if (isHelmetMoving == true) {
				// Play sound
				if (!isPlayHit) {
					PlaySound(soundHelmetHit);
					isPlayHit = true;
				}
				// Move helmet
				MoveHelmet();
				// Relies on HelmetMove clearing its static flag once the helmet is far enough
				// away.
				if (HelmetMove.isMoving == false){
					isHelmetMoving = false;
					DestroyHelmet();
				}
			}
			else {
				// Removes a leftover helmet whenever the mode is off and nothing is flying.
				if (isHelmetMode == false) DestroyHelmet();
			}
		}
	}
	
	/// <summary>
	/// Only obstacles with these tags are absorbed; sliding under a BLOCK_PASS is not a hit.
	/// </summary>
	public virtual void  OnTriggerEnter (Collider other){
		if (isHelmetMode == false) return;
		
		switch (other.tag) {
		case "BLOCK_PASS": 
			if (MoveController.isSliding == true) return;
			break;
		case "BLOCK_KILL": 
		case "BH_KILL": 
			break;
		default: 
			return;
		}
		
		// Power dash and shield take priority, so the helmet is kept while either is active.
		if (PowerDashControl.isPowerDashMode == false && PlayerController.isShieldMode == false) {
			// Play hit fx
			FXPlay(fxHelmetCollision, new Vector3(0, 1.5f, 0));
			// Hit, destroy block
			Destroy(other.transform.parent.gameObject);
			// Make safe zone
			PlayerController.isSafeZone = true;
			// Dead
			isDead = true;
		}
	}
	
	
	/// <summary>
	/// Uses one item unless in test mode; a result of -1 means no item was left and nothing starts.
	/// </summary>
	public virtual void  ChangeHelmetMode (){
		if (isHelmetMode == false) {
			if (!canHelmetTestMode) {
				var _curItemCount = GameManager.SubtractItemCount(ItemSkillType.HELMET);
				// Check remain item count & Drop item count
				if (_curItemCount > -1) {
					isHelmetMode = true;
					// Helmet mode invoke
					StartCoroutine(HelmetPowerUp(helmetPowerTime, _curItemCount));
					FXPlay(fxHelmetUse, Vector3.zero);
				}
				else {
					// No item left: clear the tap and keep double tap available
					isDoubleTapMode = false;
					return;
				}
			}
			else {
				isHelmetMode = true;
				// Helmet mode invoke
				StartCoroutine(HelmetPowerUp(helmetPowerTime, 0));
				FXPlay(fxHelmetUse, Vector3.zero);
			}
			// Process mission
			SendMessage("SendMessageToMission", "MissionHelmetUse", SendMessageOptions.DontRequireReceiver);
			// Double tap check off
			isDoubleTapMode = false;
			// Double tap can off
			canDoubleTab = false;
		}
	}
	
	
	/// <summary>
	/// Polls every frame until a crash is absorbed, then undoes the death flags set elsewhere that
	/// frame.
	/// </summary>
	public virtual IEnumerator  CheckHelmetMove (){
		// Wait for player death moment
		while(true) {
			if (isHelmetMode == true && isDead == true) break;
			yield return null;
		}
		// Prevent player dead processing
		PlayerController.isDead = false;
		TutorialPlayer.isDead = false;
		isDead = false;
		// Helmet powerup processing
		HelmetPowerUpDone();
	}
	
	public virtual void  DoHelmetMove (){
		StartCoroutine(CheckHelmetMove());
	}
	
	
	/// <summary>
	/// A null character or empty path keeps the prefab set in the inspector.
	/// </summary>
	public virtual void  SetCharacterHelmet (CharInfo charInfo){
		if (charInfo == null) return;
		if (String.IsNullOrEmpty(charInfo.helmetPath)) return;
		
		helmetPrefab = (Resources.Load(DataParser.ToResourcesPath(charInfo.helmetPath), typeof(Transform)) as Transform);
	}
	
	public virtual void  CreateHelmet (){
		if (canHelmetUse && isHelmetMode && helmetPrefab != null && createdHelmet == null) {
			createdHelmet = Instantiate(helmetPrefab, Vector3.zero, Quaternion.identity) as Transform;
			var head = GameObject.Find("Bip001 Head");
			if (head != null) {
				createdHelmet.parent = head.transform;
				createdHelmet.localPosition = Vector3.zero;
				// The fixed Euler angles line the prefab up with the "Bip001 Head" bone; if the
				// bone is missing the helmet stays at the origin.
				createdHelmet.localRotation = Quaternion.Euler(270, 90, 0);
				createdHelmet.localScale = Vector3.one;
			}
		}
	}
	
	/// <summary>
	/// Detaching from the head lets HelmetMove fly it away on its own.
	/// </summary>
	public virtual void  MoveHelmet (){
		if (createdHelmet != null && isHelmetMoving) {
			createdHelmet.parent = null;
			HelmetMove.isMoving = true;
		}
	}
	
	public virtual void  DestroyHelmet (){
		isHelmetMoving = false;
		if (createdHelmet != null) {
			Destroy(createdHelmet.gameObject);
			createdHelmet = null;
		}
	}
	
	// Set helmet default time
	public virtual void  SetHelmetDefaultTime (){
		// The bike's upgrade value wins; item data is stored in tenths, so 150 becomes 15 seconds.
		if (ComData.selectedMoto != null) helmetPowerTime = ComData.selectedMoto.getUpgradeValue(UpgradeType.HELMET);			// Use moto
		else if (ComData.itemInfo != null && ComData.itemInfo.Length > 0) {		// use item buff
			var _value = ItemInfoController.GetItemSkillValueFromType(ItemSkillType.HELMET, ComData.itemInfo);
			if (_value > 0) helmetPowerTime = (_value / 10.0f);
		}
	}
	
	// Helmet power up
	public virtual IEnumerator  HelmetPowerUp (float powerupTime, int count){
		float _charSkillValue;
		float _motoSkillValue;
		float _time;
		
		
		// Total time
		try {
			_charSkillValue = GameManager.charSkillValue.timeHelmet;
			_motoSkillValue = GameManager.motoSkillValue.timeHelmet;
		}
		catch (Exception) {
			_charSkillValue = 0;
			_motoSkillValue = 0;
		}
		// Example: 10 s with bonuses 0.2 and 0.1 gives 10 + 10 * 0.3 = 13 s.
		_time = powerupTime + powerupTime * (_charSkillValue + _motoSkillValue);
		
		// Starts the crash watcher whether or not the progress bar can be set up.
		Invoke("DoHelmetMove", 0.01f);
		// Show progress
		try {
			guiProgress.SetItemProgress((int)TIMER_TYPE.HELMET, _time, count);
		}
		catch (Exception) {
		}
		
		// Set alert
		isAlertOn = true;
		// Alert Off
		yield return new WaitForSeconds(_time - 3);
		if (isAlertOn == true) SendMessage("AlertOn", ALERT_TYPE.HELMET, SendMessageOptions.DontRequireReceiver);
	}
	
	// Power up done
	public virtual void  HelmetPowerUpDone (){
		float _charSkillValue;
		float _motoSkillValue;
		float _value;
		
		isHelmetMode = false;
		// Helmet moving mode
		isHelmetMoving = true;
		
		// Reuse time
		try {
			_charSkillValue = GameManager.charSkillValue.timeHelmetReuse;
			_motoSkillValue = GameManager.motoSkillValue.timeHelmetReuse;
		}
		catch (Exception) {
			_charSkillValue = 0;
			_motoSkillValue = 0;
		}
		// Integer data in tenths, with a default of 3 s when it is zero.
		_value = ItemInfoController.GetRequestValueFromType(ItemSkillType.HELMET, ComData.itemInfo) / 10;
		if (_value == 0) _value = 3f;
		// Example: 3 s with bonuses 0.2 and 0.1 gives 3 - 0.9 = 2.1 s of cooldown.
		var _time = (_value) - (_value * (_charSkillValue + _motoSkillValue));
		
		// Show progress
		try {
			guiProgress.DeleteItemProgress((int)TIMER_TYPE.HELMET, true);
			guiProgress.ReuseItemProgress((int)TIMER_TYPE.HELMET_REUSE, _time);
		}
		catch (Exception) {
			// Nothing
		}
		
		// Alert off
		SendMessage("AlertOff", ALERT_TYPE.HELMET, SendMessageOptions.DontRequireReceiver);
		isAlertOn = false;
	}
	
	// Power up reuse done
	public virtual void  HelemtPowerUpReuseDone (){
		// can use doubletab
		canDoubleTab = true;
		
		// Show progress
		try {
			guiProgress.DeleteItemProgress((int)TIMER_TYPE.HELMET_REUSE, false);
			var _count = GameManager.GetItemCount(ItemSkillType.HELMET);
			// The item slot is shown again only if items are left.
			if (_count > 0) guiProgress.DisplayItemProgress((int)TIMER_TYPE.HELMET, _count);
		}
		catch (Exception) {
			// Nothing
		}
		
	}
	
	// Set game object active
	public virtual IEnumerator  SetObjectActive (Transform objectTrans, bool isActive){
		// Toggles the parent, not the object, for one second and then reverts it.
		if (objectTrans != null) {
			objectTrans.parent.gameObject.SetActive(isActive);	
			yield return new WaitForSeconds(1.0f);
			objectTrans.parent.gameObject.SetActive(!isActive);
		}
	}
	
	// FXPlay
	public virtual void  FXPlay (Transform fx_name, Vector3 position){
		Transform _fxObj;
		
		
		if (fx_name != null) {
			_fxObj = Instantiate(fx_name, position, Quaternion.identity) as Transform;
			if (_fxObj != null) {
				_fxObj.parent = transform;
				_fxObj.localPosition = position;
				// ObjectDestroy is added so spawned effects clean themselves up.
				_fxObj.gameObject.AddComponent(typeof(ObjectDestroy));
			}
		}
	}
	
	// Sound Play
	public virtual void  PlaySound (AudioClip sndName, float volume){
		if (sndName != null) AudioSource.PlayClipAtPoint(sndName, transform.position, volume);
	}
	public virtual void  PlaySound (SoundClip sound){
		if (sound != null) sound.PlayClipAt(transform.position);
	}
}
