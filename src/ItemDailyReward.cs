/*
 * Component exposing day and amount labels, an effect object and an item type.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemDailyReward : MonoBehaviour
{
	public Text txtDay;
	public GameObject eff;
	public Text txtAmount;
	public TYPEITEM type;
}
