/*
 * Holds one score with its player name; the name starts empty rather than null.
 */
using UnityEngine;

public class ScoreData
{
	public float score;
	public string name = string.Empty;
}
