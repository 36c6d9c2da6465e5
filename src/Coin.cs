/*
 * A coin-style pickup: the first time the object named Player enters its trigger, it starts the
 * child animation and sound and adds a bonus to the string counter GeneralObject.TempCoins. It
 * then hides itself and destroys itself after a delay.
 */
using UnityEngine;

public class Coin : MonoBehaviour {
  public GameObject child;
  public GameObject player;
  public GeneralObject generaObjectComponent;
  private bool isCol;
  public bool isMirror;
  public bool isDimensionLogo;
  public AudioClip coinClip;
  public AudioClip mirrorClip;


  // Use this for initialization
  void Start() {
    generaObjectComponent = GameObject.Find("GeneralObject").GetComponent<GeneralObject>();


    // Looks up the player when none is assigned or the assigned object is not named Player.
    if (player == null) {
      player = GameObject.Find("Player");
    }
    else if (player != null && player.name != "Player") {
      player = GameObject.Find("Player");
    }
  }

  void OnTriggerEnter2D(Collider2D col) {
    // isCol stops a second trigger during the destroy delay from counting the pickup twice.
    if (col.name == "Player" && (!isCol)) {
      if (child == null) {
        Destroy(gameObject);
        return;
      }

      child.SetActive(true);
      child.GetComponent<MovieClipBehaviour>().movieClip.gotoAndPlay(1);
      
      AudioSource audioSource = GetComponent<AudioSource>();
      float destroyTime = 0.8f;

      // TempCoins is parsed, increased and written back as text; for example, "250" plus a normal
      // coin gives "350". A non-integer value makes int.Parse throw.
      int coins = int.Parse(generaObjectComponent.TempCoins);

      if (isMirror) {
        coins += 1000;
        generaObjectComponent.TempCoins = coins.ToString();
        audioSource.clip = mirrorClip;
        destroyTime = 1.5f;
      } else if (isDimensionLogo) {
        coins += 500;
        generaObjectComponent.TempCoins = coins.ToString();
        audioSource.clip = coinClip;
        destroyTime = 1f;
      } else /*normal coin*/ {
        coins += 100;
        audioSource.clip = coinClip;
        generaObjectComponent.TempCoins = coins.ToString();
      }

      GetComponent<AudioSource>().Play();
      renderer.enabled = false;
      isCol = true;
      // The renderer is hidden at once, but destruction waits 0.8, 1 or 1.5 seconds so the chosen
      // clip can play.
      Destroy(this.gameObject, destroyTime);
    }
  }
}
