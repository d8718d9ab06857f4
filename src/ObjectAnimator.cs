using UnityEngine;

/// <summary>
/// Plays the object's Animation and sets the speed of its current clip.
/// </summary>
public class ObjectAnimator : MonoBehaviour
{
	public float speedRate = 1f;

	private Animation anime;

	private Animation GetAnimation()
	{
		if(anime == null)
			anime = GetComponent<Animation>();
		return anime;
	}

	public float getSpeed()
	{
		Animation a = GetAnimation();
		if(a != null && a.clip != null) {
			AnimationState state = a[a.clip.name];
			if(state != null)
				return state.speed;
		}
		return 1f;
	}

	public void setSpeed(float speed)
	{
		ObjBase.SetAnimationSpeed(GetAnimation(), speed);
	}

	public void startPlay()
	{
		Animation a = GetAnimation();
		if(a != null)
			a.Play();
	}
}
