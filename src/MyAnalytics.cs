/*
 * Each public method sends one named custom analytics event through Send. Send reads the current
 * selection from StageManager each time, so an event reports whatever section, stage and level are
 * selected when it is sent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Stage events for analytics, each with the selected section, local stage and level.
/// </summary>
public class MyAnalytics : Singleton<MyAnalytics>
{
    public void StageStart() { Send("StageStart", null); }
    public void StageRetry() { Send("StageRetry", null); }
    public void StageLoadCount() { Send("StageLoad", null); }
    public void PlaySolution() { Send("PlaySolution", null); }
    public void StageClear(float seconds) { Send("StageClear", seconds); }

    void Send(string eventName, object seconds)
    {
        StageManager stageManager = Singleton<StageManager>.Instance;
        Dictionary<string, object> data = new Dictionary<string, object>();
        // Section and level go as their ToString names, the local stage as the value StageManager
        // returns.
        data.Add("section", stageManager.GetSelectSection().ToString());
        data.Add("stage", stageManager.GetSelectLocalStage());
        data.Add("level", stageManager.GetSelectLevel().ToString());
        // Only StageClear passes seconds, so only its event carries a time key.
        if (seconds != null)
            data.Add("time", seconds);
        Analytics.CustomEvent(eventName, data);
    }
}
