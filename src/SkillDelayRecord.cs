using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Skill requests the main player sent and the server has not yet answered with a flow step: the
/// time of each request, kept until the skill's first flow step arrives.
/// </summary>
public static class SkillDelayRecord
{
    static Dictionary<int, float> s_requests = new Dictionary<int, float>();

    public static void RecordSkillRequest(int skillID)
    {
        s_requests[skillID] = Time.time;
    }

    /// <summary>
    /// The server ran a flow step of the skill: the request is answered, and the delay logged.
    /// </summary>
    public static void CheckSkillFlow(int ruleID)
    {
        float requestTime;
        if (!s_requests.TryGetValue(ruleID, out requestTime))
        {
            return;
        }
        s_requests.Remove(ruleID);
        GameLogManager.LogWarningFormat("skill {0} answered after {1:F3}s", ruleID, Time.time - requestTime);
    }
}
