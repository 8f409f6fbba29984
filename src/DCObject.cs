using UnityEngine;

/// <summary>
/// A panel or popup that is shown with Startup and hidden with Quit.
/// </summary>
public class DCObject : MonoBehaviour
{
	public virtual void Startup(object arg = null)
	{
		gameObject.SetActive(true);
	}

	public virtual void Quit()
	{
		gameObject.SetActive(false);
	}
}
