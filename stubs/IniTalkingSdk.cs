// Stand-in for the analytics service the game reports to (not available here): it prints each
// event with its parameters through Debug.Log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class IniTalkingSdk {
    public static IniTalkingSdk Instance { get; } = new IniTalkingSdk();

    public void OnEvent(string name) {
        OnEvent(name, null);
    }

    public void OnEvent(string name, Dictionary<string, object> parameters) {
        string args = parameters == null ? "" : " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";
        Debug.Log("[event] " + name + args);
    }
}
