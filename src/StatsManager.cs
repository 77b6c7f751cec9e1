/*
 * Holds traffic and scene-object counters and location fields that other code writes. It also
 * works out per-second send and receive rates. Rates are measured only while
 * ApplicationManager.showStats is on, and they use the wall-clock second of the minute.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

//显示网络信息
public class StatsManager : Singleton<StatsManager> {
    public int disNetCount = 0;
    public bool useBGP = false;
    public float sendBytes;
    public float sendTotalBytes;
    public float revBytes;
    public float revTotalBytes;
    public int roleCount = 0;
    public int monsterCount = 0;
    public int staticObjectCount = 0;

    public string cityCode;
    public string city;
    public string country;
    public string countryCode;
    public string province;
    public double latitude;
    public double longitude;

    /// <summary>
    /// Seconds since GameBegin; before GameBegin is called this is the time since startup.
    /// </summary>
    public float gameTime {
        get {
            return Time.time - beginTime;
        }
    }


    private float beginTime;

    //网速统计
    private float statSendTime = -1f;
    private float statSendBytes;
    private float statRevTime = -1f;
    private float statRevBytes;

    public void GameBegin() {
        beginTime = Time.time;
    }

    public void AddSendBytes(float bytes) {
        if (ApplicationManager.showStats) {
            DateTime now = System.DateTime.Now;
            // Only the second-of-minute field (0–59) is compared, so a negative difference wraps.
            // Example: window started at second 58 and now is 1, giving -57 + 60 = 3.
            float elapsed = now.Second - statSendTime;
            if (elapsed < 0f) {
                elapsed += 60f;
            }
            // The first call only stamps the window start. Once a second has passed, the previous
            // window's total is published in KB and this call's bytes start the new window.
            if (elapsed >= 1f && statSendTime != -1) {//空格本地时间
                statSendTime = System.DateTime.Now.Second;
                sendBytes = statSendBytes / 1024f;
                statSendBytes = bytes;
            } else {
                if (statSendTime == -1f) {
                    statSendTime = System.DateTime.Now.Second;
                }
                statSendBytes += bytes;
            }
            sendTotalBytes += bytes;
        }
    }

    /// <summary>
    /// Mirrors AddSendBytes for received traffic.
    /// </summary>
    public void AddRevBytes(float bytes) {
        if (ApplicationManager.showStats) {
            DateTime now = System.DateTime.Now;
            float elapsed = now.Second - statRevTime;
            if (elapsed < 0f) {
                elapsed += 60f;
            }
            if (elapsed >= 1f && statRevTime != -1) {//空格本地时间
                statRevTime = System.DateTime.Now.Second;
                revBytes = statRevBytes / 1024f;
                statRevBytes = bytes;
            } else {
                if (statRevTime == -1f) {
                    statRevTime = System.DateTime.Now.Second;
                }
                statRevBytes += bytes;
            }
            revTotalBytes += bytes;
        }
    }
}
