/*
 * On Start, asks the hosting page to run getInfo, then waits each frame until the page answers
 * through OnResultReturn. The answer, as a string, is stored in strResult and sent to the
 * OnLoggedIn handler of the FaceBookHandler on GeneralObject. The callExternalWebMethod overloads
 * pass a page function name with zero to four string arguments.
 */
using UnityEngine;
using System.Collections;


public class WebCommunication : UnityEngine.MonoBehaviour
{
	private bool resultReturned = false;
	private object obsResult=null;
	private string strResult=string.Empty;

	public WebCommunication()
		{
		}
	void Start ()
	{	
		StartCoroutine(UserInfoFromWebRequest("getInfo"));
	}
	
	IEnumerator UserInfoFromWebRequest(string methodName)
			{
				callExternalWebMethod(methodName);
				
				// WaitForSeconds(0) resumes on a later frame, so this loop checks the flag once
				// per frame without blocking the game.
				while (!resultReturned)
					{
						yield return new WaitForSeconds(0.0f);
					}
					
					strResult = obsResult.ToString();
					GameObject.Find("GeneralObject").GetComponent<FaceBookHandler>().SendMessage("OnLoggedIn",strResult);
                    StopCoroutine("UserInfoFromWebRequest"); 
                    yield return new WaitForSeconds(0.0f);
	}
    public void callExternalWebMethod(string name)
                {
			Application.ExternalCall(name);
		}
	public void callExternalWebMethod(string name, string p1)
		{
		Application.ExternalCall(name,p1);
		}
	public void callExternalWebMethod(string name, string p1,string p2)
		{
			Application.ExternalCall(name,p1,p2);
		}
	public void callExternalWebMethod(string name, string p1, string p2, string p3)
		{
			 Application.ExternalCall(name, p1, p2, p3);
		}
	public void callExternalWebMethod(string name, string p1, string p2,string p3,string p4)
		{
			Application.ExternalCall(name,p1,p2,p3,p4);
		}
	
	/// <summary>
	/// Sets the flag that releases the wait loop in UserInfoFromWebRequest and stores the answer
	/// that the loop then reads.
	/// </summary>
	public void OnResultReturn(object ob)
		{
			resultReturned=true;
			obsResult = ob;
		}
		public bool ResultReturned
		{
			get{return resultReturned;}
		}
		public string StrResult
		{
			get{return strResult;}
		}
}
