using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Text for the Messenger's broadcast log.
/// </summary>
public static class MessageBuilder
{
	/// <summary>
	/// Each event name with its count, e.g. "startGame: 3, buttonClick: 1".
	/// </summary>
	public static string ToString(Dictionary<string, int> counts)
	{
		StringBuilder sb = new StringBuilder();
		foreach (KeyValuePair<string, int> pair in counts)
		{
			if (sb.Length > 0)
			{
				sb.Append(", ");
			}
			sb.Append(pair.Key).Append(": ").Append(pair.Value);
		}
		return sb.ToString();
	}
}
