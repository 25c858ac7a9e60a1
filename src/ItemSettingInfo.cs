/*
 * Holds tuning for the magnet, double score, double gold, power jump, shield and super magnet
 * items. On Awake it replaces the defaults with the selected bike's upgrade values or, for most
 * items when no bike is selected, with equipped item buff values. Buff skill values count tenths,
 * so each is divided by 10.0 before use.
 */
using UnityEngine;

[System.Serializable]
public class MagnetItemInfo {
	// Config
	public float time = 10.0f;
	public float range = 6.0f;
	public float minDistance = 0.5f;
	public int itemScore = 25;
	
	public virtual void  Init (){
		// Reset item value
		if (ComData.selectedMoto != null) time = ComData.selectedMoto.getUpgradeValue(UpgradeType.MAGNET);			// Use moto
		else if (ComData.itemInfo != null && ComData.itemInfo.Length > 0) {		// use item buff
			var _value = ItemInfoController.GetItemSkillValueFromType(ItemSkillType.MAGNET, ComData.itemInfo);
			// For example, a skill value of 150 gives a 15-second magnet; zero or less keeps the
			// current time.
			if (_value > 0) time = (_value / 10.0f);
		}
	}
}
[System.Serializable]
public class DoubleItemInfo {
	// Config
	public float time = 10.0f;
	public int multiplier = 2;
	public int itemScore = 25;
	/// <summary>
	/// While this is NONE, Init leaves time unchanged on both branches.
	/// </summary>
	public DoubleItemType itemType = DoubleItemType.NONE;	// item type
	
	public virtual void  Init (){
		// Reset item value
		if (ComData.selectedMoto != null) {	// Use moto
			if (itemType == DoubleItemType.SCORE) time = ComData.selectedMoto.getUpgradeValue(UpgradeType.SCORE);
			else if (itemType == DoubleItemType.COIN) time = ComData.selectedMoto.getUpgradeValue(UpgradeType.GOLD);
		}
		else if (ComData.itemInfo != null && ComData.itemInfo.Length > 0) {		// use item buff
			int _value_ = 0;
			if (itemType == DoubleItemType.SCORE) _value_ = ItemInfoController.GetItemSkillValueFromType(ItemSkillType.SCORE_X2, ComData.itemInfo);
			else if (itemType == DoubleItemType.COIN) _value_ = ItemInfoController.GetItemSkillValueFromType(ItemSkillType.GOLD_X2, ComData.itemInfo);
			if (_value_ > 0) time = (_value_ / 10.0f);
		}
	}
}
[System.Serializable]
public class PowerJumpItemInfo {
	// Config
	public float time = 10.0f;
	public float extraHeight = 6.0f;	// extra height
	public int itemScore = 25;		// item score
	// Value
	private bool isGetMotoValue = false;
	
	public virtual void  Init (){
		// Reset item value
		if (ComData.selectedMoto != null) {	// Use moto
			// With a bike selected, time comes only from the bike, but the buff branch below still
			// runs and may set extraHeight.
			time = ComData.selectedMoto.getUpgradeValue(UpgradeType.WING);
			isGetMotoValue = true;
		}
		if (ComData.itemInfo != null && ComData.itemInfo.Length > 0) {	// use item buff
			var _itemInfo = ItemInfoController.GetItemInfoFromSkillType(ItemSkillType.WING, ComData.itemInfo);
			if (_itemInfo == null) return;
			// For example, a skillValue1 of 80 gives 8 seconds and a skillValue2 of 45 gives 4.5
			// units of extra height.
			if (isGetMotoValue == false && _itemInfo.skillValue1 > 0) time = (_itemInfo.skillValue1 / 10.0f);
			if (_itemInfo.skillValue2 > 0) extraHeight = (_itemInfo.skillValue2 / 10.0f);
		}
	}
}
[System.Serializable]
public class ShieldItemInfo {
	// Config
	public float time = 10.0f;
	public int itemScore = 25;	// item score
	public Transform fxEffect;		// effect fx
	
	/// <summary>
	/// Shield time ignores the bike and changes only for a positive SHIELD buff value.
	/// </summary>
	public virtual void  Init (){
		// Reset item value
		if (ComData.itemInfo == null || ComData.itemInfo.Length == 0) return;
		var _value = ItemInfoController.GetItemSkillValueFromType(ItemSkillType.SHIELD, ComData.itemInfo);
		if (_value > 0) time = (_value / 10.0f);
	}
}
[System.Serializable]
public class SuperMagnetInfo {
	// Config
	public float range = 10.0f;
	public float minDistance = 1.0f;
	public bool isAutoItemBonus = false;
	
	/// <summary>
	/// Sets the bonus when either of the bike's two skill slots is AUTO_ITEM_GET; nothing here sets
	/// it back to false.
	/// </summary>
	public virtual void  Init (){
		// Check auto item bonus good bike
		if (ComData.selectedMoto != null)
			if (ComData.selectedMoto.motoSkillType1 == MotoSkillType.AUTO_ITEM_GET || ComData.selectedMoto.motoSkillType2 == MotoSkillType.AUTO_ITEM_GET) isAutoItemBonus = true;
	}
}

[System.Serializable]
public class ItemSettingInfo : MonoBehaviour {
	public MagnetItemInfo magnetInfo = new MagnetItemInfo();					// Normal item
	public DoubleItemInfo doubleScoreInfo = new DoubleItemInfo();				// Double item
	public DoubleItemInfo doubleGoldInfo = new DoubleItemInfo();			// Double item
	public PowerJumpItemInfo powerJumpItemInfo = new PowerJumpItemInfo();
	public ShieldItemInfo shieldItemInfo = new ShieldItemInfo();
	public SuperMagnetInfo superMagnetInfo = new SuperMagnetInfo();
	
	public virtual void  Awake (){
		magnetInfo.Init();
		// Each type must be set before its Init, since Init picks the upgrade or skill type from
		// it.
		doubleScoreInfo.itemType = DoubleItemType.SCORE;
		doubleScoreInfo.Init();
		doubleGoldInfo.itemType = DoubleItemType.COIN;
		doubleGoldInfo.Init();
		powerJumpItemInfo.Init();
		shieldItemInfo.Init();
		superMagnetInfo.Init();
	}
}
