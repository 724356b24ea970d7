/*
 * Supplies the SDK's app parameter interface with one fixed SSID entry and one fixed extra
 * parameter, each in a new dictionary per call.
 */
using System.Collections.Generic;
using FenvaDex.Union;
using UnityEngine;

internal class LGAppParam : ILGAppParam {
    public Dictionary<string, string> GetAppSSIDs() {
        var ssids = new Dictionary<string, string>();
        ssids.Add("lg_param_ssid_key", "lg_param_value");
        return ssids;
    }

    public Dictionary<string, string> GetExtraParams() {
        var extraDic = new Dictionary<string, string>();
        extraDic.Add("lg_param_exra_key", "lg_param_value");
        return extraDic;
    }
}
