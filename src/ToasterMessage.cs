/*
 * Shows the panel with both texts and hides it showTime seconds later through a DCAnimation wait.
 * Each call stops DCAnimation on this object first. Instance is whichever toaster woke last.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A short message that shows for showTime seconds.
/// </summary>
public class ToasterMessage : MonoBehaviour
{
	public static ToasterMessage Instance;

	public GameObject panel;
	public Text msgText;
	public Text subText;
	public float showTime = 2.0f;

	void Awake()
	{
		Instance = this;
	}

	public void SetSimpleMessage(string msg, string sub)
	{
		msgText.text = msg;
		subText.text = sub;
		panel.SetActive(true);
		DCAnimation.Stop(gameObject);
		DCAnimation.AddWaitAnim(gameObject, showTime, () => panel.SetActive(false));
	}
}
