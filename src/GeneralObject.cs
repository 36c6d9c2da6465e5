using UnityEngine;

public class GeneralObject : MonoBehaviour {
    // Static singleton property
    
    public static GeneralObject generalInstance = null;	
    public static bool isMainMenuActivitate = false;
    
    string tempcoins;
    string ds;
    string tc;
    
    
    void Awake () {
        tempcoins = DataEncryption.Base64Encode("0");
        ds = DataEncryption.Base64Encode("0");
        tc = DataEncryption.Base64Encode("0");
        this.enabled = true; 
        if (generalInstance == null) {
            
            DontDestroyOnLoad(gameObject);
            generalInstance = this;
            this.GetComponent<Timer>().enabled = true;   
        } else {
            Destroy(gameObject);
        }
        
    }

    public void Reset(){
        this.GetComponent<Timer>().Reset();
        this.GetComponent<Timer>().isRunning = false;
        this.ds = DataEncryption.Base64Encode("0");
        this.tc = DataEncryption.Base64Encode("0");
    }


    public string TempCoins {
        get {
            return DataEncryption.Base64Decode(this.tempcoins);
        }

        set {

            this.tempcoins = DataEncryption.Base64Encode (value.ToString ());
        }
    }



    public string Deaths {
        get {
            return DataEncryption.Base64Decode(this.ds);
        }
        
        set {
            
            this.ds = DataEncryption.Base64Encode (value.ToString ());
        }
    }
    
    // Total Coins
    
    public string TotalCoins {
        get {
            return DataEncryption.Base64Decode(this.tc);
        }
        
        set {
            
            this.tc = DataEncryption.Base64Encode (value.ToString ());
        }
    }
    
}
