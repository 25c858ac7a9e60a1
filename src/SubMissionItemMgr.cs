/*
 * Tracks progress for three sub-mission slots, numbered 1 to 3. Each slot has a type, a target and
 * an explanation. Added progress is clamped at the target, marks the slot complete and is written
 * to ComData.subMissionTable.currentMission. When all three are complete, missionCompletedAll is
 * set, and that flag gates LoadNextSubMission. Public methods dispatch on the slot number, ignore
 * other numbers, and return false or 0 for them. Reset clears both local and saved progress, while
 * Init and InitMissionCompleteValue clear only local values.
 */
using System;
using UnityEngine;


[System.Serializable]
public class SubMissionItemMgr
{
	// variables
	public int 				missionLevel;
	public SubMissionType 	missionType1;
	public int 				missionValue1;
	public string 			missionExplain1;
	
	public SubMissionType 	missionType2;
	public int 				missionValue2;
	public string 			missionExplain2;
	
	public SubMissionType 	missionType3;
	public int 				missionValue3;
	public string 			missionExplain3;
		
	private int 			completeValue1;
	private int 			completeValue2;
	private int 			completeValue3;
	
	private bool 			missionCompleted1;
	private bool 			missionCompleted2;
	private bool 			missionCompleted3;
	
	private bool 			missionCompletedAll;

	// constuctor
	public SubMissionItemMgr() {
		missionLevel 	= 1;
		missionType1	= SubMissionType.NONE;
		missionType2	= SubMissionType.NONE;
		missionType3	= SubMissionType.NONE;
	}

	// basic function
	public virtual void Init() {
		completeValue1 	= 0;
		completeValue2 	= 0;
		completeValue3 	= 0;
		
		missionCompleted1 = false;
		missionCompleted2 = false;
		missionCompleted3 = false;
		missionCompletedAll = false;
	}
	
	/// <summary>
	/// Zeroes local and saved progress for all slots. The completion flags are left as they are.
	/// </summary>
	public virtual void ResetCompleteValue() {
		ResetCompleteValue1();
		ResetCompleteValue2();
		ResetCompleteValue3();
	}
	
	public virtual void ResetCompleteValue( int type ) {
		if ( type == 1 )
			ResetCompleteValue1();
		else if ( type == 2 )
			ResetCompleteValue2();
		else if ( type == 3 )
			ResetCompleteValue3();
	}
	
	public virtual void InitMissionCompleteValue( int type ) {
		if ( type == 1 )
			InitCompleteValue1();
		else if ( type == 2 )
			InitCompleteValue2();
		else if ( type == 3 )
			InitCompleteValue3();
	}
	
	public virtual bool IsMissionComplete( int type ) {
		bool v = false;
		if ( type == 1 )
			v = GetMissionComplete1();
		else if ( type == 2 )
			v = GetMissionComplete2();
		else if ( type == 3 )
			v = GetMissionComplete3();
		
		return v;
	}
	
	public virtual int GetMissionCompleteValue( int type ) {
		int v = 0;
		if ( type == 1 )
			v = GetCompleteValue1();
		else if ( type == 2 )
			v = GetCompleteValue2();
		else if ( type == 3 )
			v = GetCompleteValue3();
		
		return v;
	}
	
	public virtual bool GetMissionCompleteAll( ) {
		return missionCompletedAll;
	}

	public virtual void AddMissionCompleteValue( int type, int addValue ) {
		if ( type == 1 )
			AddMissionCompleteValue1( addValue );
		else if ( type == 2 )
			AddMissionCompleteValue2( addValue );
		else if ( type == 3 )
			AddMissionCompleteValue3( addValue );
	}
	
	/// <summary>
	/// Runs only after all three slots are complete and a table exists. If the current mission is
	/// not the maximum, it calls AddCurrentMissionToNowComplete and then checkCurrentMission, in
	/// that order.
	/// </summary>
	public virtual void LoadNextSubMission() {
		if ( missionCompletedAll == false )
			return;

		if ( ComData.subMissionTable == null )
			return;

		SubMissionInfo missionTable = ComData.subMissionTable;
		if ( missionTable.currentMissionIsMax() == false ) {
			missionTable.AddCurrentMissionToNowComplete();
			missionTable.checkCurrentMission();
		}

	}
	
	/// <summary>
	/// Sets progress directly, with no clamping, no completion check and no save.
	/// </summary>
	public virtual void SetCompleteValue( int type, int val ) {
		if ( type == 1 )
			completeValue1 = val;
		else if ( type == 2 )
			completeValue2 = val;
		else if ( type == 3 )
			completeValue3 = val;
	}
	
	/// <summary>
	/// Marks the slot complete without changing its progress, then updates the all-complete flag.
	/// </summary>
	public virtual void SetMissionComplete( int type ) {
		if ( type == 1 )
			missionCompleted1 = true;
		else if ( type == 2 )
			missionCompleted2 = true;
		else if ( type == 3 )
			missionCompleted3 = true;
		
		if ( missionCompleted1 && missionCompleted2 && missionCompleted3 )
			missionCompletedAll = true;
	}
	
	// implement function
	private void InitCompleteValue1() {
		completeValue1 = 0;
	}

	private void InitCompleteValue2() {
		completeValue2 = 0;
	}

	private void InitCompleteValue3() {
		completeValue3 = 0;
	}
	
	private void ResetCompleteValue1() {
		completeValue1 = 0;
		ResetMissionCompleteValue( 1 );
	}
	
	private void ResetCompleteValue2() {
		completeValue2 = 0;
		ResetMissionCompleteValue( 2 );
	}
	
	private void ResetCompleteValue3() {
		completeValue3 = 0;
		ResetMissionCompleteValue( 3 );
	}

	private int GetCompleteValue1() {
		return completeValue1;
	}
	
	private int GetCompleteValue2() {
		return completeValue2;
	}
	
	private int GetCompleteValue3() {
		return completeValue3;
	}

	private bool GetMissionComplete1() {
		return missionCompleted1;
	}

	private bool GetMissionComplete2() {
		return missionCompleted2;
	}

	private bool GetMissionComplete3() {
		return missionCompleted3;
	}
	
	/// <summary>
	/// With target 100 and progress 90, adding 25 gives 115, which is clamped to 100; the slot is
	/// marked complete and saved. Later adds return early. Progress is saved only on completion.
	/// </summary>
	private void AddMissionCompleteValue1( int addValue ) {
		if ( missionCompleted1 )
			return;
		
		completeValue1 += addValue;
		if ( completeValue1 >= missionValue1 ) {
			completeValue1 = missionValue1;
			missionCompleted1 = true;
			
			SaveMissionCompleteValue( 1 );
		}
		
		// Rechecked on each add, so the last slot to finish sets the overall flag.
		if ( missionCompleted1 && missionCompleted2 && missionCompleted3 )
			missionCompletedAll = true;
	}
	
	private void AddMissionCompleteValue2( int addValue ) {
		if ( missionCompleted2 )
			return;
		
		completeValue2 += addValue;
		if ( completeValue2 >= missionValue2 ) {
			completeValue2 = missionValue2;
			missionCompleted2 = true;
			
			SaveMissionCompleteValue( 2 );
		}
		
		if ( missionCompleted1 && missionCompleted2 && missionCompleted3 )
			missionCompletedAll = true;
	}

	private void AddMissionCompleteValue3( int addValue ) {
		if ( missionCompleted3 )
			return;
		
		completeValue3 += addValue;
		if ( completeValue3 >= missionValue3 ) {
			completeValue3 = missionValue3;
			missionCompleted3 = true;

			SaveMissionCompleteValue( 3 );
		}

		if ( missionCompleted1 && missionCompleted2 && missionCompleted3 )
			missionCompletedAll = true;
	}
	
	/// <summary>
	/// Sends the clamped progress of the slot to the current mission. It does nothing without a
	/// table or a current mission.
	/// </summary>
	private void SaveMissionCompleteValue( int type ) {
		if ( ComData.subMissionTable == null ) 
			return;
		
		SubMissionItem subMissionItem = ComData.subMissionTable.currentMission;
		if ( subMissionItem != null ) {
			if ( type == 1 )
				subMissionItem.addMissionCompleteValue1( completeValue1 );
			else if ( type == 2 )
				subMissionItem.addMissionCompleteValue2( completeValue2 );
			else if ( type == 3 )
				subMissionItem.addMissionCompleteValue3( completeValue3 );
		}		
	}
	
	/// <summary>
	/// Writes 0 to the current mission's saved value for the slot. It does nothing without a table
	/// or a current mission.
	/// </summary>
	private void ResetMissionCompleteValue( int type ) {
		if ( ComData.subMissionTable == null ) 
			return;
		
		SubMissionItem subMissionItem = ComData.subMissionTable.currentMission;
		if ( subMissionItem != null ) {
			if ( type == 1 )
				subMissionItem.SaveCompleteValue1( 0 );
			else if ( type == 2 )
				subMissionItem.SaveCompleteValue2( 0 );
			else if ( type == 3 )
				subMissionItem.SaveCompleteValue3( 0 );
		}
	}	
}
