/*
 * Turns touches into an on-screen joystick. Update scans the touches each frame, claims one that
 * lands inside a screen region, and passes its position to showThumbArea and showThumbFinger.
 * Those two methods place a base texture and a thumb texture, then publish a direction and a
 * strength from 0 to 1 in public fields. When a touch begins, both textures fade in; when it ends,
 * they fade out and the thumb slides back to the base centre. Start turns the ratio fields into
 * pixels once, using the screen size at that moment.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Joystick : MonoBehaviour
{
    private Component[] thumbComponents;
    private GUITexture guiThumbArea;
    private GUITexture guiThumbFinger;
    private Transform transformThumbArea;
    private Transform transformThumbFinger;
    public bool isDynamicLocation = true;
    public Vector2 touchOffsetRatio = new Vector2(0,0);
    private Vector2 touchOffset;
    public Rect areaAvailableRatio = new Rect(0,0,0.5f,1);
    private Rect areaAvailable;
    public bool isThumbAreaAlwaysVisible = false;
    public bool isThumbFingerAlwaysVisible = false;
    public float timeFadeInThumbArea = 0.4f;
    public float timeFadeOutThumbArea = 0.4f;
    public float timeFadeInThumbFinger = 0.4f;
    public float timeFadeOutThumbFinger = 0.4f;
    public float timeReturnBackOrigin = 0.2f;
    public float radiusThumbAreaRatio;
    private float radiusThumbArea;
    private Vector2 positionInitialThumbArea;
    public OutputForceType forceOutputType = OutputForceType.Linear;
    public float outputAngleRad;
    public float outputAngleDeg;
    public float outputForce;
    /// <summary>
    /// -1 while no joystick gesture is active and 0 once one has started; Update uses it to tell a
    /// first touch from a continuing one.
    /// </summary>
    private int lastFingerId = -1;
    /// <summary>
    /// Lets the no-touch branch of Update call Reset once per release rather than every idle frame.
    /// </summary>
    private bool isResetPreviously = true;
    private float alphaInitialThumbArea, alphaInitialThumbFinger;
    /// <summary>
    /// Slot in the touch list that currently drives the joystick, or -1 when none is claimed.
    /// </summary>
    private int index;
    private Vector2 touchPositionFinger;
    private bool isHitOnRect, hasTouchOnButton;

    public void Start ()
	{
	    thumbComponents = GetComponentsInChildren(typeof(GUITexture));
	    // The first GUITexture child is taken as the base and the second as the thumb, so the
	    // object needs at least two such children in that order.
	    guiThumbArea = (GUITexture) thumbComponents[0];
	    guiThumbFinger = (GUITexture) thumbComponents[1];
        // Original alphas are kept as the targets for later fade-ins, since the textures may be
        // hidden below.
        alphaInitialThumbArea = guiThumbArea.color.a;
	    alphaInitialThumbFinger = guiThumbFinger.color.a;
        transformThumbArea = guiThumbArea.transform;
        transformThumbFinger = guiThumbFinger.transform;
        // Ratios are fractions of the screen; the default area ratio (0,0,0.5,1) gives 0..640 by
        // 0..720 on a 1280x720 screen.
        areaAvailable.x = areaAvailableRatio.x * Screen.width;
        areaAvailable.y = areaAvailableRatio.y * Screen.height;
        areaAvailable.width = areaAvailableRatio.width * Screen.width;
        areaAvailable.height = areaAvailableRatio.height * Screen.height;
	    touchOffset = new Vector2(touchOffsetRatio.x * Screen.width, touchOffsetRatio.y*Screen.height);
	    // A zero or negative radius ratio falls back to half the base texture's width, e.g.
	    // localScale.x 0.2 on a 1000 px screen gives 100 px.
	    radiusThumbArea = radiusThumbAreaRatio*Screen.width;
	    if (radiusThumbArea <= 0)
	        radiusThumbArea = transformThumbArea.localScale.x*Screen.width/2;
	    // Transform position is in screen fractions, so it is scaled to pixels to match touch
	    // positions.
	    positionInitialThumbArea = new Vector2(transformThumbArea.position.x*Screen.width, transformThumbArea.position.y*Screen.height);
        if (isThumbAreaAlwaysVisible == false)
		{
            var color = guiThumbArea.color;
            color.a = 0;
			guiThumbArea.color = color;
		}
        if (isThumbFingerAlwaysVisible == false)
        {
			var color = guiThumbFinger.color;
			color.a = 0;
            guiThumbFinger.color = color;
        }
	}

    public void Disable()
    {
        gameObject.active = false;
    }

	public void Reset()
	{
		// Output fields are zeroed at once, while the thumb return and fades play out over the
		// following frames.
		StartCoroutine(ReturnBackThumbFingerToOrigin(timeReturnBackOrigin));
	    outputForce = 0;
		outputAngleRad = 0;
		outputAngleDeg = 0;
		lastFingerId = -1;
		if (isThumbAreaAlwaysVisible == false)
        	StartCoroutine(FadeOutCoroutine(guiThumbArea, timeFadeOutThumbArea, 0));
		if (isThumbFingerAlwaysVisible == false)
        	StartCoroutine(FadeOutCoroutine(guiThumbFinger, timeFadeOutThumbFinger, 0));
	}

	public IEnumerator ReturnBackThumbFingerToOrigin(float timeToReturnBack)
	{
		var initialPositionX = guiThumbFinger.pixelInset.x;
		var initialPositionY = guiThumbFinger.pixelInset.y;
		float time = 0.0f;
		while (time <= timeToReturnBack) 
		{
      		time += Time.deltaTime;
			// Clamping keeps the last step from overshooting the centre when the final frame
			// pushes time past the duration.
			float timePercent = Mathf.Clamp(time / timeToReturnBack, 0, 1);
			var inset = guiThumbFinger.pixelInset;
			// pixelInset holds the thumb's offset from the base centre, so easing it to zero
			// recentres the thumb.
			inset.x = initialPositionX + (0 - initialPositionX) * timePercent;
			guiThumbFinger.pixelInset = inset;
			inset.y = initialPositionY + (0 - initialPositionY) * timePercent;
			guiThumbFinger.pixelInset = inset;
			yield return null;
		}
	}

    public void showThumbArea(Vector2 centerPositionThumbArea)
	{
		// Touch pixels go back to screen fractions for the transforms, and the touch point becomes
		// the new centre, so later offsets are measured from where the finger went down.
		var positionX = centerPositionThumbArea.x / Screen.width;
		var positionY = centerPositionThumbArea.y / Screen.height;
        var areaPosition = transformThumbArea.position;
        areaPosition.x = positionX;
        areaPosition.y = positionY;
        transformThumbArea.position = areaPosition;
        var fingerPosition = transformThumbFinger.position;
        fingerPosition.x = positionX;
        fingerPosition.y = positionY;
        transformThumbFinger.position = fingerPosition;
        positionInitialThumbArea = centerPositionThumbArea;
    }

    public void showThumbFinger(Vector2 touchPositionFinger)
	{
		var distance = Vector2.Distance(touchPositionFinger, positionInitialThumbArea);
        // Atan2 takes dx before dy, so the angle runs from straight up toward the right: a touch
        // directly right of centre gives pi/2, or 90 degrees.
        outputAngleRad = Mathf.Atan2(touchPositionFinger.x - positionInitialThumbArea.x, touchPositionFinger.y - positionInitialThumbArea.y);
        outputAngleDeg = outputAngleRad * Mathf.Rad2Deg;
		if (distance <= radiusThumbArea)
		{
			// Strength grows from 0 at the centre to 1 at the rim; halfway out, Linear gives 0.5,
			// Cubic 0.25 and Exponential (e^0.5-1)/(e-1), about 0.38.
			if(forceOutputType == OutputForceType.Linear)
				outputForce = distance / radiusThumbArea;
		    else if (forceOutputType == OutputForceType.Cubic)
		        outputForce = distance * distance / (radiusThumbArea * radiusThumbArea);
		    else if (forceOutputType == OutputForceType.Exponential)
		        outputForce = (Mathf.Exp(distance / radiusThumbArea) - 1)/(Mathf.Exp(1)-1);
		    else
				print("Error - Unknown output force Type " + forceOutputType);
        	var inset = guiThumbFinger.pixelInset;
        	// Inside the circle the thumb follows the finger exactly, as an offset from the
        	// centre.
        	inset.x = touchPositionFinger.x - positionInitialThumbArea.x;
        	guiThumbFinger.pixelInset = inset;
        	inset.y = touchPositionFinger.y - positionInitialThumbArea.y;
        	guiThumbFinger.pixelInset = inset;
		}
		else
		{
			// Outside the circle strength is pinned to 1 and the thumb sits on the rim along the
			// same angle, with sin giving the x part and cos the y part.
			outputForce = 1;
            var inset = guiThumbFinger.pixelInset;
            inset.x = radiusThumbArea * Mathf.Sin(outputAngleRad);
            guiThumbFinger.pixelInset = inset;
            inset.y = radiusThumbArea * Mathf.Cos(outputAngleRad);
            guiThumbFinger.pixelInset = inset;
		}
	}

	public IEnumerator FadeInCoroutine (GUITexture guiTextureForFadeIn, float timeFadeIn, float alphaAfterFadeIn)
	{
		// Alpha moves linearly from its current value, so a fade started mid-way continues from
		// there; the assignment after the loop sets the exact target.
		var alphaInitial = guiTextureForFadeIn.color.a;
	    float time = 0.0f;
		while (time <= timeFadeIn) 
		{
      		time += Time.deltaTime;
			float timePercent = time / timeFadeIn;
			var color = guiTextureForFadeIn.color;
			color.a = alphaInitial + (alphaAfterFadeIn - alphaInitial) * timePercent;
			guiTextureForFadeIn.color = color;
			// Each step waits at least 0.01 seconds, while the fade-out below advances every
			// frame.
			yield return new WaitForSeconds(0.01f);
    	}
	    var finalColor = guiTextureForFadeIn.color;
	    finalColor.a = alphaAfterFadeIn;
	    guiTextureForFadeIn.color = finalColor;
	}

	public IEnumerator FadeOutCoroutine (GUITexture guiTextureForFadeOut, float timeFadeOut, float alphaAfterFadeOut)
	{
		var alphaInitial = guiTextureForFadeOut.color.a;
	    float time = 0.0f;
		while (time <= timeFadeOut) 
		{
			time += Time.deltaTime;
			float timePercent = time / timeFadeOut;
			var color = guiTextureForFadeOut.color;
			color.a = alphaInitial - (alphaInitial - alphaAfterFadeOut) * timePercent;
			guiTextureForFadeOut.color = color;
			yield return null;
     	}
	    var finalColor = guiTextureForFadeOut.color;
	    finalColor.a = alphaAfterFadeOut;
	    guiTextureForFadeOut.color = finalColor;
	}

   	public void Update()
   	{
	    // With no touches the joystick is released, and the flag keeps Reset from restarting its
	    // coroutines every idle frame.
	    if (Input.touchCount == 0)
	    {
            index = -1;
            if (!isResetPreviously)
                Reset();
            isResetPreviously = true;
	    }
	    else
	    {
            isResetPreviously = false;
            for (int i = 0; i < Input.touchCount; i++)
	        {
                var touch = Input.GetTouch(i);
                // The offset is subtracted before the hit test, so both the region check and the
                // joystick position use the shifted point.
                touchPositionFinger = touch.position - touchOffset;
	            isHitOnRect = areaAvailable.Contains(touchPositionFinger);
	            // Lifting the claimed finger inside the region frees the slot and releases the
	            // joystick.
	            if (touch.phase == TouchPhase.Ended &&
	                isHitOnRect &&
	                i == index)
	            {
	                index = -1;
	                Reset();
	                continue;
	            }
	            bool skip = true;
	            if (isHitOnRect) 
	            {
	                // A touch is handled only if it is the claimed slot or nothing is claimed yet;
	                // other touches in the region are skipped.
	                if (i == index || (index == -1))
	                {
	                    index = i;
	                    skip = false;
	                    hasTouchOnButton = false;
	                }
	            }
	            if (skip)
	                continue;
	            // On the first handled frame of a gesture, the textures fade in, and the base
	            // either moves under the finger or, when fixed, the thumb aims at once.
	            if (isHitOnRect &&
				    lastFingerId == -1) //Begin show
				{
					hasTouchOnButton = true;
					lastFingerId = 0;
					if (isThumbAreaAlwaysVisible == false)
						StartCoroutine(FadeInCoroutine(guiThumbArea, timeFadeInThumbArea, alphaInitialThumbArea));
					if (isThumbFingerAlwaysVisible == false)
						StartCoroutine(FadeInCoroutine(guiThumbFinger, timeFadeInThumbFinger, alphaInitialThumbFinger));
					if (isDynamicLocation)
						showThumbArea(touchPositionFinger);
					else 
						showThumbFinger(touchPositionFinger);
				}
				else if (isHitOnRect && 
				         lastFingerId == 0) //Continue show
				{
					hasTouchOnButton = true;
					showThumbFinger(touchPositionFinger);
				}
	        }
	    }
	}
}
