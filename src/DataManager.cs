using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Keeps GameManager.AA in PlayerPrefs "GameData" as XML, so progress survives a restart.
/// </summary>
public static class DataManager
{
	private static readonly XmlSerializer serializer = new XmlSerializer(typeof(GameAA));

	public static void Save()
	{
		StringWriter writer = new StringWriter();
		serializer.Serialize(writer, GameManager.AA);
		PlayerPrefs.SetString("GameData", writer.ToString());
	}

	public static void Load()
	{
		GameManager.AA = (GameAA)serializer.Deserialize(new StringReader(PlayerPrefs.GetString("GameData")));
	}
}
