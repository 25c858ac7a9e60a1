/*
 * Static helpers for the loaders and the save code: number parsing that returns a default instead
 * of throwing, conversion of table paths into Resources.Load paths, a search for an owned random
 * box in ComData.itemInfo, and decryption of table text. The decryption builds its key by hashing
 * the same phrase as CryptPrefs and uses the same 3DES ECB scheme. It returns null on any failure,
 * so callers treat a bad table like a missing one.
 */
using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;

[Serializable]
public class DataParser
{
	/// <summary>
	/// Null, non-numeric or out-of-range text gives 0, so a result of 0 cannot be told apart from a
	/// stored zero.
	/// </summary>
	public static int ToInt32(string str)
	{
		if (str == null)
		{
			return 0;
		}
		
		int val;
		try
		{
			val = System.Convert.ToInt32(str);
		}
		catch (Exception)
		{
			val = 0;
		}
		return val;
	}
	
	/// <summary>
	/// Works like ToInt32 but falls back to a default chosen by the caller, which CryptPrefs.GetInt
	/// relies on for values that fail to parse.
	/// </summary>
	public static int ToInt32(string str, int defalut)
	{
		if (str == null)
		{
			return defalut;
		}
		
		int val;
		try
		{
			val = System.Convert.ToInt32(str);
		}
		catch (Exception)
		{
			val = defalut;
		}
		return val;
	}

	public static double ToDouble(string str)
	{
		if (str == null)
		{
			return 0;
		}
		
		double val;
		try
		{
			val = System.Convert.ToDouble(str);
		}
		catch (Exception)
		{
			val = 0;
		}
		return val;
	}

	/// <summary>
	/// Turns backslashes into slashes and strips the extension only when the last dot comes after
	/// the last slash. For example, "Char\\face.png" becomes "Char/face", while "dir.v2/face" is
	/// left unchanged.
	/// </summary>
	public static string ToResourcesPath(string str)
	{
		if (str == null)
		{
			return null;
		}

		try
		{
			string path = null;
			path = str.Replace("\\", "/");

			// Let's take out the file extension.
			int extensionPosition = path.LastIndexOf(".");
			int lastSlashPosition = path.LastIndexOf("/");
			
			// Let's see if we found the extension, and if so, check if it's in the last part of the path.
			if (extensionPosition > 0 && extensionPosition > lastSlashPosition) {
				// Cut the extension off.
				path = path.Remove(extensionPosition);
			}

			return path;
		}
		catch (Exception)
		{
			return null;
		}
	}
	
	
	/// <summary>
	/// Returns the first RANDOM_BOX item with a positive count, in table order, or null if there is
	/// none.
	/// </summary>
	public static ItemInfo checkRandomBox()
	{
		if (ComData.itemInfo == null)
		{
			return null;
		}
		
		ItemInfo itemInfo = null;
		for (int i=0; i<ComData.itemInfo.Length; ++i)
		{
			ItemInfo item = ComData.itemInfo[i];
			if (item == null)
			{
				continue;
			}
			
			if (item.itemSkillType == ItemSkillType.RANDOM_BOX && item.getCount() > 0)
			{
				itemInfo = item;
				break;
			}
		}

		return itemInfo;
	}
	
	/// <summary>
	/// Expects Base64 text of 3DES-ECB ciphertext. Invalid Base64, a wrong key or bad padding all
	/// end in the catch block and return null.
	/// </summary>
	public static string getTableData(string data)
	{
		if (data == null)
		{
			return null;
		}

		try
		{
			string str = "SECRET_KEY_PHRASE_PLACEHOLDER";
			MD5 MD5 = new MD5CryptoServiceProvider();
			byte[] key = MD5.ComputeHash(Encoding.UTF8.GetBytes(str));
			byte[] input = Convert.FromBase64String(data);
			TripleDES syn = new TripleDESCryptoServiceProvider();
			syn.Key = key;
			syn.Mode = CipherMode.ECB;
			ICryptoTransform sec = syn.CreateDecryptor();
			byte[] btr = sec.TransformFinalBlock(input, 0, input.Length);
			
			string strTemp = Encoding.UTF8.GetString(btr);
			
			return strTemp;
		}
		catch (Exception)
		{
			return null;
		}
	}
}
