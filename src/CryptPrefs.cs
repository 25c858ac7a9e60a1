using UnityEngine;
using System;
using System.Text;						// UTF-8 인코딩을 위해
using System.Security.Cryptography;		// 암복호화 알고리즘을 사용

/// <summary>
/// Each value is stored in PlayerPrefs under the MD5 hex of its key, 3DES-encrypted and
/// Base64-encoded. Read failures come back as null so callers fall back to defaults.
/// </summary>
public static class CryptPrefs {

	[NonSerialized]
	public static byte[] secKey;

	static CryptPrefs() {
	}

	// get secret key
	private static byte[] GetSecretKey() {
		// Derived once and cached. MD5 yields 16 bytes, which TripleDES takes as a key. A
		// non-empty secKey assigned from outside is used as it is.
		if (secKey == null || secKey.Length == 0) {
			string str = "SECRET_KEY_PHRASE_PLACEHOLDER";
			MD5 MD5 = new MD5CryptoServiceProvider();	// MD5 인스턴스 생성
			// 바이트 배열로 암호를 저장
			secKey = MD5.ComputeHash(Encoding.UTF8.GetBytes(str)); 
		}
		return secKey;
	}

	// private methods
	private static string getHash (string _key) {
		try {
			System.Security.Cryptography.MD5 h = System.Security.Cryptography.MD5.Create();
			byte[] bt = h.ComputeHash(Encoding.UTF8.GetBytes(_key));
			
			StringBuilder sb = new StringBuilder();
			// make hash string
			for (int i = 0; i < bt.Length; i++)
			{
				// Two hex digits per byte, so the 16 hash bytes give a 32-character lowercase key.
				sb.Append(bt[i].ToString("x2"));
			}
			return sb.ToString();
		} catch (Exception) {
			return null;
		}
	}

	public static string GetString(string _key, byte[] _secret) {
		// A missing key, an empty stored string, bad Base64 or a failed decrypt all return null,
		// so they read the same as an absent value.
		string skey = CryptPrefs.getHash(_key);
		if (skey == null) {
			return null;
		}

		string output = PlayerPrefs.GetString(skey);
		if (output == null || output.Length == 0) {
			return null;
		}
		
		byte[] input;
		TripleDES syn;
		ICryptoTransform sec;
		byte[] btr;
		string str;
		
		try {
			// 암호화 내용을 복호화하기 위해 Base64 인코딩입력 스트림을 이진 바이너리가 되도록 만듬
			input = Convert.FromBase64String(output);
			// 서비스 암호화 공급자의 3DES 알고리즘을 지원하는 개체 생성(수정가능)
			syn = new TripleDESCryptoServiceProvider();
			// 암호화/암호 해장 배열, 작업을 위한 대칭 암호화 개체를 설정
			syn.Key = _secret;
			// 블록 작업 모드를 설정
			syn.Mode = CipherMode.ECB;
			// 대칭 암호화 개체 설정에 기반한 대칭 데이터에 대한 암호의 변환기 생성
			sec = syn.CreateDecryptor();
			// 지정된 바이트 배열에 대한 암호 해제 변환을 수행
			btr = sec.TransformFinalBlock(input, 0, input.Length);

			// 응용 프로그램에 맞는 인코딩을 사용하여 바이트배열을 문자열로 반환(수정가능)
			str = Encoding.UTF8.GetString(btr);
			return str;
		} catch (Exception) {
			return null;
		}
	}

	public static object SetString(string _key, string _value, byte[] _secret) {
		// 문자열을 해쉬값으로 전환
		string skey = CryptPrefs.getHash(_key);
		if (skey == null) {
			return null;
		}
		// Always returns null. Errors are swallowed, and any earlier stored value is left in
		// place.
		try {
			// 내용을 UTF-8 바이트 배열로 변환
			byte[] input = Encoding.UTF8.GetBytes(_value);
			// 서비스 암호화 공급자의 3DES 알고리즘을 지원하는 개체 생성(수정가능)
			TripleDES syn = new TripleDESCryptoServiceProvider();
			// 암호화/암호 해장 배열, 작업을 위한 대칭 암호화 개체를 설정
			syn.Key = _secret;
			// 블록 작업 모드를 설정
			syn.Mode = CipherMode.ECB;
			// 대칭 암호화 개체 설정에 기반한 대칭 데이터에 대한 암호의 변환기 생성
			ICryptoTransform sec = syn.CreateEncryptor();
			// 지정된 바이트 배열에 대한 암호 변환을 수행
			byte[] btr = sec.TransformFinalBlock(input, 0, input.Length);
			// Base-64 숫자로 표현되는 8비트 부호 없는 바이트의 배열로 반환(수정가능)
			string output = Convert.ToBase64String(btr);

			// PlayerPrefs keeps this in memory until Unity saves on quit or PlayerPrefs.Save is
			// called.
			PlayerPrefs.SetString(skey, output);

		} catch (Exception) {
		}
		return null;
	}

	public static bool HasKey(string _key) {
		if (_key == null) {
			return false;
		}
		string skey = CryptPrefs.getHash(_key);
		if (skey != null) {
			return PlayerPrefs.HasKey(skey);
		}
		return false;
	}	
	
	public static string GetString(string key) {
		if (key == null) {
			return null;
		}
		byte[] req = GetSecretKey();
		return GetString(key, req);
	}
	
	public static string GetString(string key, string defaultValue) {
		if (key == null) {
			return defaultValue;
		}
		byte[] req = GetSecretKey();
		string val = GetString(key, req);
		return (val == null) ? defaultValue : val;
	}
	
	public static int GetInt(string key) {
		if (key == null) {
			return 0;
		}
		byte[] req = GetSecretKey();
		string val = GetString(key, req);
		if (val == null) {
			return 0;
		}

		int ret = DataParser.ToInt32(val);
		return ret;
	}
	
	public static int GetInt(string key, int defaultValue) {
		if (key == null) {
			return defaultValue;
		}
		byte[] req = GetSecretKey();
		string val = GetString(key, req);
		if (val == null) {
			return defaultValue;
		}
		
		// Text that cannot be parsed also gives defaultValue, not 0.
		int ret = DataParser.ToInt32(val, defaultValue);
		return ret;
	}

	public static void SetString(string key, string val) {
		if(key == null || val == null) {
			return;
		}
		byte[] req = GetSecretKey();
		SetString(key, val, req); 
	}

	public static void SetInt(string key, int val) {
		if(key == null) {
			return;
		}
		byte[] req = GetSecretKey();
		// Ints are stored as decimal text and parsed back by GetInt.
		SetString(key, val.ToString(), req); 
	}

}
