/*
 * Extension helpers: text setters for SpriteText, a UTF-8 Base64 round trip, and a reversible
 * integer scramble keyed by IntKey.
 */
using UnityEngine;
using System.Text;

public static class ExMethod
{
	public static void SetText(this SpriteText st, string txt = "")
	{
		st.Text = txt;
	}
	
	public static void SetText(this SpriteText st, object value)
	{
		st.SetText(value.ToString());
	}

	public static int IntKey = 64912473;

	// =========================
	// Public Methodds
	public static string Base64Encry(this string srcTxt)
	{
		byte[] b = System.Text.Encoding.UTF8.GetBytes(srcTxt);
		return System.Convert.ToBase64String(b);
	}

	public static string Base64Decry(this string srcTxt)
	{
		// Input that is not valid Base64 makes FromBase64String throw FormatException.
		byte[] b = System.Convert.FromBase64String(srcTxt);
		return System.Text.Encoding.UTF8.GetString(b);
	}


	public static int IntEncry(this int srcInt)
	{
		return ~(srcInt ^IntKey);
	}

	public static int IntDecry(this int srcInt)
	{
		// Undoes IntEncry, since ~(~(x ^ IntKey)) ^ IntKey gives back x.
		return (~srcInt)^IntKey;
	}
}
