/*
 * Keeps mailbox entries in memory and in PlayerPrefs under "PostData" as Base64-encoded XML.
 * getPostData loads lazily, addPostData inserts newest-first, trims to maxCount and saves, and
 * getContentString builds the localized message shown for an entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using Object				= UnityEngine.Object;
using PLAYER_PREFS	 		= UnityEngine.PlayerPrefs;

public static class PostManager
{
	#region members
	
	/// <summary>
	/// Shared cache ordered newest to oldest.
	/// </summary>
	public static List<PostData> postData;
	public static int maxCount		= 50;
	
	#endregion
	
	#region public methods
	
	public static List<PostData> getPostData()
	{
		// An empty cached list also triggers a reload, so a list emptied in memory is replaced by
		// the stored data.
		if( postData == null || postData.Count == 0)
			postData = loadPostData();
		
		return postData;
	}
	
	public static void addPostData(PostData data)
	{
		if( data == null)
			return;
		
		if( postData == null)
		{
			postData = getPostData();
			if( postData == null)
				postData = new List<PostData>();
		}
		
		// At capacity the last, oldest entry is dropped before the insert: with 50 entries, adding
		// keeps the count at 50 and puts the new entry at index 0.
		if( postData.Count >= maxCount)
			postData.RemoveAt(postData.Count - 1);
		
		postData.Insert(0,data);
		
		// The whole list is rewritten on every add.
		savePostData(postData);
	}
	
	#endregion
	
	#region private methods
	
	public static List<PostData> loadPostData()
	{
		string savedData = PLAYER_PREFS.GetString("PostData");
		
		// No stored value returns null rather than an empty list, so callers must handle null.
		if( savedData == null || savedData.Length == 0)
			return null;
		
		XmlSerializer serializer = new XmlSerializer(typeof(List<PostData>));
		List<PostData> data = null;
		
		try
		{
			MemoryStream ms = new MemoryStream(Convert.FromBase64String(savedData));
			XmlReaderSettings settings = new XmlReaderSettings();
			// DTD processing is prohibited and external resolution is disabled while reading the
			// stored XML.
			settings.ProhibitDtd = true;
			settings.XmlResolver = null;
			
			using( XmlReader reader = XmlReader.Create(ms, settings))
			{
				data = serializer.Deserialize(reader) as List<PostData>;
			}
		}
		catch( Exception)
		{
			// Invalid Base64 or XML yields null instead of throwing.
			data = null;
		}
	
		return data;
	}
	
	public static void savePostData(List<PostData> dataList)
	{
		// Null or empty lists are skipped, leaving any previously stored value as it is.
		if( dataList == null || dataList.Count == 0)	return;
		
    	XmlSerializer serializer = new XmlSerializer(typeof(List<PostData>));
        MemoryStream ms = new MemoryStream();
		
		serializer.Serialize(ms, dataList);
		PLAYER_PREFS.SetString("PostData",Convert.ToBase64String(ms.ToArray()));
	}
	
	public static string getContentString(PostData data)
	{
		if( data == null)
			return null;
		
		string msg = null;
		
		if( data.type == PostType.LEVELUP)
		{
			// find char
			CharInfo charInfo = ComData.findCharWithID(data.value1);
			// For LEVELUP, value1 is the character ID and value2 the new level; if no character
			// matches, msg stays null.
			if( charInfo != null)
			{
				if( ComData.isKoreaVersion == true)
					msg = string.Format("\"{0}\" 캐릭터가 LV.{1}이 되었습니다.", charInfo.charNameKOR, data.value2);
				else
					msg = string.Format("\"{0}\"Character is now LV.{1}", charInfo.charNameKOR, data.value2);
			}
		}
		else if( data.type == PostType.DAYMISSION)
		{
			if( ComData.isKoreaVersion == true)
				msg = "일일 미션을 완료했습니다.";
			else
				msg = "Daily mission completed.";
		}
		else if( data.type == PostType.DELIVERYMISSION)
		{
			if( ComData.isKoreaVersion == true)
				msg = "배달 미션을 완료했습니다.";
			else
				msg = "Delivery Mission completed.";
		}
		else
		{
			// Other types get no first line, only the reward line below.
			msg = string.Empty;			
		}
		// save content
		if( ComData.isKoreaVersion == true)
			msg += "\n보상지급이 완료되었습니다.";
		else
			msg += "\n Obtain complete compensation.";
		
		// The reward line is appended for every type; appending to a null msg yields just that
		// line, starting with a newline.
		return msg;
	}
	
	public static void Log()
	{
		if( postData == null || postData.Count == 0)
		{
			postData = getPostData();
			if( postData == null || postData.Count == 0)
				return;
		}
	
		int i = 0;
		foreach( PostData data in postData)
		{
			i++;
		}
	}
	#endregion
}
