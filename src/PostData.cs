/*
 * Serializable mailbox entry; the meaning of value1 and value2 depends on type, e.g. LEVELUP uses
 * character ID and new level.
 */
using System;

[Serializable]
public class PostData
{
	#region members
	
	public int 				fromID;
	
	public PostType 		type;	
	public int				value1;
	public int				value2;
	
	public PostItemType		itemType;
	public int				itemID;
	public int				itemCount;
	
	public string			msg;
		
	#endregion
	
	#region constructors
	
	/// <summary>
	/// XmlSerializer in PostManager needs this parameterless constructor.
	/// </summary>
	public PostData()
	{
		type = PostType.LEVELUP;
		
		msg	 = string.Empty;
	}
	
	#endregion
}
