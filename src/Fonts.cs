/*
 * Holds four Font references set in the Inspector; it has no logic.
 */
using UnityEngine;

public class Fonts : MonoBehaviour {

    public Font anitAsemiFont;
    public Font airStrikeFont;
    public Font ahronbdFont;
    public Font oCRAStd;

}
