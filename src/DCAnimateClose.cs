using UnityEngine;

/// <summary>
/// A DCObject that plays its "close" animation (when it has an Animator) before it hides.
/// </summary>
public class DCAnimateClose : DCObject
{
	public float closeTime = 0.2f;

	public override void Quit()
	{
		Animator anim = GetComponent<Animator>();
		if(anim == null)
		{
			base.Quit();
			return;
		}
		anim.Play("close", 0, 0.0f);
		DCAnimation.AddWaitAnim(gameObject, closeTime, base.Quit);
	}
}
