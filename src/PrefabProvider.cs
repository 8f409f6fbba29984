using UnityEngine;

/// <summary>
/// Makes copies of the prefabs under Resources/prefab/.
/// </summary>
public class PrefabProvider : MonoBehaviour
{
	public static PrefabProvider Instance;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Instantiates prefab/name under parent or, when parent is null, under the scene object named
	/// anchor (see GameObjectProvider).
	/// </summary>
	public GameObject InstancePrefab(string prefabName, Transform parent, string anchor)
	{
		GameObject obj = (GameObject)Instantiate(Resources.Load<GameObject>("prefab/" + prefabName));
		if(parent == null && !string.IsNullOrEmpty(anchor))
		{
			GameObject anchorObj = GameObjectProvider.Instance.GetObject(anchor);
			if(anchorObj != null)
				parent = anchorObj.transform;
		}
		if(parent != null)
			obj.transform.SetParent(parent, false);
		return obj;
	}
}
