using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The level board: the route the hero walks, and the two characters that the other scripts find
/// through it. Loads the levels data when the game holds none yet.
/// </summary>
public class TileManager : MonoBehaviour
{
	public static Transform nino;
	public static Transform nina;

	public List<Vector3> Path = new List<Vector3>();

	void Awake ()
	{
		nino = GameObject.FindWithTag("Player").transform;
		nina = GameObject.FindWithTag("Nina").transform;

		if (GameManager.AA.Levels.Count == 0)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(List<Level>));
			GameManager.AA.Levels = (List<Level>)serializer.Deserialize(new StringReader(Resources.Load<TextAsset>("Levels").text));
		}
	}
}
