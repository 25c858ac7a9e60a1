/*
 * Fills one ranking row from a position and a score entry, highlighting the player's own row and
 * marking the top three positions with icons.
 */
using UnityEngine;
using System;

[Serializable]
public class RankingGridItemInfo : MonoBehaviour
{
	#region members
	
	public UISprite		background;
	public UITexture	image;
	public UILabel		labelRanking;
	public UILabel		labelName;
	public UILabel		labelScore;
	public UISprite		rankingIcon;
	
	#endregion
	
	#region public methods
	
	public virtual void SetInfo (int ranking, FacebookData scoreData){
		// A null entry or a non-positive ranking leaves the row as it is.
		if( scoreData == null || ranking <= 0)
			return;
		
		// my ranking
		if( scoreData.isMe == true)
		{
			// The highlight background is only set here, never reset for other players' rows.
			if( background != null)
				background.spriteName = "01_START_VIEW_A_LIST_BOX_02";
		}
		
		// The entry fills the image itself, given the texture target.
		scoreData.SetImageTarget(image);
			
		if( labelRanking != null)
			labelRanking.text = ranking.ToString();
		
		if( labelName != null)
			labelName.text = scoreData.name;
		
		if( labelScore != null)
			labelScore.text = string.Format("{0:#,0}", scoreData.score);
		
		if( rankingIcon != null)
		{
			// Ranks above 3 leave the icon's active state unchanged.
			if( ranking == 1)
			{				
				rankingIcon.gameObject.SetActive(true);				
				rankingIcon.spriteName = "01_START_VIEW_A_LIST_ICON_01";
			}
			else if( ranking == 2)
			{
				rankingIcon.gameObject.SetActive(true);
				rankingIcon.spriteName = "01_START_VIEW_A_LIST_ICON_01_01";	
			}
			else if( ranking == 3)
			{
				rankingIcon.gameObject.SetActive(true);
				rankingIcon.spriteName = "01_START_VIEW_A_LIST_ICON_01_02";	
			}
		}
	}
	
	#endregion
}
