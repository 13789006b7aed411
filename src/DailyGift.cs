/*
 * Serializable pairing of an item type with an amount.
 */
using UnityEngine;

[System.Serializable]
public class DailyGift
{
	public TYPEITEM type;
	public int amount;
}
