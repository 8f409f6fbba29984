using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// A message box with up to four buttons; a press hides it, then calls back with the button number.
/// </summary>
public class Dialogue : DCObject
{
	public Text titleText;
	public Image iconImage;
	public Text msgText;
	public GameObject[] buttons;
	public Text[] buttonTexts;

	Action<int> callback;

	/// <summary>
	/// A button whose label is null or empty is hidden; icon null hides the icon.
	/// </summary>
	public void Init(string title, Sprite icon, string msg, string btn0, string btn1, Action<int> callback, string btn2, string btn3)
	{
		titleText.text = title;
		iconImage.gameObject.SetActive(icon != null);
		iconImage.sprite = icon;
		msgText.text = msg;

		string[] labels = { btn0, btn1, btn2, btn3 };
		for(int i = 0; i < buttons.Length; i++)
		{
			buttons[i].SetActive(!string.IsNullOrEmpty(labels[i]));
			buttonTexts[i].text = labels[i];
		}
		this.callback = callback;
		Startup();
	}

	public void ButtonAct(int num)
	{
		Quit();
		if(callback != null)
			callback(num);
	}
}
