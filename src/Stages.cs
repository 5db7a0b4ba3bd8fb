/*
 * Serializable stage data: name, sub-stage count, score gates, art and colours, plus difficulty
 * settings; CloudBank reads the cloud range.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Stages  {
	public string stageName;
	public int stageID;
	public int noSubStages;
	public List<int> scoreGates;
	public string playerPref;
	public string stageArt;
	public Color backgroundColor;
	public DifficultyData difficultyData;

	/// <summary>
	/// Integer division happens before conversion, so a first gate of 12 gives 2, not 2.4.
	/// </summary>
	public float GetCheckpointInterval(){
		return scoreGates [0] / 5;
	}
}

[System.Serializable]
public class LayerArt{
	public List<Sprite> sprites;
	public float xOffset;
	public Color darkColor;
	public Color brightColor;
}

[System.Serializable]
public class DifficultyData{
	public float moveSpeed;
	public float gravity;
	public float jumpForce;
	public int cloudDensity;

	public int cloudRangeMin;
	public int cloudRangeMax;
}
