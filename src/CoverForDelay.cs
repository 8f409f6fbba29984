using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A screen cover with a message shown while waiting for the cloud.
/// </summary>
public class CoverForDelay : MonoBehaviour
{
	public Text msgText;

	public void Init(string msg)
	{
		msgText.text = msg;
	}

	/// <summary>
	/// Removes every cover on screen.
	/// </summary>
	public static void DestroyCover()
	{
		foreach(CoverForDelay cover in FindObjectsOfType<CoverForDelay>())
		{
			cover.gameObject.SetActive(false);
			Destroy(cover.gameObject);
		}
	}
}
