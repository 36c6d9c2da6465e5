/*
 * Keeps a single object alive across scene loads that holds the run's coin and death counts,
 * stored as Base64 text and exposed as plain strings through properties. The first instance to
 * wake survives and enables its Timer; any later copy destroys itself.
 */
using UnityEngine;

public class GeneralObject : MonoBehaviour {
    // Static singleton property
    
    public static GeneralObject generalInstance = null;	
    public static bool isMainMenuActivitate = false;
    
    string tempcoins;
    string deaths;
    string totalCoins;
    
    
    void Awake () {
        // All three counters start as the encoded form of 0 so the getters can decode them from
        // the first read.
        tempcoins = DataEncryption.Base64Encode("0");
        deaths = DataEncryption.Base64Encode("0");
        totalCoins = DataEncryption.Base64Encode("0");
        this.enabled = true; 
        if (generalInstance == null) {
            
            DontDestroyOnLoad(gameObject);
            generalInstance = this;
            this.GetComponent<Timer>().enabled = true;   
        } else {
            Destroy(gameObject);
        }
        
    }

    /// <summary>
    /// Resets the Timer and zeroes deaths and total coins; TempCoins keeps its value.
    /// </summary>
    public void Reset(){
        this.GetComponent<Timer>().Reset();
        this.GetComponent<Timer>().isRunning = false;
        this.deaths = DataEncryption.Base64Encode("0");
        this.totalCoins = DataEncryption.Base64Encode("0");
    }


    public string TempCoins {
        get {
            return DataEncryption.Base64Decode(this.tempcoins);
        }

        set {

            this.tempcoins = DataEncryption.Base64Encode (value);
        }
    }



    public string Deaths {
        get {
            return DataEncryption.Base64Decode(this.deaths);
        }
        
        set {
            
            this.deaths = DataEncryption.Base64Encode (value);
        }
    }
    
    // Total Coins
    
    public string TotalCoins {
        get {
            return DataEncryption.Base64Decode(this.totalCoins);
        }
        
        set {
            
            // Setting TotalCoins to 25 stores MjU=, and reading it back decodes to 25.
            this.totalCoins = DataEncryption.Base64Encode (value);
        }
    }
    
}
