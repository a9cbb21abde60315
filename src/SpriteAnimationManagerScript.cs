using UnityEngine;

/// <summary>
/// Plays the SpriteAnimationScript animations on this object by name, setting the object's sprite
/// frame by frame at the animation's rate.
/// </summary>
public class SpriteAnimationManagerScript : _Mono {

	private SpriteAnimationScript current;
	private int startFrame;
	private float timer;
	private bool isPaused = false;

	void Start () {
		// An object with animations shows its first one until told otherwise.
		SpriteAnimationScript first = GetComponent<SpriteAnimationScript>();
		if(current == null && first != null)
			PlayAnimation(first.animationName);
	}

	/// <summary>
	/// Plays the named animation from startFrame.
	/// </summary>
	public void PlayAnimation(string animationName, int startFrame = 0){
		foreach(SpriteAnimationScript a in GetComponents<SpriteAnimationScript>()){
			if(a.animationName == animationName){
				current = a;
				this.startFrame = startFrame;
				timer = 0f;
				ShowFrame();
				return;
			}
		}
		Debug.LogError("No animation named " + animationName + " on " + gameObject.name);
	}

	public void PauseAnimation(bool pause){
		isPaused = pause;
	}

	public void ResumeAnimation(){
		isPaused = false;
	}

	void Update () {
		if(current != null && !isPaused){
			timer += Time.deltaTime;
			ShowFrame();
		}
	}

	void ShowFrame(){
		// A looping animation runs through its frames loopTimes times in all (0 or less: forever);
		// after that, or when it does not loop, it stays on its last frame.
		int step = startFrame + Mathf.FloorToInt(timer * current.rate);
		int count = current.sprites.Length;
		if(current.loop && (current.loopTimes <= 0 || step < count * current.loopTimes))
			spriteRenderer.sprite = current.sprites[step % count];
		else
			spriteRenderer.sprite = current.sprites[Mathf.Min(step, count - 1)];
	}
}
