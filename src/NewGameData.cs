/*
 * Defines the saved game data. SerializableDictionary lets a string-to-int table go through
 * XmlSerializer, and Stage and Island hold per-stage and per-island progress. GameAATemp holds the
 * progress that is backed up, and GameAA adds the levels, settings and current-play state. Other
 * code reads and changes the GameAA through GameManager.AA and writes it back with
 * DataManager.Save.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;

/// <summary>
/// A Dictionary that writes itself as a list of item elements, each holding a key element and a
/// value element; XmlSerializer cannot write a plain Dictionary. XmlRoot names the outer element
/// only when the dictionary is the document root; as a member, the member's name is used.
/// </summary>
[XmlRoot("dictionary")]
public class SerializableDictionary<TKey, TValue>
	: Dictionary<TKey, TValue>, IXmlSerializable
{
	/// <summary>
	/// IXmlSerializable expects null here; no schema is provided.
	/// </summary>
	public XmlSchema GetSchema() { return null; }

	/// <summary>
	/// Entries read are added to whatever the dictionary already holds, and a key that repeats in
	/// the XML makes Add throw.
	/// </summary>
	public void ReadXml(XmlReader reader)
	{
		XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
		XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

		// An empty element has no children and no end tag, so it is consumed and the method
		// returns before the loop and the closing ReadEndElement.
		bool wasEmpty = reader.IsEmptyElement;
		reader.Read();
		if (wasEmpty)
			return;
		
		// Each pass reads one item holding a key and a value; the loop stops at the wrapper's end
		// tag.
		while (reader.NodeType != XmlNodeType.EndElement)
		{
			reader.ReadStartElement("item");
			
			reader.ReadStartElement("key");
			TKey key = (TKey)keySerializer.Deserialize(reader);
			reader.ReadEndElement();
			
			reader.ReadStartElement("value");
			TValue value = (TValue)valueSerializer.Deserialize(reader);
			reader.ReadEndElement();
			
			this.Add(key, value);
			
			reader.ReadEndElement();
			// Skips whitespace between items so the loop test sees either the next item or the
			// closing tag.
			reader.MoveToContent();
		}
		// Consumes the wrapper's end tag, leaving the reader on the next sibling as XmlSerializer
		// requires.
		reader.ReadEndElement();
	}

	/// <summary>
	/// Writes only the items, because the caller opens the wrapper element and closes it
	/// afterwards. For example, the pair "a" and 3 becomes an item whose key holds
	/// &lt;string&gt;a&lt;/string&gt; and whose value holds &lt;int&gt;3&lt;/int&gt;.
	/// </summary>
	public void WriteXml(XmlWriter writer)
	{
		XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
		XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

		foreach (TKey key in this.Keys)
		{
			writer.WriteStartElement("item");
			
			writer.WriteStartElement("key");
			keySerializer.Serialize(writer, key);
			writer.WriteEndElement();
			
			writer.WriteStartElement("value");
			TValue value = this[key];
			valueSerializer.Serialize(writer, value);
			writer.WriteEndElement();
			
			writer.WriteEndElement();
		}
	}
}

/// <summary>
/// Progress of one stage. IAPManager sets Unlock on the stage at CurrentStageID, used as a list
/// index, when the unlock product is bought.
/// </summary>
[Serializable]
public class Stage
{
	[SerializeField]
	private string name = string.Empty;
	[SerializeField]
	private bool unlock;
	[SerializeField]
	private bool completed;
	[SerializeField]
	private int id;
	[SerializeField]
	private int idWorld;

	public string Name
	{ get { return name; } set { name = value; } }
	public bool Unlock
	{ get { return unlock; } set { unlock = value; } }
	public bool Completed
	{ get { return completed; } set { completed = value; } }
	public int Id
	{ get { return id; } set { id = value; } }
	public int IdWorld
	{ get { return idWorld; } set { idWorld = value; } }
}

[Serializable]
public class Island
{
	[SerializeField]
	private int id;
	[SerializeField]
	private string name = string.Empty;
	[SerializeField]
	private bool unlock;
	[SerializeField]
	private bool comingsoon;
	[SerializeField]
	private int requiredStars;
	[SerializeField]
	private int medalsToUnlock;

	public int Id
	{ get { return id; } set { id = value; } }
	public string Name
	{ get { return name; } set { name = value; } }
	public bool Unlock
	{ get { return unlock; } set { unlock = value; } }
	public bool Comingsoon
	{ get { return comingsoon; } set { comingsoon = value; } }
	public int RequiredStars
	{ get { return requiredStars; } set { requiredStars = value; } }
	public int MedalsToUnlock
	{ get { return medalsToUnlock; } set { medalsToUnlock = value; } }
}

/// <summary>
/// The progress that is backed up to the cloud and restored from it.
/// </summary>
[Serializable]
public class GameAATemp
{
	[SerializeField]
	private int availableHints;
	[SerializeField]
	private int totalStars;
	[SerializeField]
	private int totalMedals;
	[SerializeField]
	private int totalLevels;
	[SerializeField]
	private List<Stage> stages = new List<Stage>();
	[SerializeField]
	private List<Island> islands = new List<Island>();
	/// <summary>
	/// Per-level values keyed by string, stored as a SerializableDictionary so XML serialization
	/// can write them.
	/// </summary>
	[SerializeField]
	private SerializableDictionary<string, int> levelProps = new SerializableDictionary<string, int>();
	/// <summary>
	/// Set by the ad-free and starter-pack purchases; IAPManager then shows the ad-free button as
	/// owned.
	/// </summary>
	[SerializeField]
	private bool adFree;

	public int AvailableHints
	{ get { return availableHints; } set { availableHints = value; } }
	public int TotalStars
	{ get { return totalStars; } set { totalStars = value; } }
	public int TotalMedals
	{ get { return totalMedals; } set { totalMedals = value; } }
	public int TotalLevels
	{ get { return totalLevels; } set { totalLevels = value; } }
	public List<Stage> Stages
	{ get { return stages; } set { stages = value; } }
	public List<Island> Islands
	{ get { return islands; } set { islands = value; } }
	public SerializableDictionary<string, int> LevelProps
	{ get { return levelProps; } set { levelProps = value; } }
	public bool AdFree
	{ get { return adFree; } set { adFree = value; } }
}

/// <summary>
/// The game state that all scenes share: the progress that is backed up, and the rest. Genuine has
/// no setter: nothing in the game sets it.
/// </summary>
[Serializable]
public class GameAA : GameAATemp
{
	[SerializeField]
	private List<Level> levels = new List<Level>();
	[SerializeField]
	private string language = "English";
	[SerializeField]
	private bool showGPS = true;
	[SerializeField]
	private bool genuine;
	[SerializeField]
	private string spendProbability = string.Empty;
	[SerializeField]
	private float playedTime;
	[SerializeField]
	private bool supportsShadow;
	[SerializeField]
	private bool goToTheShop;
	[SerializeField]
	private bool cameraAnimation;
	[SerializeField]
	private bool theyCanMove;
	[SerializeField]
	private bool theyMet;
	[SerializeField]
	private bool showWin;
	/// <summary>
	/// Index into Levels; sharing a level reads TargetTime from the entry at this index.
	/// </summary>
	[SerializeField]
	private int currentLevelID;
	[SerializeField]
	private int currentStageID;
	[SerializeField]
	private int currentIslandID;
	[SerializeField]
	private string currentLevelName = string.Empty;
	/// <summary>
	/// Sent as the move count when a finished level is shared.
	/// </summary>
	[SerializeField]
	private int moves;
	/// <summary>
	/// Time of the last rewarded Facebook share, as returned by toEpochTime; IAPManager compares it
	/// with facebookInterval to re-enable the share button.
	/// </summary>
	[SerializeField]
	private long lastTimeFacebook;

	public List<Level> Levels
	{ get { return levels; } set { levels = value; } }
	public string Language
	{ get { return language; } set { language = value; } }
	public bool ShowGPS
	{ get { return showGPS; } set { showGPS = value; } }
	public bool Genuine
	{ get { return genuine; } }
	public string SpendProbability
	{ get { return spendProbability; } set { spendProbability = value; } }
	public float PlayedTime
	{ get { return playedTime; } set { playedTime = value; } }
	public bool SupportsShadow
	{ get { return supportsShadow; } set { supportsShadow = value; } }
	public bool GoToTheShop
	{ get { return goToTheShop; } set { goToTheShop = value; } }
	public bool CameraAnimation
	{ get { return cameraAnimation; } set { cameraAnimation = value; } }
	public bool TheyCanMove
	{ get { return theyCanMove; } set { theyCanMove = value; } }
	public bool TheyMet
	{ get { return theyMet; } set { theyMet = value; } }
	public bool ShowWin
	{ get { return showWin; } set { showWin = value; } }
	public int CurrentLevelID
	{ get { return currentLevelID; } set { currentLevelID = value; } }
	public int CurrentStageID
	{ get { return currentStageID; } set { currentStageID = value; } }
	public int CurrentIslandID
	{ get { return currentIslandID; } set { currentIslandID = value; } }
	public string CurrentLevelName
	{ get { return currentLevelName; } set { currentLevelName = value; } }
	public int Moves
	{ get { return moves; } set { moves = value; } }
	public long LastTimeFacebook
	{ get { return lastTimeFacebook; } set { lastTimeFacebook = value; } }
}
