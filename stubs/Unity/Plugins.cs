/*
 * Stand-ins for the plug-ins and services the scripts call, not the products themselves:
 * - pumpkin.display.MovieClip and MovieClipBehaviour: a SWF animation plug-in; a clip with a frame
 *   count that the behaviour advances one frame per Update while it plays (forward, looping;
 *   backwards, stopping at frame 1).
 * - AdBuddiz: an advertising service; an ad asked for is logged, none is shown.
 * - FB: a sign-in service; only the profile fields the scripts read and write.
 */
using System;
using UnityEngine;

namespace pumpkin.display
{
    [Serializable]
    public class MovieClip
    {
        public int totalFrames = 24;
        public int currentFrame = 1;
        public bool isPlaying;
        bool backwards;

        public void gotoAndPlay(int frame) { currentFrame = frame; isPlaying = true; backwards = false; }
        public void gotoAndStop(int frame) { currentFrame = frame; isPlaying = false; }
        public void setFrame(int frame) { currentFrame = frame; }
        public void playBackwards() { isPlaying = true; backwards = true; }

        internal void Advance()
        {
            if (!isPlaying) return;
            if (!backwards) currentFrame = currentFrame % totalFrames + 1;
            else if (currentFrame > 1) currentFrame--;
            else isPlaying = false;
        }
    }
}

public class MovieClipBehaviour : MonoBehaviour
{
    public pumpkin.display.MovieClip movieClip = new pumpkin.display.MovieClip();

    void Update() { movieClip.Advance(); }
}

public static class AdBuddiz
{
    public static void showAdvertisment() { Debug.Log("AdBuddiz: advertisement asked for"); }
}

public static class FB
{
    public static string UserId = "", FBUsername, userFirstname, userLastname, userGender, userEmail, AccessToken, userBirthDay;
    public static Texture2D UserImage;
    public static int imageWidth = 128, imageHeight = 128;
}
