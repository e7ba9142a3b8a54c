/*
 * Serializable data for one vehicle icon: sprite, label, click command, price, four stats and a
 * star rating.
 */
using UnityEngine;
using System;

[Serializable]
public class VehIconInfo {
	public string SpriteName;
	public string Label;
	public string Command;
	public int Price;
	public int AccelStat;
	public int MaxSpStat;
	public int HandlStat;
	public int StrenStat;
	public float StarRating;
}
