using UnityEngine;

/// <summary>
/// A set of tabs of which one at most is shown.
/// </summary>
public class DCTab : MonoBehaviour
{
	public GameObject[] tabs;

	/// <summary>
	/// Shows tab num only; -1 (or any number without a tab) hides them all.
	/// </summary>
	public void TabSelect(int num)
	{
		for(int i = 0; i < tabs.Length; i++)
		{
			tabs[i].SetActive(i == num);
		}
	}
}
