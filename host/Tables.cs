// The table maker: writes the game's data tables (tables/*.tsv, plain text) as the TextAssets that
// DataParser.getTableData reads: base64 of TripleDES-ECB (PKCS7) of the UTF-8 text, with the key
// = MD5 of the key phrase written in DataParser.cs.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Host
{
	public static class Tables
	{
		const string KeyPhrase = "SECRET_KEY_PHRASE_PLACEHOLDER";

		/// <summary>Encrypts every *.tsv under sourceDir into targetDir/(same relative path).txt.</summary>
		public static void Make(string sourceDir, string targetDir)
		{
			foreach (string source in Directory.GetFiles(sourceDir, "*.tsv", SearchOption.AllDirectories))
			{
				string relative = Path.ChangeExtension(Path.GetRelativePath(sourceDir, source), ".txt");
				string target = Path.Combine(targetDir, relative);
				Directory.CreateDirectory(Path.GetDirectoryName(target));
				File.WriteAllText(target, Encrypt(File.ReadAllText(source).Replace("\r", "").TrimEnd('\n')));
				Console.WriteLine(source + " -> " + target);
			}
		}

		public static string Encrypt(string text)
		{
			using (TripleDES des = TripleDES.Create())
			{
				des.Key = MD5.HashData(Encoding.UTF8.GetBytes(KeyPhrase));
				des.Mode = CipherMode.ECB;
				des.Padding = PaddingMode.PKCS7;
				byte[] plain = Encoding.UTF8.GetBytes(text);
				return Convert.ToBase64String(des.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
			}
		}
	}
}
