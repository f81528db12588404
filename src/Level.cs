/*
 * Holds one level's data as set in the inspector or serialized: its name, tile and hint lists, and
 * its target move count and time. FacebookShare formats TargetTime as a duration when sharing.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class Level
{
	[SerializeField]
	private string name = string.Empty;
	[SerializeField]
	private List<tls> tiles;
	[SerializeField]
	private List<hint> hints;
	[SerializeField]
	private int targetMoves;
	[SerializeField]
	private float targetTime;
	[SerializeField]
	private bool isStarMode;

	public string Name
	{ get { return name; } set { name = value; } }
	public List<tls> Tiles
	{ get { return tiles; } set { tiles = value; } }
	public List<hint> Hints
	{ get { return hints; } set { hints = value; } }
	public int TargetMoves
	{ get { return targetMoves; } set { targetMoves = value; } }
	public float TargetTime
	{ get { return targetTime; } set { targetTime = value; } }
	public bool IsStarMode
	{ get { return isStarMode; } set { isStarMode = value; } }


}

[Serializable]
public class tls
{
}

[Serializable]
public class hint
{
}
