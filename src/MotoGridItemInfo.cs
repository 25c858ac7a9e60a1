/*
 * Drives one cell of the motorbike selection grid: setMotoInfo stores a MotoInfo and redraws at
 * once, and displayGridInfo maps that bike's ownership, selection and challenge state onto the
 * picture and the lock, buy and select overlays, skipping any overlay left unassigned.
 */
using System;
using System.Xml.Serialization;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class MotoGridItemInfo : MonoBehaviour
{
	public int index;

	public UITexture uitexture;

	public UITexture locktexture;

	public UITexture buytexture;

	public UITexture selecttexture;

	private MotoInfo motoInfo;

	public MotoGridItemInfo()
	{
		index = -1;
	}

	public virtual void setMotoInfo(MotoInfo info)
	{
		motoInfo = info;
		displayGridInfo();
	}

	public virtual MotoInfo getMotoInfo()
	{
		return motoInfo;
	}

	/// <summary>
	/// Later changes on the MotoInfo, such as setSelected, reach the cell only when this runs
	/// again; a null texture keeps the previous picture.
	/// </summary>
	public virtual void displayGridInfo()
	{
		if (RuntimeServices.EqualityOperator(motoInfo, null))
		{
			return;
		}
		if (uitexture != null && motoInfo.getTexture2D() != null)
		{
			uitexture.mainTexture = motoInfo.getTexture2D();
		}
		if (motoInfo.isPossession())
		{
			if (locktexture != null)
			{
				locktexture.gameObject.SetActive(false);
			}
			if (motoInfo.isSelected())
			{
				if (buytexture != null)
				{
					buytexture.gameObject.SetActive(false);
				}
				if (selecttexture != null)
				{
					selecttexture.gameObject.SetActive(true);
				}
			}
			else
			{
				if (buytexture != null)
				{
					buytexture.gameObject.SetActive(true);
				}
				if (selecttexture != null)
				{
					selecttexture.gameObject.SetActive(false);
				}
			}
		}
		else
		{
			// For an unowned bike only the lock varies: it is hidden once the challenge is
			// complete.
			if (motoInfo.isChallengeComplete())
			{
				if (locktexture != null)
				{
					locktexture.gameObject.SetActive(false);
				}
			}
			else if (locktexture != null)
			{
				locktexture.gameObject.SetActive(true);
			}
			if (buytexture != null)
			{
				buytexture.gameObject.SetActive(false);
			}
			if (selecttexture != null)
			{
				selecttexture.gameObject.SetActive(false);
			}
		}
	}
}
