// Stand-in for the game's server: the nick/id encoding of gameManager.SetStringForNick and GetStringForNick.
using System;
using System.Text;

/// <summary>
/// The client's SetStringForNick(value, key): the UTF-8 bytes of value XOR'd with the UTF-8 bytes of
/// key (cycled), written as lowercase hex. GetStringForNick undoes it.
/// </summary>
public static class NickCode
{
	public const string NetKey = "sixaronim";
	public const string HashKey = "NICK_HASH_KEY";
	public const string GiftKey = "YOUR_NICK_KEY";

	public static string Encode(string value, string key)
	{
		if (string.IsNullOrEmpty(value))
			return string.Empty;
		byte[] data = Encoding.UTF8.GetBytes(value);
		byte[] mask = Encoding.UTF8.GetBytes(key);
		StringBuilder text = new StringBuilder(data.Length * 2);
		for (int i = 0; i < data.Length; i++)
		{
			byte b = mask.Length == 0 ? data[i] : (byte)(data[i] ^ mask[i % mask.Length]);
			text.Append(b.ToString("x2"));
		}
		return text.ToString();
	}

	/// <summary>Decodes a value made by Encode; gives the input back unchanged when it is not hex.</summary>
	public static string Decode(string value, string key)
	{
		if (string.IsNullOrEmpty(value) || value.Length % 2 != 0)
			return value ?? string.Empty;
		byte[] mask = Encoding.UTF8.GetBytes(key);
		byte[] data = new byte[value.Length / 2];
		for (int i = 0; i < data.Length; i++)
		{
			int b;
			if (!int.TryParse(value.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber, null, out b))
				return value;
			data[i] = mask.Length == 0 ? (byte)b : (byte)(b ^ mask[i % mask.Length]);
		}
		return Encoding.UTF8.GetString(data);
	}
}
