/*
 * Writes one stored preference into this object's UILabel, putting it in place of <val> in the
 * text template. This happens on every DataChanged, and also on enable when forceGetOnEnable is
 * set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class assignDataValue : MonoBehaviour {
    public string prefKey;
    public Type type;
    public string text;
    public string stringFormat;
    public enum Type {
        Int,
        Float,
        String
    }

    public bool forceGetOnEnable;

    void OnEnable() {
        PreferencesManager.DataChanged += Reassign;
        if(forceGetOnEnable) {
            Reassign(PreferencesManager.Instance.returnDataJson());
        }
    }

    void OnDisable() {
        PreferencesManager.DataChanged -= Reassign;
    }

    void Reassign(Dictionary<string, object> data) {
        string parsedData = null;
        // An empty template becomes "<val>", so the label shows just the value.
        if(text == null || text == string.Empty) {
            text = "<val>";            
        }
        switch(type) {
            // Int uses the boxed object's ToString, so any stored type prints. Float needs a boxed
            // double, and a missing key throws for every type.
            case Type.Int :
                parsedData = data[prefKey].ToString();
                break;
            case Type.Float :
                parsedData = ((float)(double)data[prefKey]).ToString(stringFormat);
                break;
            case Type.String :
                parsedData = (string)data[prefKey];
                break;
        }
        gameObject.GetComponent<UILabel>().text = text.Replace("<val>", parsedData);
    }
}
