/*
 * Drives a Unity 2D player character: it reads keyboard keys or an on-screen joystick and buttons,
 * turns them into Rigidbody2D velocity and jump force, and swaps sprite movie clips for the stand,
 * walk, jump, hit, die, grow and dance poses. Awake finds the shared scene objects and applies
 * per-scene settings. The Start coroutine plays an entrance sequence and only then sets isRunning,
 * which lets Update begin calling CheckInput. Each frame Update parents the player to any moving
 * platform under it, samples ground contact, and either applies input or, while control is off,
 * limits vertical speed. Enemy contact, the end logo trigger and the pipe coroutines take control
 * away through Die, the end video or a scene load.
 */
using UnityEngine;
using System.Collections;

public class Controls : MonoBehaviour
{
	/// <summary>
	/// Update multiplies moveValue by this and clamps the product to ±6. For example, airborne
	/// mobile input of force 0.95 times coefficient 2 gives 1.9, and 1.9 * 6 = 11.4 is clamped to
	/// 6.
	/// </summary>
	public float xSpeed = 6f;
	/// <summary>
	/// A force passed once to AddForce on a grounded jump, not a velocity.
	/// </summary>
	public float ySpeed = 650.0f;
	/// <summary>
	/// Radius of the overlap circles around groundPoint. Awake sets it to .3 for level2 and .45 for
	/// level3, and ResetSmall3 sets it to .35.
	/// </summary>
	public float groundPointRadius = .3f;
	/// <summary>
	/// Set by PlayHitAnimation. It is cleared when the hit clip reaches frame 12, on a jump, or on
	/// enemy collision. While it is true, CheckInput zeroes horizontal input.
	/// </summary>
	private bool isHitting = false;
	private bool isGrounded = false;
	public GameObject hitArea;
	public Transform groundPoint;
	public LayerMask background;
	public LayerMask movingPlatformLayer;

	/// <summary>
	/// Chooses between the r* and l* clip arrays. Only Flip changes it.
	/// </summary>
	private bool isFlipedRight = true;
	/// <summary>
	/// Gates CheckInput in Update. Awake clears it, and Start sets it after the entrance delays.
	/// Death, pipe entry and the end logo clear it again.
	/// </summary>
	public bool isRunning = true;
	/// <summary>
	/// Set from outside through IsWaitingCamera. While control is off, it zeroes horizontal speed
	/// and shows the stand or jump pose.
	/// </summary>
	private bool isWaitingCamera = false;
	/// <summary>
	/// Blocks input even while isRunning is true.
	/// </summary>
	private bool isGrowing = false;
	private bool isDead = false;
	/// <summary>
	/// Set by entering the level2-enter-point trigger and cleared on leaving it. It is required for
	/// the down-pipe entry in level1.
	/// </summary>
	private bool reachedLevel2EnterancePoint = false;
	/// <summary>
	/// Set by the level3-enter-point trigger and never cleared here. A grounded, big, non-idle
	/// frame after that starts the pipe sequence in level2 without any input.
	/// </summary>
	private bool reachedLevel3EnterancePoint = false;
	private bool reachedEndOfGame = false;
	/// <summary>
	/// Selects the big clip arrays or the small ones. Hitting, dancing and pipe entry all require
	/// it.
	/// </summary>
	public bool isBig = false;
	/// <summary>
	/// Makes the parenting and the camera mode switch happen once per landing on a platform, not
	/// every frame.
	/// </summary>
	private bool enteredMovingPlatform = false;
	private bool isPlayingVideo = false;
	
	public GameObject fdanceClip;
	/// <summary>
	/// Index layout used below: big arrays hold 0 stand, 1 walk, 2 jump, 3 hit, 4 die. Small arrays
	/// hold 0 stand, 1 walk, 2 jump, 3 die, 4 grow.
	/// </summary>
	public GameObject []rMovieClips;
	public GameObject []lMovieClips;
	public GameObject []rSmallMovieClips;
	public GameObject []lSmallMovieClips;
	/// <summary>
	/// Their colliders are enabled only at the end of the Start sequence. Null entries are skipped.
	/// </summary>
	public GameObject []turnOnColliders;
	public AudioClip jumpClip = null;
	public AudioClip dieClip = null;
	public AudioClip kickClip = null;
	public AudioClip enteranceClip = null;
	public AudioClip enterPipe = null;
	public AudioClip danceClip = null;
	public AudioClip music = null;
	
	public string sceneName;
	public string levelName;
	/// <summary>
	/// GoingDown turns these colliders into triggers while the player sinks into the pipe.
	/// </summary>
	public GameObject[]Level1TriggerOnWordEnd;
	/// <summary>
	/// Snapshot of the timer's CTime taken when the end logo is touched.
	/// </summary>
	public string playTime = "";

	//mobile
	public GameObject joystick;
	public GameObject joystickContainer;
	public GameObject hitButton;
	public GameObject jumpButton;
	public GameObject movieClipsObject;

	private Joystick joystickComponent;
	private Idl idlComponent;
	public GameObject generalOb;
	/// <summary>
	/// Static, so it is shared by every instance and overwritten by each Awake that finds the
	/// object.
	/// </summary>
	public static GeneralObject generalObjectComponent;
	public Timer timerComponent;
	/// <summary>
	/// Reset to 0 at the start of every CheckInput. On keyboard it is the Horizontal axis; on
	/// mobile it is the joystick force times a coefficient.
	/// </summary>
	private float moveValue = 0;
	private Animator hitAreaAnimator;
	private bool isMobile = false;
	
	
	void Awake(){
		isRunning = false;
		// Decides both the input path and whether the joystick UI is shown.
		isMobile = (PlatformChecker.IsAndroid()||PlatformChecker.IsIOS());

		if (generalOb==null)
			generalOb=GameObject.Find("GeneralObject");

		if(generalOb != null){
			generalObjectComponent = generalOb.GetComponent<GeneralObject>();
			timerComponent = generalOb.GetComponent<Timer>();
			timerComponent.isRunning = true;
			// TempCoins starts from TotalCoins. calculateLevelsCollectedCoins copies it back only
			// on pipe exit, so a death leaves TotalCoins unchanged here.
			generalObjectComponent.TempCoins = generalObjectComponent.TotalCoins;
		}
		else{
			// When no object is found, this log line is all that happens, and the timer and coin
			// components stay unset.
			Debug.Log("Null General Object ");
		}
		
		
		idlComponent = GetComponent<Idl>();
		
		if (joystickContainer==null)
			joystickContainer = GameObject.Find("JoystickContainer");
		
		// Hiding the container on desktop also sends CheckInput to the keyboard branch, because
		// that branch choice tests activeSelf as well as isMobile.
		if (isMobile==false)
			joystickContainer.SetActive(false);
		else{
			joystickContainer.SetActive(true);
			
			if (joystick==null)
				joystick = GameObject.Find("Joystick");
			
			joystickComponent = joystick.GetComponent<Joystick>();
		}
		
		// sceneName must match "level1" to "level3" exactly. Any other name keeps the inspector
		// values.
		if(sceneName == "level1"){
			isBig = false;
		}
		else if(sceneName == "level2"){
			groundPointRadius = .3f;
			isBig = true;
		}
		else if(sceneName == "level3"){
			StopCoroutine("GoingInsidePipe");
			groundPointRadius = .45f;
			isBig = true;
		}
		
		// These run after isBig is decided, because each Stop method only touches the clip array
		// that matches isBig.
		StopStandAnimation();
		StopWalkAnimation();
		StopHitAnimation();
		// Low gravity during the entrance. Start raises it once control is handed over.
		GetComponent<Rigidbody2D>().gravityScale = 1.2f;
	}
	
	/// <summary>
	/// Timeline: wait 0.4 s, play the entrance sound, wait 0.8 s, set gravity and enable control,
	/// wait 1 s, shift z and enable colliders. That is 2.2 s in total.
	/// </summary>
	IEnumerator Start(){
		hitAreaAnimator = hitArea.GetComponent<Animator>();
		
		yield return new WaitForSeconds(.4f);
		
		AudioSource audioSource = GetComponent<AudioSource>();
		audioSource.clip = enteranceClip;
		audioSource.Play();
		
		yield return new WaitForSeconds(0.8f);
		rigidbody2D.gravityScale = 3f;
		rigidbody2D.gravityScale = 2.8f;
		isRunning = true;
		yield return new WaitForSeconds(1);
		
		// GoingDown later moves the player +4 along z.
		transform.Translate(0,0,-2);
		
		for(int i=0; i<turnOnColliders.Length; i++){
			if(turnOnColliders[i] != null){
				turnOnColliders[i].collider2D.enabled = true;
			}
		}
	}
	
	void Update(){
		// The moving-platform check runs before the ground check, so parenting is settled before
		// movement is applied.
		Collider2D collidingObject = Physics2D.OverlapCircle (groundPoint.position, groundPointRadius, movingPlatformLayer);
		if(collidingObject != null){
			if(enteredMovingPlatform == false){
				enteredMovingPlatform = true;
				// Parenting makes the player ride along with the platform's transform, and the
				// camera switches to following in Update while parented.
				transform.parent = collidingObject.transform;
				Camera.main.GetComponent<SmoothFollow>().followMethod = SmoothFollow.FollowMethod.UPDATE;
			}
		}
		else{
			enteredMovingPlatform = false;
			// The name test keeps this from running GameObject.Find every frame once the player is
			// back under the scene root.
			if(transform.parent != null && transform.parent.name != sceneName + "-Root"){
				Camera.main.GetComponent<SmoothFollow>().followMethod = SmoothFollow.FollowMethod.FIXEDUPDATE;
				transform.parent = GameObject.Find(sceneName + "-Root").transform;
			}
		}
		
		// Only the background layer counts as ground, except in level2, where the moving-platform
		// layer counts too.
		isGrounded = Physics2D.OverlapCircle (groundPoint.position, groundPointRadius, background);
		
		if(sceneName == "level2"){
			bool isGroundedMoving = Physics2D.OverlapCircle (groundPoint.position,
					                                         groundPointRadius,
					                                         movingPlatformLayer);
			isGrounded = isGrounded || isGroundedMoving;
		
		}
		
		
		if(isRunning == true && isGrowing == false){
			CheckInput();
			// Horizontal speed is clamped to ±6 and upward speed is capped at 30. Downward speed
			// is unbounded.
			rigidbody2D.velocity = new Vector2 (Mathf.Clamp(moveValue * xSpeed, -6f, 6f), Mathf.Clamp(rigidbody2D.velocity.y, float.NegativeInfinity, 30));
		}
		else{
			if(isPlayingVideo == false){
				if(isWaitingCamera == true){
					if(isGrounded== true){
						StopJumpAnimation();
						PlayStandAnimation();
					}
					else{
						StopStandAnimation();
						PlayJumpAnimation();
					}
					// When control is off, upward speed is capped at 13.
					rigidbody2D.velocity = new Vector2 (0, Mathf.Clamp(rigidbody2D.velocity.y, float.NegativeInfinity, 13));
				}
				else{
					// Kinematic bodies, used for pipe entry and the end video, are left untouched.
					if(rigidbody2D.isKinematic == false){
						rigidbody2D.velocity = new Vector2 (rigidbody2D.velocity.x,Mathf.Clamp(rigidbody2D.velocity.y, float.NegativeInfinity, 13));
					}
				}
			}
			
			idlComponent.reset();
		}
		

	}
	
	
	///////////////////////////////////   Input Check ///////////////////////////////
	
	private void CheckInput(){
		// Intents are gathered from input first. Jump, hit and pipe are acted on only when
		// grounded.
		bool softJump = false;
		bool tryToHit = false;
		bool tryToEnterPipe = false;
		// Snapshot of the idle state. It is forced to false below when the player moves or is
		// airborne.
		bool isIdlNow = idlComponent.isIdl;
		
		
		moveValue = 0;
		
		if(isMobile == true && joystickContainer.activeSelf == true){
			float angleDeg = joystickComponent.outputAngleDeg;
			float force = joystickComponent.outputForce;
			// Grounded input is scaled by .95 and airborne by 2. Force .5 airborne gives 1.0 and
			// speed 6; grounded gives .475 and speed 2.85.
			float coefficient = .95f;
			
			if(isGrounded == false)
				coefficient = 2f;
			
			
			if(Mathf.Abs(force) >= .01f){
				// Angles from -135 to -45 move left and 45 to 135 move right. Within ±22.5 nothing
				// happens, and near ±180 it asks for pipe entry. Angles in the gaps between these
				// bands do nothing.
				if(angleDeg >= -135 && angleDeg <= -45){
					moveValue = -1*joystickComponent.outputForce*coefficient;
				}
				else if(angleDeg >= 45 && angleDeg <= 135){
					moveValue = joystickComponent.outputForce*coefficient;
				}
				else if(angleDeg >= -22.5f && angleDeg <= 22.5f){

				}
				else if(((angleDeg >= -180 && angleDeg <= -157.5f)||
				    (angleDeg >= 157.5f && angleDeg <= 180))){
					tryToEnterPipe = true;
				}
			}
			
			
			// The hit button counts in any touch phase, but the jump button only on
			// TouchPhase.Began, so holding it does not jump again.
			for(int i=0; i<Input.touchCount; i++){
				Touch touch = Input.GetTouch(i);
				
				if(hitButton.GetComponent<GUITexture>().HitTest(touch.position) == true){
					tryToHit = true;
				}
				else if(jumpButton.GetComponent<GUITexture>().HitTest(touch.position) == true){
					if(touch.phase == TouchPhase.Began)
						softJump = true;
				}
			}
			
		}
		else{//Not MOBILE
			// The else-if chain means an UpArrow press in the same frame as Space ignores Space.
			moveValue = Input.GetAxis("Horizontal");
			
			if(Input.GetKeyDown(KeyCode.UpArrow)){
				softJump = true;
			}
			else if(Input.GetKey(KeyCode.Space)){
				tryToHit = true;
			}
			else if(Input.GetKeyDown(KeyCode.DownArrow)){
				tryToEnterPipe = true;
			}
			
		}
		
		
		// Zeroing here also prevents a facing flip during a hit.
		if(isHitting == true){
			moveValue = 0;
		}
		
		// A moveValue of zero keeps the current facing.
		if(moveValue > 0){
			if(isFlipedRight == false){
				Flip();
			}
		}
		else if(moveValue < 0){
			if(isFlipedRight == true){
				Flip();
			}
		}
		
		// This reads the physics velocity, not moveValue. Moving or being airborne ends the dance,
		// and music replaces the Main clip if that clip is named "Dance".
		if(rigidbody2D.velocity.x != 0 || isGrounded == false){
			idlComponent.reset();
			isIdlNow = false;
			
			GameObject mainAudioObject = GameObject.Find("Main");
			
			if(mainAudioObject != null){
				AudioSource audio = mainAudioObject.GetComponent<AudioSource>();
				
				if(audio.clip.name == "Dance"){
					audio.Stop();
					audio.clip = music;
					audio.Play();
				}
				
				StopDanceAnimation();
			}
		}
		
		// Every action and pose change below requires ground contact.
		if(isGrounded == true){
			hitAreaAnimator.SetBool("isFlipedRight", isFlipedRight);
			
			StopJumpAnimation();
			
			// An exact zero comparison picks the standing branch, which shows either the dance
			// pose or the stand pose.
			if(rigidbody2D.velocity.x == 0){
				StopWalkAnimation();
				
				// The music swap compares against the clip name "Dance", so it avoids restarting
				// only when danceClip has that name.
				if(isIdlNow == true && isBig == true && isDead == false){
					AudioSource audio = GameObject.Find("Main").GetComponent<AudioSource>();
					
					if(audio.clip.name != "Dance"){
						audio.Stop();
						audio.clip = danceClip;
						audio.Play();
					}
					
					StopHitAnimation();
					StopStandAnimation();
					PlayDanceAnimation();
				}
				else if(isHitting == false && isIdlNow == false){
					StopHitAnimation();
					PlayStandAnimation();
				}
			}
			else if(rigidbody2D.velocity.x != 0 && moveValue != 0){
				StopStandAnimation();
				StopHitAnimation();
				PlayWalkAnimation();
			}
			
			// Jump takes priority over hit and pipe in the same frame.
			if(softJump == true){
				// Cleared for the rest of this frame only. Update samples it again next frame.
				isGrounded = false;
				isHitting = false;
				hitAreaAnimator.SetBool("isHitting", isHitting);
				StopHitAnimation();
				StopStandAnimation();
				StopWalkAnimation();
				AudioSource audio = GetComponent<AudioSource>();
				audio.clip = jumpClip;
				audio.Play();
				
				rigidbody2D.AddForce(new Vector2(0,ySpeed));
			}
			else if(tryToHit == true && isBig == true && isIdlNow == false){
				idlComponent.reset();
				isIdlNow = false;
				
				StopDanceAnimation();
				StopStandAnimation();
				StopWalkAnimation();
				StopJumpAnimation();
				PlayHitAnimation();
			}
			else if(tryToEnterPipe == true && reachedLevel2EnterancePoint == true &&
				rigidbody2D.velocity.x == 0 && isBig == true && isIdlNow == false){
				isRunning = false;
				
				if(sceneName == "level1"){
					StartCoroutine("GoingDown");
				}
			}
			else if(reachedLevel3EnterancePoint == true && isBig == true && isIdlNow == false){
				isRunning = false;
				
				if(sceneName == "level2"){
					StartCoroutine("GoingInsidePipe");
				}
			}
			
			
			// The hit ends once the facing hit clip reaches frame 12. This is checked only while
			// grounded.
			if(isHitting == true){
				GameObject hitClip = rMovieClips[3];
				
				if(isFlipedRight == false){
					hitClip = lMovieClips[3];
				}
				
				if (hitClip.GetComponent<MovieClipBehaviour> ().movieClip.currentFrame >= 12)
				{
					isHitting = false;
					hitAreaAnimator.SetBool("isHitting", isHitting);
				}
			}
			
			
		}
		else{
			StopStandAnimation();
			StopWalkAnimation();
			StopHitAnimation();
			PlayJumpAnimation();
		}
			
	}
	
	
	///////////////////////////////// Stand animations /////////////////////////////////
	
	private void PlayStandAnimation(){
		// The opposite-facing clip is stopped first. A clip restarts from frame 1 only when it is
		// not already playing, so calling this every frame does not restart it.
		if(isFlipedRight){
			StopStandAnimationLeft();
			
			if(isBig){
				rMovieClips[0].SetActive(true);
				if(rMovieClips[0].GetComponent<MovieClipBehaviour>().movieClip.isPlaying == false){
					rMovieClips[0].GetComponent<MovieClipBehaviour>().movieClip.gotoAndPlay(1);
				}
			}
			else{
				rSmallMovieClips[0].SetActive(true);
				if(rSmallMovieClips[0].GetComponent<MovieClipBehaviour>().movieClip.isPlaying == false){
					rSmallMovieClips[0].GetComponent<MovieClipBehaviour>().movieClip.gotoAndPlay(1);
				}
			}
		}
		else{
			StopStandAnimationRight();
			
			if(isBig){
				lMovieClips[0].SetActive(true);
				if(lMovieClips[0].GetComponent<MovieClipBehaviour>().movieClip.isPlaying == false){
					lMovieClips[0].GetComponent<MovieClipBehaviour>().movieClip.gotoAndPlay(1);
				}
			}
			else{
				lSmallMovieClips[0].SetActive(true);
				if(lSmallMovieClips[0].GetComponent<MovieClipBehaviour>().movieClip.isPlaying == false){
					lSmallMovieClips[0].GetComponent<MovieClipBehaviour>().movieClip.gotoAndPlay(1);
				}
			}
		}
	
	}
	
	/// <summary>
	/// Each side is reset to frame 1 and hidden only if it is active.
	/// </summary>
	private void StopStandAnimation(){
		StopStandAnimationRight();
		StopStandAnimationLeft();
	}
	
	private void StopStandAnimationRight(){
		// Only the array matching the current isBig is touched, so a clip from the other set stays
		// active if isBig changes while it is showing.
		if(isBig){
			if(rMovieClips[0].activeSelf == true){
				rMovieClips[0].GetComponent<MovieClipBehaviour>().movieClip.gotoAndStop(1);
				rMovieClips[0].SetActive(false);
			}
		}
		else{
			if(rSmallMovieClips[0].activeSelf == true){
				rSmallMovieClips[0].GetComponent<MovieClipBehaviour>().movieClip.gotoAndStop(1);
				rSmallMovieClips[0].SetActive(false);
			}
		}
	}
	
	private void StopStandAnimationLeft(){
		if(isBig){
			if(lMovieClips[0].activeSelf == true){
				lMovieClips[0].GetComponent<MovieClipBehaviour>().movieClip.gotoAndStop(1);
				lMovieClips[0].SetActive(false);
			}
		}
		else{
			if(lSmallMovieClips[0].activeSelf == true){
				lSmallMovieClips[0].GetComponent<MovieClipBehaviour>().movieClip.gotoAndStop(1);
				lSmallMovieClips[0].SetActive(false);
			}
		}
	}
	
	
	///////////////////////////////// Walk animations /////////////////////////////////
	
	private void PlayWalkAnimation(){
		
		// Walk clips start from frame 5, and the Stop methods park them on frame 5.
		if(isFlipedRight){
			
			
			StopWalkAnimationLeft();
			
			if(isBig){
				rMovieClips[1].SetActive(true);
				if(rMovieClips[1].GetComponent<MovieClipBehaviour>().movieClip.isPlaying == false){
					rMovieClips[1].GetComponent<MovieClipBehaviour>().movieClip.gotoAndPlay(5);
				}
			}
			else{
				rSmallMovieClips[1].SetActive(true);
				if(rSmallMovieClips[1].GetComponent<MovieClipBehaviour>().movieClip.isPlaying == false){
					rSmallMovieClips[1].GetComponent<MovieClipBehaviour>().movieClip.gotoAndPlay(5);
				}
			}
			
		}
		else{
			
			StopWalkAnimationRight();
			
			if(isBig){
				lMovieClips[1].SetActive(true);
				if(lMovieClips[1].GetComponent<MovieClipBehaviour>().movieClip.isPlaying == false){
					lMovieClips[1].GetComponent<MovieClipBehaviour>().movieClip.gotoAndPlay(5);
				}
			}
			else{
				lSmallMovieClips[1].SetActive(true);
				if(lSmallMovieClips[1].GetComponent<MovieClipBehaviour>().movieClip.isPlaying == false){
					lSmallMovieClips[1].GetComponent<MovieClipBehaviour>().movieClip.gotoAndPlay(5);
				}
			}
			
		}
		
	}
	
	private void StopWalkAnimation(){
		StopWalkAnimationRight();
		StopWalkAnimationLeft();
	}
	
	private void StopWalkAnimationRight(){
		if(isBig){
			if(rMovieClips[1].activeSelf == true){
				rMovieClips[1].GetComponent<MovieClipBehaviour>().movieClip.gotoAndStop(5);
				rMovieClips[1].SetActive(false);
			}
		}
		else{
			if(rSmallMovieClips[1].activeSelf == true){
				rSmallMovieClips[1].GetComponent<MovieClipBehaviour>().movieClip.gotoAndStop(5);
				rSmallMovieClips[1].SetActive(false);
			}
		}
	}
	
	private void StopWalkAnimationLeft(){
		if(isBig){
			if(lMovieClips[1].activeSelf == true){
				lMovieClips[1].GetComponent<MovieClipBehaviour>().movieClip.gotoAndStop(5);
				lMovieClips[1].SetActive(false);
			}
		}
		else{
			if(lSmallMovieClips[1].activeSelf == true){
				lSmallMovieClips[1].GetComponent<MovieClipBehaviour>().movieClip.gotoAndStop(5);
				lSmallMovieClips[1].SetActive(false);
			}
		}
	}
	
	///////////////////////////////// Jump Animation //////////////////////////////////
	
	
	private void PlayJumpAnimation(){
		// Same pattern as the stand pose, using index 2.
		if(isFlipedRight){
			StopJumpAnimationLeft();
			
			if(isBig){
				rMovieClips[2].SetActive(true);
				if(rMovieClips[2].GetComponent<MovieClipBehaviour>().movieClip.isPlaying == false){
					rMovieClips[2].GetComponent<MovieClipBehaviour>().movieClip.gotoAndPlay(1);
				}
			}
			else{
				rSmallMovieClips[2].SetActive(true);
				if(rSmallMovieClips[2].GetComponent<MovieClipBehaviour>().movieClip.isPlaying == false){
					rSmallMovieClips[2].GetComponent<MovieClipBehaviour>().movieClip.gotoAndPlay(1);
				}
			}
		
		}
		else{
			StopJumpAnimationRight();
			
			if(isBig){
				lMovieClips[2].SetActive(true);
				if(lMovieClips[2].GetComponent<MovieClipBehaviour>().movieClip.isPlaying == false){
					lMovieClips[2].GetComponent<MovieClipBehaviour>().movieClip.gotoAndPlay(1);
				}
			}
			else{
				lSmallMovieClips[2].SetActive(true);
				if(lSmallMovieClips[2].GetComponent<MovieClipBehaviour>().movieClip.isPlaying == false){
					lSmallMovieClips[2].GetComponent<MovieClipBehaviour>().movieClip.gotoAndPlay(1);
				}
			}
		}
	}
	
	private void StopJumpAnimationRight(){
		if(isBig){
			if(rMovieClips[2].activeSelf == true){
				rMovieClips[2].GetComponent<MovieClipBehaviour>().movieClip.gotoAndStop(1);
				rMovieClips[2].SetActive(false);
			}
		}
		else{
			if(rSmallMovieClips[2].activeSelf == true){
				rSmallMovieClips[2].GetComponent<MovieClipBehaviour>().movieClip.gotoAndStop(1);
				rSmallMovieClips[2].SetActive(false);
			}
		}
	}
	
	private void StopJumpAnimationLeft(){
		if(isBig){
			if(lMovieClips[2].activeSelf == true){
				lMovieClips[2].GetComponent<MovieClipBehaviour>().movieClip.gotoAndStop(1);
				lMovieClips[2].SetActive(false);
			}
		}
		else{
			if(lSmallMovieClips[2].activeSelf == true){
				lSmallMovieClips[2].GetComponent<MovieClipBehaviour>().movieClip.gotoAndStop(1);
				lSmallMovieClips[2].SetActive(false);
			}
		}
	}
	
	private void StopJumpAnimation(){
		StopJumpAnimationRight();
		StopJumpAnimationLeft();
	}
	
	///////////////////////////////// Hit Animation ///////////////////////////////////
	
	
	private void PlayHitAnimation(){
		// Has no effect when small. Setting isHitting here also drives the hitArea animator.
		if(isBig){
			isHitting = true;
			hitAreaAnimator.SetBool("isHitting", isHitting);
			
			if(isFlipedRight){
				rMovieClips[3].SetActive(true);
				if(rMovieClips[3].GetComponent<MovieClipBehaviour>().movieClip.isPlaying == false){
					rMovieClips[3].GetComponent<MovieClipBehaviour>().movieClip.gotoAndPlay(1);
				}
			}
			else{
				lMovieClips[3].SetActive(true);
				if(lMovieClips[3].GetComponent<MovieClipBehaviour>().movieClip.isPlaying == false){
					lMovieClips[3].GetComponent<MovieClipBehaviour>().movieClip.gotoAndPlay(1);
				}
			}
		}
	}
	
	private void StopHitAnimation(){
		// Both sides are stopped together, and nothing happens when small because there is no
		// small hit clip.
		if(isBig){
			if(rMovieClips[3].activeSelf == true){
				rMovieClips[3].GetComponent<MovieClipBehaviour>().movieClip.gotoAndStop(1);
				rMovieClips[3].SetActive(false);
			}
			if(lMovieClips[3].activeSelf == true){
				lMovieClips[3].GetComponent<MovieClipBehaviour>().movieClip.gotoAndStop(1);
				lMovieClips[3].SetActive(false);
			}
			
		}
	}
	
	////////////////////////////////// Die Animation //////////////////////////////////
	
	private void PlayDieAnimation(){
		// Big die clips use index 4 and small ones index 3. No stop method exists here, so the
		// clip stays on after death.
		if(isFlipedRight){
			if(isBig){
				rMovieClips[4].SetActive(true);
				if(rMovieClips[4].GetComponent<MovieClipBehaviour>().movieClip.isPlaying == false){
					rMovieClips[4].GetComponent<MovieClipBehaviour>().movieClip.gotoAndPlay(1);
				}
			}
			else{
				rSmallMovieClips[3].SetActive(true);
				if(rSmallMovieClips[3].GetComponent<MovieClipBehaviour>().movieClip.isPlaying == false){
					rSmallMovieClips[3].GetComponent<MovieClipBehaviour>().movieClip.gotoAndPlay(1);
				}
			}
		}
		else{
			if(isBig){
				lMovieClips[4].SetActive(true);
				if(lMovieClips[4].GetComponent<MovieClipBehaviour>().movieClip.isPlaying == false){
					lMovieClips[4].GetComponent<MovieClipBehaviour>().movieClip.gotoAndPlay(1);
				}
			}
			else{
				lSmallMovieClips[3].SetActive(true);
				if(lSmallMovieClips[3].GetComponent<MovieClipBehaviour>().movieClip.isPlaying == false){
					lSmallMovieClips[3].GetComponent<MovieClipBehaviour>().movieClip.gotoAndPlay(1);
				}
			}
		}
	}
	
	
	////////////////////////////////// Grow Animation //////////////////////////////////
	
	private void PlayGrowAnimation(){
		// Grow clips exist only in the small arrays, at index 4.
		if(isFlipedRight){
			rSmallMovieClips[4].SetActive(true);
			if(rSmallMovieClips[4].GetComponent<MovieClipBehaviour>().movieClip.isPlaying == false){
				rSmallMovieClips[4].GetComponent<MovieClipBehaviour>().movieClip.gotoAndPlay(1);
			}
		}
		else{
			lSmallMovieClips[4].SetActive(true);
			if(lSmallMovieClips[4].GetComponent<MovieClipBehaviour>().movieClip.isPlaying == false){
				lSmallMovieClips[4].GetComponent<MovieClipBehaviour>().movieClip.gotoAndPlay(1);
			}
		}
	}
	
	private void StopGrowAnimation(){
		if(rSmallMovieClips[4].activeSelf == true){
			rSmallMovieClips[4].GetComponent<MovieClipBehaviour>().movieClip.gotoAndStop(1);
			rSmallMovieClips[4].SetActive(false);
		}
		if(lSmallMovieClips[4].activeSelf == true){
			lSmallMovieClips[4].GetComponent<MovieClipBehaviour>().movieClip.gotoAndStop(1);
			lSmallMovieClips[4].SetActive(false);
		}
	}
	
	/////////////////////////////////// Dance Animation ////////////////////////////////
	
	private void PlayDanceAnimation(){
		// A single clip with no facing variant, shown only when big.
		if(isBig){
			fdanceClip.SetActive(true);
			if(fdanceClip.GetComponent<MovieClipBehaviour>().movieClip.isPlaying == false){
				fdanceClip.GetComponent<MovieClipBehaviour>().movieClip.gotoAndPlay(1);
			}
		}
	}
	
	private void StopDanceAnimation(){
		if(fdanceClip.activeSelf == true){
			fdanceClip.GetComponent<MovieClipBehaviour>().movieClip.gotoAndStop(1);
			fdanceClip.SetActive(false);
		}
	}
	
	
	
	/// <summary>
	/// Only the flag changes. The new facing takes effect on the next Play call.
	/// </summary>
	private void Flip(){
		isFlipedRight = !isFlipedRight;
	}
	
	private void Die(){
		
		// Deaths is stored as a string, parsed and incremented. int.Parse throws if it is not
		// numeric.
		generalObjectComponent.Deaths = (int.Parse(generalObjectComponent.Deaths)+1).ToString();
		
		rigidbody2D.gravityScale = 4f;
		isDead = true;
		joystickContainer.SetActive(false);
		GameObject.Find("Main").GetComponent<AudioSource>().Stop();
		AudioSource audio = GetComponent<AudioSource>();
		audio.clip = dieClip;
		audio.Play();
		
		Camera.main.GetComponent<SmoothFollow>().follow = false;
		
		// With every collider turned into a trigger, the body falls through the level after the
		// upward hop of force 950 under gravity 4.
		Collider2D []cols = GetComponents<Collider2D>();
		
		foreach(Collider2D col in cols){
			col.isTrigger = true;
		}
		
		StopDanceAnimation();
		StopStandAnimation();
		StopJumpAnimation();
		StopWalkAnimation();
		StopHitAnimation();
		PlayDieAnimation();
		
		rigidbody2D.AddForce(new Vector2(0,950));
		
		// An advertisement is shown 3.4 s after death.
		StartCoroutine("ShowAdbuddiz");
	}

	
	IEnumerator ShowAdbuddiz(){
				yield return new WaitForSeconds(3.4f);
				AdBuddiz.showAdvertisment ();
	}

	/// <summary>
	/// Clears the stand, jump and walk clips.
	/// </summary>
	public void ResetSmall1(){
		StopStandAnimation();
		StopJumpAnimation();
		StopWalkAnimation();
	}
	
	public void ResetSmall2(){
		PlayGrowAnimation();
	}
	
	/// <summary>
	/// Keeps the sign of localScale.x but forces its size to 1. A scale of 2 becomes 1, and 0 or
	/// -0.5 becomes -1.
	/// </summary>
	public void ResetSmall3(){
		groundPointRadius = .35f;
		
		int direction = -1;
		if(transform.localScale.x > 0){
			direction = 1;
		}
		transform.localScale = new Vector3(direction,1,1);
		
		StopGrowAnimation();
	}
	
	
	
	public bool IsHitting{
		get {return isHitting;}
		set {isHitting = value;}
	}
	
	public bool IsGrowing{
		get {return isGrowing;}
		set {isGrowing = value;}
	}
	
	public bool IsFlipedRight{
		get {return isFlipedRight;}
	}
	
	public bool IsDead{
		get {return isDead;}
	}
	
	public bool IsWaitingCamera{
		get {return isWaitingCamera;}
		set {isWaitingCamera = value;}
	}
	
	public bool IsPlayingVideo{
		get {return isPlayingVideo;}
	}
	
	/// <summary>
	/// Moves the player +4 on z, makes it kinematic, and lets the marked objects become triggers so
	/// it can sink 3.5 units.
	/// </summary>
	IEnumerator GoingDown(){
		transform.Translate(0,0,4);
		AudioSource audio = GetComponent<AudioSource>();
		audio.clip = enterPipe;
		audio.Play();
		
		rigidbody2D.isKinematic = true;
		foreach(GameObject ob in Level1TriggerOnWordEnd){
			ob.collider2D.isTrigger = true;
		}
		float yTarget = transform.position.y - 3.5f;
		// Each step is 0.05 units, so the descent takes 70 steps. WaitForSeconds resumes at most
		// once per frame, so this is about 70 frames.
		while(transform.position.y >yTarget){
			transform.Translate(0, -.05f, 0);
			yield return new WaitForSeconds(0.001f);
		}
		yield return new WaitForSeconds(.2f);
		// Stops any other coroutines on this behaviour. This one continues, because no yield
		// follows.
		StopAllCoroutines();
		calculateLevelsCollectedCoins();

		generalObjectComponent.gameObject.GetComponent<LoadSceneAsync>().Load("level2",sceneName);
	}

	private void calculateLevelsCollectedCoins(){
			// Parsing and reformatting throws if TempCoins is not numeric.
			generalObjectComponent.TotalCoins = int.Parse(generalObjectComponent.TempCoins).ToString();
	}
	
	IEnumerator GoingInsidePipe(){
		rigidbody2D.AddForce(new Vector2(5,0));
		// Velocity is zeroed and the body made kinematic, so the player holds still for the
		// one-second wait before level3 loads.
		rigidbody2D.velocity = Vector2.zero;
		rigidbody2D.isKinematic = true;
		AudioSource audio = GetComponent<AudioSource>();
		audio.clip = enterPipe;
		audio.Play();
		
		yield return new WaitForSeconds(1);
		calculateLevelsCollectedCoins();
		generalObjectComponent.gameObject.GetComponent<LoadSceneAsync>().Load("level3",sceneName);
	}
	
	
	/// <summary>
	/// Collision deaths happen only while isRunning, so enemies hit during the entrance or pipe
	/// entry do not kill this way.
	/// </summary>
	void OnCollisionEnter2D(Collision2D col){
		if(col.collider.tag == "enemy"){
			if(isRunning == true){
				isRunning = false;
				isHitting = false;
				hitAreaAnimator.SetBool("isHitting", isHitting);
				Die();
			}
		}
	}
	
	void OnTriggerEnter2D(Collider2D col){
		// The trigger path ignores isRunning and checks only isDead.
		if(col.tag == "enemy" && isDead == false){
			isRunning = false;
			Die();
		}
		else if(col.name == "dimension-logo" && isDead == false && isPlayingVideo == false){
			playTime = timerComponent.CTime;
			isPlayingVideo = true;
			timerComponent.isRunning = false;
			idlComponent.enabled = false;
			isRunning = false;
			StopStandAnimation();
			StopWalkAnimation();
			StopHitAnimation();
			StopDanceAnimation();
			Destroy(GameObject.Find("Main"));
			rigidbody2D.isKinematic = true;
			movieClipsObject.SetActive(false);
			StartCoroutine("PlayEndVideo");
		}
		else if(col.name == "level2-enter-point" && isDead == false){
			reachedLevel2EnterancePoint = true;
		}
		else if(col.name == "level3-enter-point" && isDead == false){
			reachedLevel3EnterancePoint = true;
		}
	}
	
	IEnumerator PlayEndVideo(){
		// Handheld.PlayFullScreenMovie is Unity's mobile full-screen video call.
		Handheld.PlayFullScreenMovie ("EndMario.mp4", Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.Fill);
		
		yield return new WaitForSeconds(1.1f);
		// Exposed through ReachedEndOfGame for other code to read or reset.
		reachedEndOfGame = true;
	}
	
	void OnTriggerExit2D(Collider2D col){
		// Only the level2 point is cleared on exit; the level3 flag stays set.
		if(col.name == "level2-enter-point"){
			reachedLevel2EnterancePoint = false;
		}
	}
	
	public bool ReachedEndOfGame{
		get {return reachedEndOfGame;}
		set {reachedEndOfGame = value;}
	}
}
