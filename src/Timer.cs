/*
 * Counts play time in tenths of a second, keeping the value only as a string encoded through
 * DataEncryption. Every 0.1 s tick decodes it, advances it and encodes it again. While isRunning
 * is cleared, the time is reset to zero each frame, and CTime returns the decoded text.
 */
using UnityEngine;
using System.Collections;

public class Timer : MonoBehaviour 
{
    /// <summary>
    /// Member Variables
    /// </summary>
    #region Member Variables
    private string encodedTime;
    private float dt = 0.1f;
    public bool isRunning =true;
    #endregion


    /// <summary>
    /// Methods
    /// </summary>
    #region Methods

    IEnumerator Start()
    {
        Reset();        
        while(true)
        {
            if(isRunning)
            {
                //decode the current time and save its pieces in varaiables
                string[] decodedTime = DataEncryption.Base64Decode(encodedTime).Split(':');

                int hours = int.Parse(decodedTime[0]);
                int minutes = int.Parse(decodedTime[1]);
                int seconds = int.Parse(decodedTime[2]);
                // The fourth field holds tenths, so 04 becomes 0.4, one tick makes it 0.5, and it
                // is written back as 05.
                float floatSecondParts = int.Parse(decodedTime[3]) / 10f;
            
                floatSecondParts = floatSecondParts + dt;
                if (floatSecondParts >= 1)
                {                   
                    floatSecondParts = 0;
                    seconds++;
                }
                string strSecondParts = Timer.getStringTime((int)(floatSecondParts * 10));
            
                // Seconds at 60 wrap to 0 and carry a minute, and minutes carry into hours the
                // same way; hours have no upper limit.
                if(seconds >= 60)
                {
                    seconds = 0;
                    minutes++;
                }
                string strSeconds = Timer.getStringTime(seconds);                
                if(minutes >= 60)
                {
                    minutes = 0;
                    hours++;
                }
                string strMinutes = Timer.getStringTime(minutes);
                string strHours = Timer.getStringTime(hours);

                encodedTime = DataEncryption.Base64Encode(strHours + ":" + strMinutes + ":" + strSeconds + ":" + strSecondParts);
                // Each tick adds a fixed 0.1 s and then waits dt of scaled game time, so the count
                // advances in steps rather than reading a clock.
                yield return new WaitForSeconds(dt);
            }
            else
            {
                Reset();       
                yield return new WaitForSeconds(0);
            }
        }

    }
	
    /// <summary>
    /// UTils Method
    /// convert numbers from int to well string
    /// I mean like thow digits with zero sign ahead
    /// example 01,02,05 
    /// </summary>	
	public static string getStringTime(int value)
	{
		string returnStrValue = string.Empty;
		
		// Values under 10 get one leading zero, so 7 gives 07 while 12 and 123 stay as they are.
		if (value < 10)
		{
			returnStrValue += "0";
		}
		returnStrValue += value;
		return returnStrValue;
	}

    public void Reset()
    {
        encodedTime = DataEncryption.Base64Encode("00:00:00:00");
    }
	#endregion

    /// <summary>
    /// Custom Getters
    /// </summary>
    #region Getters
    public string CTime
    {
        get
        { 
            return DataEncryption.Base64Decode(encodedTime);
        }
    }
    #endregion
}
