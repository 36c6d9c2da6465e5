/*
 * Draws the in-level HUD and the pause menu with immediate-mode GUI. Awake takes the Timer,
 * Styles, Fonts and GeneralObject components from the "GeneralObject" object and Controls from
 * this object. OnGUI draws nothing once the end of the game is reached or while a video plays.
 * Otherwise it draws either the HUD or the pause menu. The static showMenu flag and Time.timeScale
 * together switch between playing and paused. Every path that opens the menu sets timeScale to 0
 * and hides the joystick, and the back, home and reload buttons set it to 1 again.
 */
using UnityEngine;

public class LevelPlayMenu : MonoBehaviour
{
		/// <summary>
		/// Static, so every instance shares it and it keeps its value across scene loads.
		/// </summary>
		public static bool showMenu = false;

		public Texture2D clockIcon;
		public Texture2D deadIcon;
		public Texture2D coinIcon;
		public Texture2D redRectIcon;
		public Texture2D roundedRedRectIcon;
		public Texture2D whiteBackground;
		
		public Rect menuButtonRect;
		public Rect clockIconRect;
		public Rect coinsIconRect;
		public Rect deathsIconRect;
		public Rect clockLabelRect;
		public Rect deathsLabelRect;
		public Rect coinsLabelRect;
		public Rect clockRedRect;
		public Rect deathsRedRect;
		public Rect coinsRedRect;
		public Rect levelNameRect;
		public Rect centeredButtonRect;
		public Rect reloadGameIconRect;
		public Rect soundIconRect;
		public Rect aboutUsIconRect;
		public Rect aboutGameIconRect;
		public Rect backIconRect;
		public Rect homeButtonRect;
		public Rect whiteBackgroundRect;
		
		public Vector2 circularRoundedMenuPostion;
		public Rect tryAgainButtonRect;

		Styles stylesComponent;
		Fonts fontsComponent;
		Controls controls;
		Timer timerComponent;
		GeneralObject generalObjectComponent;

		void Awake ()
		{
				controls = GetComponent<Controls> ();
				GameObject generalObject= GameObject.Find("GeneralObject");
				if(generalObject!=null){
						generalObjectComponent=generalObject.GetComponent<GeneralObject>();
						timerComponent=generalObject.GetComponent<Timer>();
						stylesComponent=generalObject.GetComponent<Styles>();
						fontsComponent=generalObject.GetComponent<Fonts>();
				}
		}

		void OnGUI ()
		{
				if (controls.ReachedEndOfGame) {
						return;
				}
				// Escape only opens the menu. It does not toggle it, so a second press leaves the
				// menu open.
				if(Input.GetKeyDown(KeyCode.Escape)){
					showMenu=true;
						Time.timeScale = 0f;
						controls.joystickContainer.SetActive(false);
				}

				// The font and size are set again on every OnGUI call because the level-name label
				// further down shrinks the size. With a width of 1280, 1280 × 0.022 = 28.16, which
				// gives size 29.
				stylesComponent.style.font = fontsComponent.oCRAStd;
				stylesComponent.style.fontStyle = FontStyle.Bold;
				stylesComponent.style.fontSize = Mathf.CeilToInt (Screen.width * 0.022f);

				if (!controls.IsPlayingVideo) {
						if (!showMenu) {
								// The red backing rectangles are drawn at 70% opacity, and the
								// colour is restored to opaque before the icons are drawn.
								GUI.color = new Color (1, 1, 1, 0.7f);
								GUI.DrawTexture (GUITouchScroll.getRelativeScreenRect (coinsRedRect), redRectIcon);
								GUI.DrawTexture (GUITouchScroll.getRelativeScreenRect (clockRedRect), roundedRedRectIcon);
								GUI.color = new Color (1, 1, 1, 1);

								GUI.DrawTexture (GUITouchScroll.getRelativeScreenRect (clockIconRect), clockIcon);
								
								stylesComponent.style.normal.textColor = Color.white;
								GUI.Label (GUITouchScroll.getRelativeScreenRect (clockLabelRect), "" + timerComponent.CTime, stylesComponent.style);

								stylesComponent.style.normal.textColor = new Color (191f / 255f, 30f / 255f, 45f / 255f, 1f);
								GUI.DrawTexture (GUITouchScroll.getRelativeScreenRect (deathsIconRect), deadIcon);

								GUI.Label (GUITouchScroll.getRelativeScreenRect (deathsLabelRect), "x" + generalObjectComponent.Deaths, stylesComponent.style);

								GUI.DrawTexture (GUITouchScroll.getRelativeScreenRect (coinsIconRect), coinIcon);
								GUI.Label (GUITouchScroll.getRelativeScreenRect (coinsLabelRect), "x" + generalObjectComponent.TempCoins, stylesComponent.style);

								stylesComponent.style.normal.textColor = Color.white;
								// The level name uses a smaller size. With a width of 1280, 1280 ×
								// 0.018 = 23.04, which gives 24.
								stylesComponent.style.fontSize = Mathf.CeilToInt (Screen.width * 0.018f);
								GUI.Label (GUITouchScroll.getRelativeScreenRect (levelNameRect), controls.levelName, stylesComponent.style);

								if (controls.IsDead) {
										GUI.contentColor = Color.white;
										// An empty full-screen box darkens the view behind the
										// retry button.
										GUI.Box(new Rect(0,0,Screen.width,Screen.height),string.Empty);
										// The retry button is centred horizontally and is 20% of
										// the width by 10% of the height. On 1280×720 this gives
										// x=512, y=ceil(360−21.6)=339, w=256, h=72.
										if (GUI.Button (new Rect (Mathf.Ceil (Screen.width / 2f - Screen.width * 0.1f), Mathf.Ceil (Screen.height / 2f - Screen.height * 0.03f), Mathf.Ceil (Screen.width * 0.2f), Mathf.Ceil (Screen.height * 0.1f)), string.Empty, stylesComponent.tryAgainStyle)) {
												StopAllCoroutines();
												// Reloads the current scene additively and destroys
												// its "-Root" object. Passing the same name twice
												// means the scene replaces itself.
												generalObjectComponent.gameObject.GetComponent<LoadSceneAsync>().Load(controls.sceneName,controls.sceneName);
										}
								}

								if (GUI.Button (GUITouchScroll.getRelativeScreenRect (menuButtonRect), string.Empty, stylesComponent.menuButtonStyle)) {
										controls.joystickContainer.SetActive(false);
										StopAllCoroutines();
										// Because this branch runs only while showMenu is false,
										// the toggle always opens the menu here.
										showMenu = !showMenu;
										Time.timeScale = 0;
								}
						} else {
								renderMenu ();
						}
				}
		}

		/// <summary>
		/// Every menu button rect is mapped through GUITouchScroll.getRelativeScreenRect and then
		/// shifted by the same offset from circularRoundedMenuPostion, so moving that one vector
		/// moves the whole cluster.
		/// </summary>
		void renderMenu ()
		{
				Vector2 offset = GUITouchScroll.getRelativeVector (circularRoundedMenuPostion);
				GUI.DrawTexture (GUITouchScroll.getRelativeScreenRect (whiteBackgroundRect), whiteBackground);
				
				Rect relativeRect = GUITouchScroll.getRelativeScreenRect (soundIconRect);
				relativeRect.x += offset.x;
				relativeRect.y += offset.y;
				// The icon shown follows isMuted. isMuted starts false and flips together with the
				// mute state of the "Main" AudioSource on each click.
				if (!isMuted) {
						if (GUI.Button (relativeRect, string.Empty, stylesComponent.unmutedSoundButtonStyle)) {
								isMuted = !isMuted;
								AudioSource source = GameObject.Find ("Main").GetComponent<AudioSource> ();
								source.mute=!source.mute;
						}
				} else {
						if (GUI.Button (relativeRect, string.Empty, stylesComponent.mutedSoundButtonStyle)) {
								isMuted = !isMuted;
								AudioSource source = GameObject.Find ("Main").GetComponent<AudioSource> ();
								source.mute=!source.mute;
						}
				}

				relativeRect = GUITouchScroll.getRelativeScreenRect (homeButtonRect);
				relativeRect.x += offset.x;
				relativeRect.y += offset.y;
				if (GUI.Button (relativeRect, string.Empty, stylesComponent.homeButtonStyle)) {
						// The time scale is restored before loading, so the menu scene does not
						// start paused.
						Time.timeScale=1;
						showMenu = false;
						// Clears GeneralObject's state before returning to "main" and unloading
						// this level's root.
						generalObjectComponent.Reset();
						generalObjectComponent.GetComponent<LoadSceneAsync>().Load("main",controls.sceneName);
				}

				relativeRect = GUITouchScroll.getRelativeScreenRect (aboutUsIconRect);
				relativeRect.x += offset.x;
				relativeRect.y += offset.y;
				if (GUI.Button (relativeRect, string.Empty, stylesComponent.aboutUsButtonStyle)) {
						Application.OpenURL (Configuration.DIMENSIONS_FACEBOOK_PAGE_URL);
				}
				
				relativeRect = GUITouchScroll.getRelativeScreenRect (aboutGameIconRect);
				relativeRect.x += offset.x;
				relativeRect.y += offset.y;
				if (GUI.Button (relativeRect, string.Empty, stylesComponent.aboutGameButtonStyle)) {
						Application.OpenURL(Configuration.SUPERKAN_COMMUNITY);
				}

				relativeRect = GUITouchScroll.getRelativeScreenRect (centeredButtonRect);
				relativeRect.x += offset.x;
				relativeRect.y += offset.y;
				if (GUI.Button (relativeRect, string.Empty, stylesComponent.centeredButtonStyle)) {
				}
				
				relativeRect = GUITouchScroll.getRelativeScreenRect (backIconRect);
				relativeRect.x += offset.x;
				relativeRect.y += offset.y;
				if (GUI.Button (relativeRect, string.Empty, stylesComponent.backButtonStyle)) {
						// The joystick stays hidden when the player is dead, because the retry
						// overlay takes over input then.
						if(!controls.IsDead){
								controls.joystickContainer.SetActive(true);
						}
						showMenu = false;
						Time.timeScale = 1;
				}
				
				relativeRect = GUITouchScroll.getRelativeScreenRect (reloadGameIconRect);
				relativeRect.x += offset.x;
				relativeRect.y += offset.y;
				if (GUI.Button (relativeRect, string.Empty, stylesComponent.reloadGameButtonStyle)) {
						showMenu = false;
						StopAllCoroutines();
						// Reloads this level in place. Unlike the home button, it does not call
						// generalObjectComponent.Reset.
						generalObjectComponent.gameObject.GetComponent<LoadSceneAsync>().Load(controls.sceneName,controls.sceneName);
						Time.timeScale = 1;
				}
		}

		private bool isMuted;
}
