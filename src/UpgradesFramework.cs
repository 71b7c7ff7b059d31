/*
 * Drives one upgrade button. On each DataChanged it reads its level and the bank from
 * PreferencesManager, finds child widgets named Slider, Price and Desc, and redraws them. A click
 * buys the next level when the bank covers prices[level]: it subtracts the price, adds a level and
 * reports the purchase to analytics. The closing addInt flush raises DataChanged again, which
 * reruns Reassign, so level and bank then match the stored values.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

//Handles clicks, level, and defines how everything is gonna work once clicked
public class UpgradesFramework : MonoBehaviour {
    public int level;                  // Current level
    public int maxLevel;              // Maximum level
    /// <summary>
    /// prices[i] is the cost of going from level i to i+1, so the array needs at least maxLevel
    /// entries.
    /// </summary>
    public int[] prices;              // Prices array

	public string prefName;			 // Preference database name to fetch data from
	public string mode;				 // Two modes: x - multiper upgrade, p - interest upgrade
	public float multiper;			 // Multiper/Incomer 

	public AudioClip boughtSound;
	public AudioClip failedSound;

    public GameObject notEnoughMoneyPanel;
    public AnimationCurve tweenCurve;

	/// <summary>
	/// Set and cleared within OnClick and reset by Reassign. A click that arrives while it is true
	/// is only logged.
	/// </summary>
	bool working;
    
	int bank;                        // My bank

	UILabel priceLabel;              // Direct Prefab price setter
	UILabel descLabel;               // Direct Prefab description setter
	UISlider slider;     			 // Direct Prefab progress controller

    string cachedText;

	public bool forceGetOnEnable;
    
	void OnEnable(){
		PreferencesManager.DataChanged += Reassign;
        if(forceGetOnEnable){
            Reassign(PreferencesManager.Instance.returnDataJson());
        }
    }  

    
	void OnDisable(){
		PreferencesManager.DataChanged -= Reassign;		
    }  


	/// <summary>
	/// The dictionary argument is ignored. Values come through GetInt, which may add a missing
	/// prefName key as 0.
	/// </summary>
	void Reassign(Dictionary<string,object> dict){
        level = PreferencesManager.Instance.GetInt(prefName);
        bank = PreferencesManager.Instance.GetInt("bank");		

		// Children are found by exact name on every event. A missing child leaves its field null,
		// and UpdateDisplay then throws.
		foreach(Transform trans in transform){
			if(trans.gameObject.name == "Slider"){
				slider  = trans.gameObject.GetComponent<UISlider>();
			}else if(trans.gameObject.name == "Price"){
				priceLabel  = trans.gameObject.GetComponent<UILabel>();		
			}else if(trans.gameObject.name == "Desc"){
				descLabel  = trans.gameObject.GetComponent<UILabel>();		
			}
        }

        UpdateDisplay();

		working = false;
    }    

    //Update for new level
	void OnClick(){		
        if(!working){   
			working = true;
            if (level < maxLevel){
                // For example, at level 2 with prices {50,100,200} and a bank of 150, 200 > 150,
                // so the panel slides in. With a bank of 250, the level becomes 3 and 200 is paid.
                if (prices[level] <= bank){
                    level++;
                    	CustomEventLogger.LogTransaction(UnityEngine.Random.Range(0, 100000).ToString(),  0.0f, "In-game currency", "Upgrades", prefName+"_"+level, 1);
						// substrInt does not save. The addInt call next flushes both changes at
						// once and raises DataChanged.
						PreferencesManager.Instance.substrInt("bank",prices[level-1]);
						PreferencesManager.Instance.addInt(prefName, 1);
						NGUITools.PlaySound(boughtSound, 1.0f, 1.0f);
                        Dataspin.Instance.PurchaseItem(prefName+"_"+level, 1, 0, 0.0);
						UpdateDisplay();
                    	com.mobileapptracking.MATItem item = new com.mobileapptracking.MATItem();
                    	item.name = prefName+"_"+level;
                    	item.unitPrice = prices[level-1];
                    	item.quantity = 1;
                    	item.revenue = 0.0;
                    	com.mobileapptracking.MATItem[] items = {item};
                    	MATBinding.MeasureActionWithEventItems("purchase", items, 1, 0.0, "InGame Currency", null, 0, null, null);         
                }else{                                                    
                    Debug.Log("Not enough money to buy ");
                    CustomEventLogger.LogEvent(EventName.NotEnoughInGameCurrency, "Monetization", string.Empty, 0.0f);
                    NGUITools.SetActive(notEnoughMoneyPanel, true);
                    // Slides the panel from x = -600 to the origin over 0.8 s along tweenCurve.
                    TweenPosition tween = TweenPosition.Begin(notEnoughMoneyPanel, 0.8f, new Vector3(0.0f, 0.0f, 0.0f));
                    tween.from = new Vector3(-600.0f, 0.0f, 0.0f);
                    tween.animationCurve = tweenCurve;
                }               
            }else{
                Debug.Log("Maxed out!");
            }
                        
            working = false;            
        }else{
            Debug.Log("Working...");
        }
	}


    /// <summary>
    /// cachedText keeps the first Desc text with its &lt;p&gt; or &lt;x&gt; placeholder, so each
    /// redraw fills in the template rather than an already-filled string.
    /// </summary>
    void UpdateDisplay() {
        if(cachedText == null)
            cachedText = descLabel.text;
        string newText = cachedText;
        // displays price & slided value 
        if(level < maxLevel){
            priceLabel.text = "$" + prices[level].ToString();
			if(mode == "p"){
				// For example, multiper 2.5 at level 3 shows "7.5%".
				newText = newText.Replace("<p>", (multiper*level).ToString("f1") + "%");				
			}else if (mode == "x"){
                // For example, multiper 0.25 at level 2 shows "1.5".
                newText = newText.Replace("<x>", (1f + (multiper * level)).ToString());			
            }else{
                Debug.Log("Unsupported case");
            }
			descLabel.text = newText;
			// 1.0f makes the division floating point, so level 3 of 5 gives 0.6 instead of 0.
			slider.value = (1.0f*level)/maxLevel;
        }else{ // if we are on a max level then set slider to max and display "MAX"
			// At max level the price label keeps whatever text it last had.
			slider.value = 1;
			descLabel.text = "MAX";
        }
    }
}
