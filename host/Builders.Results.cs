// The results after a run (Panel_Result, which the lobby opens instead of the main panel while
// ComData.isEndGame is set) and the rank-up popup it shows when a new best passes friends.
using UnityEngine;

namespace Host
{
	public static partial class Builders
	{
		static void RegisterResults()
		{
			Engine.prefabBuilders["UI/View/Panel_Result"] = PanelResult;
			Engine.prefabBuilders["UI/View/Popup_Rankup"] = PopupRankup;
		}

		/// <summary>
		/// The tally: the labels the run's figures count up on (the script checks them all but the
		/// gold and exp ones, which the count-up uses unchecked), and the rider's level and exp.
		/// The buttons are the panel's messages (`send Panel_Result OnMainButtonClick`, ...).
		/// </summary>
		static void PanelResult(GameObject go)
		{
			uiResultController result = Add<uiResultController>(go);
			result.labelHighScore = Label("labelHighScore", go);
			result.labelRunScore = Label("labelRunScore", go);
			result.labelRunScoreBonus = Label("labelRunScoreBonus", go);
			result.labelDestroyScore = Label("labelDestroyScore", go);
			result.labelDestroyScoreBonus = Label("labelDestroyScoreBonus", go);
			result.labelRunDistance = Label("labelRunDistance", go);
			result.labelGetGold = Label("labelGetGold", go);
			result.labelGetGoldBonus = Label("labelGetGoldBonus", go);
			result.labelGetExp = Label("labelGetExp", go);
			result.labelGetExpBonus = Label("labelGetExpBonus", go);
			result.labelTotalScore = Label("labelTotalScore", go);
			result.charLevel = Label("labelResultCharLevel", go);
			result.charProgressLabel = Label("labelResultCharExp", go);
		}

		/// <summary>The rank-up popup: the player at the new rank, the friend now at the old one, and the close button setInfo retargets.</summary>
		static void PopupRankup(GameObject go)
		{
			PopupRankup popup = Add<PopupRankup>(go);
			popup.mButtonClose = Button("ButtonRankupClose", go);
			popup.labelDesc = Label("labelRankupDesc", go);
			popup.upName = Label("labelUpName", go);
			popup.upScore = Label("labelUpScore", go);
			popup.upRank = Label("labelUpRank", go);
			popup.oldName = Label("labelOldName", go);
			popup.oldScore = Label("labelOldScore", go);
			popup.oldRank = Label("labelOldRank", go);
		}
	}
}
