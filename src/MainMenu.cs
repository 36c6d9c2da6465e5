/*
 * Runs the main menu, which is built from sprite "blocks". Each frame Update raycasts from the
 * pointer, highlights the block under it, and acts on a click or touch release: it loads "level1"
 * or "score" through the LoadSceneAsync on GeneralObject, or opens a configured URL. Start
 * resolves any missing references by object name and resets GeneralObject. Update does nothing
 * until Start has found a controls object and set isRunning.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour {

	public GameObject generalOb;

	public GameObject startButtonObject;
	public GameObject fbButtonObject;
	public GameObject scoreButtonObject;
	public Camera cam;
	public GeneralObject generalObComponent;
	private bool InStartArea = false;
	private bool InfbArea = false;
	private bool InScoreArea = false;
	private bool isMobile;
	private Vector3 pos;
	public Sprite[] buttons;
	public GameObject controls;
	private bool isRunning;

	private void Awake(){
		// Stretches the menu horizontally with the camera aspect. At 16:9 the aspect is 1.778, and
		// × 0.625 gives an x scale of about 1.11.
		transform.localScale=new Vector3(Camera.main.aspect*0.625f,transform.localScale.y,transform.localScale.z);
		if (GeneralObject.isMainMenuActivitate) {
				enabled=true;
		}
	}

	IEnumerator Start () {
		if(PlatformChecker.IsAndroid()||PlatformChecker.IsIOS()){
			isMobile=true;
		}
		// Without an assigned controls object isRunning stays false and the menu ignores all
		// input.
		if (controls != null) {
			controls.SetActive(true);
			isRunning=true;
		}

		if (fbButtonObject == null) {
			fbButtonObject=GameObject.Find("fb block");
		}
		if (startButtonObject == null) {
			startButtonObject=GameObject.Find("start block");
		}
		if (scoreButtonObject == null) {
			scoreButtonObject=GameObject.Find("score block");
		}
		if (generalOb == null) {
						generalOb = GameObject.Find ("GeneralObject");
				}
				if (cam == null) {
						cam = Camera.main;
				}

		generalObComponent = generalOb.GetComponent<GeneralObject> ();
		
		generalObComponent.Reset ();
		yield return 0;
	}

	void Update () {
		if (!isRunning) {
						return;
				}

		if(Input.GetKeyDown(KeyCode.Escape)){
			Application.Quit();
		}

		// The hover flags and the pointer are reset each frame. On mobile with no touch, pos stays
		// at zero, so the ray starts at the screen's bottom-left corner.
		pos = Vector3.zero;
		InStartArea=false;
		InfbArea=false;
		InScoreArea=false;
		if(isMobile){
			if(Input.touchCount!=0){
				pos=Input.GetTouch(0).position;
			}
		}else{
			pos = Input.mousePosition;
		}
		RaycastHit hit;
		Ray ray = cam.ScreenPointToRay(pos);

				// This uses the 3D Physics.Raycast, so the blocks need 3D colliders. It reaches at
				// most 100 units.
				if (Physics.Raycast (ray, out hit, 100.0f)) {
						// Sprites 0, 1 and 2 are the normal start, score and fb images. Sprites 3,
						// 4 and 5 are their highlighted versions, and only the hovered block uses
						// one.
						if (hit.collider.name == "start block") { 		
								InStartArea = true;		
								startButtonObject.GetComponent<SpriteRenderer> ().sprite = buttons [3];		
								scoreButtonObject.GetComponent<SpriteRenderer> ().sprite = buttons [1];		
								fbButtonObject.GetComponent<SpriteRenderer> ().sprite = buttons [2];		
						} else if (hit.collider.name == "score block") { 	
								InScoreArea = true; 	
								startButtonObject.GetComponent<SpriteRenderer> ().sprite = buttons [0]; 	
								scoreButtonObject.GetComponent<SpriteRenderer> ().sprite = buttons [4]; 	
								fbButtonObject.GetComponent<SpriteRenderer> ().sprite = buttons [2]; 	
						} else if (hit.collider.name == "fb block") { 
								InfbArea = true; 
								startButtonObject.GetComponent<SpriteRenderer> ().sprite = buttons [0]; 
								scoreButtonObject.GetComponent<SpriteRenderer> ().sprite = buttons [1]; 
								fbButtonObject.GetComponent<SpriteRenderer> ().sprite = buttons [5]; 
						}
				} else {
						startButtonObject.GetComponent<SpriteRenderer> ().sprite = buttons [0];
						scoreButtonObject.GetComponent<SpriteRenderer> ().sprite = buttons [1];
						fbButtonObject.GetComponent<SpriteRenderer> ().sprite = buttons [2];
				}
				
		
		if(isMobile){
			if(Input.touchCount!=0){ 
				// A touch acts when it lifts. Its position is read in the same frame, so the block
				// under the finger at release decides the action.
				if(Input.GetTouch(0).phase == TouchPhase.Ended)
				{
					startButtonObject.GetComponent<SpriteRenderer> ().sprite = buttons [0];
					scoreButtonObject.GetComponent<SpriteRenderer> ().sprite = buttons [1];
					fbButtonObject.GetComponent<SpriteRenderer> ().sprite = buttons [2];
					if(InStartArea){
						generalOb.GetComponent<LoadSceneAsync>().Load("level1","main");
					}else if(InfbArea){
						Application.OpenURL (Configuration.DIMENSIONS_FACEBOOK_PAGE_URL);
					}else if(InScoreArea){
						generalOb.GetComponent<LoadSceneAsync>().Load("score","main");
					}
				}
			}
		}else{
			// On desktop the action fires on mouse press, not on release.
			if(Input.GetMouseButtonDown(0)){
				if(InStartArea){
					generalOb.GetComponent<LoadSceneAsync>().Load("level1","main");
				}else if(InfbArea){
					Application.OpenURL (Configuration.DIMENSIONS_FACEBOOK_PAGE_URL);
				}else if(InScoreArea){
					generalOb.GetComponent<LoadSceneAsync>().Load("score","main");
				}
			}
		}
		
	}
}
