/*
 * Holds the settings of one sprite animation (frame sprites, lookup name, playback rate and
 * looping options) as inspector fields, with no behaviour of its own.
 */
using UnityEngine;



public class SpriteAnimationScript : _Mono {
    [Tooltip("The sequence of sprites that make up this animation.")]
    public Sprite[] sprites;

    [Tooltip("The name that is used to reference this animation, i.e. idle, walking, etc.")]
    public string animationName = "Animation";

    [Tooltip("The rate, in frames per second, at which this animation should be played.")]
    public float rate = 10.0f;

    [Tooltip("If set, this animation will loop when it is played.")]
    public bool loop = true;

    [Tooltip("If set to 0 or less, will loop infinite times.")]
    public int loopTimes = 1;   


}
