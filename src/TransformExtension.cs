using UnityEngine;

public static class TransformExtension
{
	/// <summary>
	/// Replaces the children with one copy of prefab, placed at the anchor; returns the copy.
	/// </summary>
	public static Transform FillObject(this Transform anchor, GameObject prefab)
	{
		anchor.Clear();
		Transform obj = ((GameObject)Object.Instantiate(prefab)).transform;
		obj.SetParent(anchor, false);
		obj.localPosition = Vector3.zero;
		obj.localRotation = Quaternion.identity;
		obj.localScale = Vector3.one;
		return obj;
	}

	/// <summary>
	/// Removes every child at once (destroyed at the end of the frame), so GetChild(0) right
	/// after a FillObject is the new copy.
	/// </summary>
	public static void Clear(this Transform anchor)
	{
		foreach(Transform child in anchor)
		{
			child.gameObject.SetActive(false);
			child.SetParent(null);
			Object.Destroy(child.gameObject);
		}
	}
}
