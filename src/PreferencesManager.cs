/*
 * Keeps all saved game data in one string-keyed dictionary, stored as a MiniJSON string under the
 * PlayerPrefs key "data". Instance lazily creates a persistent GameObject. The first GetInt or
 * GetFloat on a store that is not ready runs checkMemory, which parses that string or, if it is
 * absent, writes a default database. Integers are held boxed as long and decimals as double, so
 * getters unbox to exactly those types. setInt, addInt and addFloat end in flush, while setFloat,
 * toggleInt and substrInt change only memory until a later flush.
 */
using UnityEngine;
using System;
using System.Text;
using System.Linq;
using System.Collections.Generic;


//Usage
/*
	Data format: Key <-> Value [Key == string, Value == object]

	Get data from db using getter methods
	Use event OnDataChanged to properly sync money
	Use PreferencesManager.Instance.flush() to save db on device
*/
public class PreferencesManager : MonoBehaviour{
	public static PreferencesManager _instance;
	public static GameObject gamePrefsPrefab;
    
    public bool isDebug;    
    /// <summary>
    /// Becomes true only after checkMemory loads successfully. createNewDB leaves it false, so the
    /// next read on a store that is not ready loads the database just written.
    /// </summary>
    private bool isReady;
    /// <summary>
    /// Set when the stored string cannot be parsed into a dictionary. GetInt then falls back to
    /// getInt, and GetFloat returns 0.
    /// </summary>
    private bool isCorrupted;

    public Dictionary<string,object> dataJson;
    private long objectZero;

    public string logTag = "Preferences";

    long objectOne = 1;

    public delegate void OnDataChanged(Dictionary<string, object> data);
    /// <summary>
    /// Static, so listeners can subscribe before any instance exists. Handlers receive the live
    /// dictionary itself.
    /// </summary>
    public static event OnDataChanged DataChanged;

    public static PreferencesManager Instance{
        get{
            if(_instance == null){             
                CreateInstance();
            }
            return _instance;
        }

    }

    public void PrintDatabase() {
        foreach(KeyValuePair<string, object> pair in dataJson) {
            Log("Key: " + pair.Key + ", Value: " + pair.Value);
        }
    }
	
	/// <summary>
	/// Does not load any data. The store stays not ready until GetInt, GetFloat or init runs
	/// checkMemory.
	/// </summary>
	public static void CreateInstance(){
        Debug.Log("Creating PreferencesManager instance!");
		_instance = new GameObject("PreferencesManager").AddComponent<PreferencesManager>();
	}
	
    public void Log(string msg) {
        if(isDebug)
            Debug.Log(logTag + ": " +msg);
    }
    
    public void init() {
        Log("inited!");
        // checks key/inits dictionary
        checkMemory();            
    }

    // returns user data dictionary, null if data is not ready
	public Dictionary<string, object> returnDataJson(){
        return dataJson;
    }
    
    // getters

    public int getInt(string key){
        // Skips the readiness check, so dataJson must already be loaded. A missing key reads as 0
        // without being added.
        if(dataJson.ContainsKey(key)){            
            return (int)((long)dataJson[key]);
        }
        return 0;
    }
    
    /// <summary>
    /// Unlike getInt, when the store is ready a missing key is added as 0 and flushed, which raises
    /// DataChanged.
    /// </summary>
    public int GetInt(string key){
        if(isReady && !isCorrupted && dataJson != null){
            Log("GetInt - db ready!");
            if(dataJson.ContainsKey(key)){            
                return (int)(long)dataJson[key];
            }else {
                Log("GetInt - dataJson.ContainsKey(key) == false, returning 0 and flushing...");
                dataJson.Add(key, objectZero);
                flush();
                return 0;
            }          
        }else{
            Log("GetInt - db not ready!");
            // if data is not ready, fetch it
            checkMemory();
            // and return same value
            return getInt(key);
        }
    }

    /// <summary>
    /// For a brand-new database the recursion runs twice. The first checkMemory creates the
    /// database with isReady still false, so the next call loads it from PlayerPrefs and then
    /// reads.
    /// </summary>
    public float GetFloat(string key) {
        if(isReady && !isCorrupted){     
            if(dataJson.ContainsKey(key)){        
                // The value must be boxed as a double. A stored long here throws
                // InvalidCastException.
                return (float)(double)dataJson[key];
            }            
            return 0;
        }else{
            // if data is not ready, fetch it
            // creating a new db if it doesn't exist
            checkMemory();
            // and return same value; corrupted data reads as 0
            return isCorrupted ? 0 : GetFloat(key);
        }
    }
	
    // pref specific methods start
	public int toggleInt(string key){        
        // Flips only 0 and 1, leaving other values as they are. Nothing is flushed and no event is
        // raised.
        if((long)dataJson[key] == 0){
            dataJson[key] = objectOne;
        }else if((long)dataJson[key] == 1){
            dataJson[key] = objectZero;
        }
        return (int)(long)dataJson[key];
    }
    // pref specific methods end
    
    public string getString(string key){
        if(containsValue(key)){            
            return (string)dataJson[key];
        }
        return null;
    }
    
    
    // setters
    public void setInt(string key, int val){        
        dataJson[key] = (long)val;
        flush();
    }
    
    public void setFloat(string key, float val){
        // Not flushed, so the change stays in memory until another setter or add call flushes.
        dataJson[key] = (double)val;
    }
    
    // adders

    public void addInt(string key, int val) {
        if(containsValue(key)) {
            try {
                // A stored value that is not a long throws, is logged and is left unchanged, yet
                // the dictionary is still flushed below.
                dataJson[key] = val + (long)dataJson[key];
            }catch(Exception e) {
                Debug.Log("Exception: " + e + ", dataJson: " + dataJson);
            }
        }else {
            dataJson.Add(key, (long)val);
        }
        flush();
    }
    
    public void addFloat(string key, float val){
        // For example, a stored 100L fails the double unbox and falls back to 100. Adding 0.5 then
        // stores 100.5 as a double.
        double prev = 0;
        if(containsValue(key)){
            try{
                prev = (double)dataJson[key];
            }catch(Exception e) {
                Log(e.Message);
                prev = (long)dataJson[key];
            }            
        } else {
            // This boxed float is replaced below by val + prev as a double, since prev stays 0.
            dataJson.Add(key, val);
        }

        dataJson[key] = val + prev;
        Log("New float " + key + ": " + dataJson[key]);
        flush();
    }

    // subtractors. subtractors return -1 when sub ends up with negative value, 1 when substraction completed seccessfully
    public int substrInt(string key, int val){
        // For example, 100 - 150 = -50 fails and keeps 100, while 100 - 60 = 40 is stored. There
        // is no flush, so the change is saved only by a later flush.
        if(((long)dataJson[key] - val) >= 0){
            dataJson[key] = (long)dataJson[key] - val;            
            return 1;
        }
        return -1;
    }


    void Awake (){
        DontDestroyOnLoad(this.gameObject);
    }
    
    public void flush(){
		try{
            // Serializing first means that if it throws, no event is raised and the earlier
            // PlayerPrefs string is kept.
            string serializedJson = MiniJSON.Json.Serialize(dataJson);
            // Listeners run before the save. If any of them throws, the save is skipped and the
            // failure is only logged.
            if(DataChanged != null)
                DataChanged(dataJson);            
            PlayerPrefs.SetString("data", serializedJson);
            Log("New prefs saved!");
        }catch(Exception e){
            Log("Flush failed! " + e.Message + ":" + e.StackTrace);
        }		
    }
		
	// checks if key exists. if not, creates new db. if db is corrupted, marks it as corrupted
	void checkMemory(){
        string debugStrBank = string.Empty;
        if(PlayerPrefs.HasKey("data")){
            try{
                string dataString = PlayerPrefs.GetString("data");
                Log("Data loaded! Data: " + dataString);
                // as yields null for JSON that is not an object. The Count access below then
                // throws, which lands in the catch and marks the data corrupted.
                dataJson = MiniJSON.Json.Deserialize(dataString) as Dictionary<string, object>;

                for(int i = 0; i < dataJson.Count; i++){
                    KeyValuePair<string, object> item = dataJson.ElementAt(i);
                    debugStrBank += "|" + item.Key + ":" + item.Value;
                }
                Log(debugStrBank);
                isReady = true;
                isCorrupted = false;
                // invoke a change event
                if(DataChanged != null)
                    DataChanged(dataJson);
            }catch(Exception e){                
                // If deserialising failed, dataJson may be null, and then nothing is logged here.
                for(int i = 0; dataJson != null && i < dataJson.Count; i++){
                    KeyValuePair<string, object> item = dataJson.ElementAt(i);
                    debugStrBank += "|" + item.Key + ":" + item.Value;
                }
                Log(debugStrBank);
                Log("Data corrupted! Details: " + e.Message + " / " + e.StackTrace);
                // isReady is not reset here, so reads rely on isCorrupted to tell that the loaded
                // data is unusable.
                isCorrupted = true;
			}
        }else{
            Log("There is no data yet. Creating database!");
            createNewDB();
        }
        
	}

	bool containsValue(string key){
        // checks dictionary for specified key
        return (dataJson.ContainsKey(key));
    }

	/// <summary>
	/// Integers are boxed as long (objectZero, objectOne, 100L) and time_played as the double 0.1,
	/// matching the types the getters unbox to.
	/// </summary>
	void createNewDB(){
        Dictionary<string, object> newDict = new Dictionary<string, object>();
		newDict.Add("time_played", 0.1);
		newDict.Add("bank", 100L);
        newDict.Add("notfirstplay", objectZero);
        newDict.Add("dodged", objectZero);
        newDict.Add("swiftness", objectZero);
        newDict.Add("score_multiper", objectZero);
        newDict.Add("rewind_tokens", objectOne);
        newDict.Add("bonusfreq", objectZero);
        newDict.Add("cubesize", objectZero);
        newDict.Add("spent_on_upgrades", objectZero);
        newDict.Add("music", objectOne);
        newDict.Add("sounds", objectOne);
        newDict.Add("remove_ads", objectZero);
        newDict.Add("deaths", objectZero);        
        newDict.Add("notifications_subscribed", objectZero);
        newDict.Add("events_survived_total", objectZero);
        newDict.Add("rewinds_count", objectZero);
        newDict.Add("score_doubler", objectZero);
        newDict.Add("tunnel_deaths", objectZero);
		newDict.Add("squaring_deaths", objectZero);
		newDict.Add("inversion_deaths", objectZero);
		newDict.Add("blizzard_deaths", objectZero);
		newDict.Add("meteorstorm_deaths", objectZero);
        newDict.Add("circus_deaths", objectZero);
		newDict.Add("slalom_deaths", objectZero);
		newDict.Add("betrayal_deaths", objectZero);

		dataJson = newDict;
		// Writes to PlayerPrefs directly instead of calling flush, then raises DataChanged itself
		// after saving.
		string jsonStr = MiniJSON.Json.Serialize(newDict);
	    PlayerPrefs.SetString("data", jsonStr);
	    Log("Database created! Data: "+jsonStr);

        // invoke a change event
        if(DataChanged != null)
            DataChanged(dataJson);
    }
}
