/*
 * Shows a rank-up result, but only when data and both button arguments are non-null. The rank
 * labels are filled only when the new rank number is lower than the previous one. They show the
 * places climbed, the player's name, score, new rank and photo. Beside them is the last
 * RankupFriendData entry, shown with the previous rank. Whenever all inputs are present, the close
 * button's UIButtonMessage is pointed at the given target and function.
 */
using UnityEngine;

public class PopupRankup : MonoBehaviour
{
	public GameObject mButtonClose;
	
	public UILabel labelDesc;
	public UILabel upName;
	public UILabel upScore;
	public UILabel upRank;
	public UITexture upPhoto;
	public UILabel oldName;
	public UILabel oldScore;
	public UILabel oldRank;
	public UITexture oldPhoto;
	
	// Use this for initialization
	public void Start ()
	{
	
	}
	
	// Update is called once per frame
	public void Update ()
	{
	
	}
	
	/// <summary>
	/// Example: prevRank 7 and upRank 4 puts 3 in the description. An equal or worse rank leaves
	/// every label unchanged but still wires the close button.
	/// </summary>
	public void setInfo(RankupData data, GameObject ButtonTarget, string ButtonFunction)
	{
		if(data == null || ButtonTarget == null || ButtonFunction == null)
			return;
		
		if(data != null && data.upRank < data.prevRank)
		{
			if(labelDesc != null)
				if(ComData.isKoreaVersion)
					labelDesc.text = string.Format("순위가 {0:0}단계 상승하였습니다.", data.prevRank - data.upRank);
				else
					labelDesc.text = string.Format("Rank was a {0:0}step rise.", data.prevRank - data.upRank);
			
			if(data.meData != null)
			{
				if(upName != null)
					upName.text = data.meData.name;
				
				if(upScore != null)
					upScore.text = data.meData.score.ToString();
				
				if(upRank != null)
					upRank.text = data.upRank.ToString();
				
				if(upPhoto != null)
					upPhoto.mainTexture = data.meData.image;
			}
			
			if(data.RankupFriendData != null && data.RankupFriendData.Count > 0)
			{
				// The last entry of RankupFriendData is the one displayed, with prevRank shown as
				// its rank.
				FacebookData friendData = data.RankupFriendData[data.RankupFriendData.Count-1] as FacebookData;
				
				if(friendData != null)
				{
					if(oldName != null)
						oldName.text = friendData.name;
					
					if(oldScore != null)
						oldScore.text = friendData.score.ToString();
					
					if(oldRank != null)
						oldRank.text = data.prevRank.ToString();
					
					if(oldPhoto != null)
						oldPhoto.mainTexture = friendData.image;
				}
			}
		}
		
		if(mButtonClose != null)
		{
			UIButtonMessage bm = (UIButtonMessage)mButtonClose.gameObject.GetComponent(typeof(UIButtonMessage));
			if(bm != null)
			{
				bm.target = ButtonTarget;
				bm.functionName = ButtonFunction;
			}
		}
	}
}
