using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Shows an on/off preference as sprite alpha: 1 means on, anything else shows dimmed.
/// </summary>
public class PreferencesIntToggle : MonoBehaviour {
	public string key;
	public UISprite sprite;

	void OnEnable(){
		PreferencesManager.DataChanged += Reassign;
	}
	
	void OnDisable(){
		PreferencesManager.DataChanged -= Reassign;
	}
	
	
	void Reassign(Dictionary<string, object> data){
        try {
            if(data.ContainsKey(key)){
                // Values stored by MiniJSON are longs, so they are unboxed as long.
                if((long)data[key] == 1){
                    sprite.alpha = 1.0f;
                }else{
                    sprite.alpha = 0.3f;
                }
            }else{
                Debug.Log("There is no specified key: "+key);
            }
        }catch(Exception e) {
            Debug.Log("Exception at GameObject " + this.gameObject.name + ". Expception: " + e.Message);
        }
	}

    void OnClick() {
        Debug.Log(key + " toggled. ");
        // Stores 1 for on and -1 for off. Any other value, such as a stored 0, also shows as off,
        // so a click turns it on.
        if(PreferencesManager.Instance.getInt(key) != 1) {        
            PreferencesManager.Instance.setInt(key, 1);
	        sprite.alpha = 1.0f;
        }else {        
			PreferencesManager.Instance.setInt(key, -1);
        	sprite.alpha = 0.3f;
        }
    }
}
