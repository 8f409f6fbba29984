using UnityEngine;

/// <summary>
/// Finds the scene's panels by name (the objects listed in the inspector, shown or hidden) and the
/// PlayMaker state machines by FsmName.
/// </summary>
public class GameObjectProvider : MonoBehaviour
{
	public static GameObjectProvider Instance;

	public GameObject[] objects;

	void Awake()
	{
		Instance = this;
	}

	public PlayMakerFSM GetFSM(string fsmName)
	{
		foreach(PlayMakerFSM fsm in FindObjectsOfType<PlayMakerFSM>())
		{
			if(fsm.FsmName == fsmName)
				return fsm;
		}
		return null;
	}

	/// <summary>
	/// The listed object of that name, or null.
	/// </summary>
	public GameObject GetObject(string objName)
	{
		for(int i = 0; i < objects.Length; i++)
		{
			if(objects[i] != null && objects[i].name == objName)
				return objects[i];
		}
		return null;
	}

	/// <summary>
	/// Shows the object through its DCObject when it has one.
	/// </summary>
	public void StartupObject(string objName)
	{
		GameObject obj = GetObject(objName);
		DCObject dco = obj.GetComponent<DCObject>();
		if(dco != null)
			dco.Startup();
		else
			obj.SetActive(true);
	}

	public void QuitObject(string objName)
	{
		QuitObject(GetObject(objName));
	}

	public void QuitObject(GameObject obj)
	{
		DCObject dco = obj.GetComponent<DCObject>();
		if(dco != null)
			dco.Quit();
		else
			obj.SetActive(false);
	}
}
