using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The storage encoding of the game's own saved rows: purchase rows are keyed by the current player id,
/// player ids by EncryptionKey of an empty source. Deterministic (fixed IV) so encrypted keys can be
/// looked up with WHERE id=:id. A value that doesn't decrypt comes back unchanged and raises DecryptionFailed.
/// </summary>
public static class EncryptionHelper
{
	public static event Action DecryptionFailed;
	public static event Action<string> PlayerIdChanged;

	private static string playerId = string.Empty;
	// The id the stored rows are keyed by: a loaded id, or a checked one. Loading the empty id (a sign-out reloads the
	// default player) keeps a set one, so the sign-out's check of the empty id still re-keys the rows.
	private static string keyedId = string.Empty;

	public static string getPlayerId()
	{
		return playerId;
	}

	public static void SetPlayerId(string id)
	{
		playerId = id ?? string.Empty;
		if (playerId.Length > 0) keyedId = playerId;
	}

	/// <summary>
	/// An id other than the rows' raises PlayerIdChanged first (also the first id after the empty one of a new install,
	/// and the empty one of a sign-out), so the rows keyed by the old id can be re-keyed.
	/// </summary>
	public static void CheckAndSetPlayerId(string id)
	{
		id = id ?? string.Empty;
		if (id == keyedId) return;
		if (PlayerIdChanged != null) PlayerIdChanged(id);
		playerId = keyedId = id;
	}

	public static string EncryptString(string text)
	{
		return encrypt(text, EncryptionKey.encryptionKey(playerId));
	}

	public static string DecryptString(string text)
	{
		return decrypt(text, EncryptionKey.encryptionKey(playerId));
	}

	public static string EncryptPlayerId(string id)
	{
		return encrypt(id, EncryptionKey.encryptionKey(string.Empty));
	}

	public static string DecryptPlayerId(string id)
	{
		return decrypt(id, EncryptionKey.encryptionKey(string.Empty));
	}

	private static string encrypt(string text, byte[] key)
	{
		if (text == null) return null;
		using (Aes aes = Aes.Create())
		{
			aes.Key = key;
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			return Convert.ToBase64String(aes.EncryptCbc(bytes, new byte[16]));
		}
	}

	private static string decrypt(string text, byte[] key)
	{
		if (string.IsNullOrEmpty(text)) return text;
		try
		{
			using (Aes aes = Aes.Create())
			{
				aes.Key = key;
				return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(text), new byte[16]));
			}
		}
		catch (Exception)
		{
			if (DecryptionFailed != null) DecryptionFailed();
			return text;
		}
	}
}
