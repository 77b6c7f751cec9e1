/*
 * Each frame writes a countdown to TimeLimit: time left until endTime when it is non-zero,
 * otherwise time left today.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class UILimitTimeItem : MonoBehaviour {

    public uint endTime;
    public Text TimeLimit;

	void Awake () {
	
	}
	
	void Update () {
        if (TimeLimit != null)
        {
            if (endTime != 0)
            {
                TimeLimit.text = TimeFormat.GetLeftTimeHMS(endTime);
            }
            else {
                TimeLimit.text = TimeFormat.GetTodayLeftTime();
            }
        }
	}
}
