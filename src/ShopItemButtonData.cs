/*
 * Component that attaches an ItemInfo to a shop button object.
 */
using UnityEngine;
using System;

[Serializable]
public class ShopItemButtonData : MonoBehaviour
{
	#region members

	public ItemInfo				itemInfo;
	
	#endregion
}
