/*
 * Serializable date record, so Unity can save and show its fields.
 */
using UnityEngine;
[System.Serializable]
public class TimeChecker{
    public int totalDay;
    public int day;
    public int month;
    public int year;
}
