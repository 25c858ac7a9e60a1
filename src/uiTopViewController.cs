/*
 * Shows the user's star and gold totals on two labels, either read from ComData.user by
 * UpdateMoneyInfo or passed in directly by DisplayGold and DisplayStar. Each unassigned label is
 * skipped, and UpdateMoneyInfo does nothing without a user.
 */
using System;

using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class uiTopViewController : MonoBehaviour
{
	public UILabel labelStarButton;
	
	public UILabel labelGoldButton;
	
	public virtual void UpdateMoneyInfo()
	{
		if ( !RuntimeServices.EqualityOperator(ComData.user, null) )
		{
			if ( !(this.labelStarButton == null) )
			{
				this.labelStarButton.text = ComData.user.starCount.ToString();
			}
			if ( !(this.labelGoldButton == null) )
			{
				this.labelGoldButton.text = ComData.user.goldCount.ToString();
			}
		}
	}
	
	public virtual void DisplayGold(int count)
	{
		if ( !(this.labelGoldButton == null) )
		{
			this.labelGoldButton.text = count.ToString();
		}
	}
	
	public virtual void DisplayStar(int count)
	{
		if ( !(this.labelStarButton == null) )
		{
			this.labelStarButton.text = count.ToString();
		}
	}
	
	public virtual void Main()
	{
	
	}
}
