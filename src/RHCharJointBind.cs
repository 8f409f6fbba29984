using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// Moves the main camera onto this object, raised by distance. Only one of Update or FixedUpdate
/// acts, chosen by onFixedUpdate.
/// </summary>
public class CamPosRotBind : MonoBehaviour
{
	Transform camTrans;
	Transform myTrans;
	public bool onFixedUpdate = false; // 카메라 흔들리게 보이는 현상 해결
	public float distance; //유닛 카메라의 맞춰질 offset.. 높이 (°Plane으로 변경되면서 필요)

	void Awake()
	{
		myTrans = transform;
	}

	/// <summary>
	/// The camera is looked up only here, so Refresh is needed after the main camera changes.
	/// </summary>
	void OnEnable()
	{
		if(Camera.main != null)
		{
			camTrans = Camera.main.transform;	
		}
		else
		{
			camTrans = null;
		}
	}

	void Refresh()
	{
		OnEnable();
	}

	void Update()
	{
		if(camTrans == null || onFixedUpdate == true)
			return;
		camTrans.position = myTrans.position + new Vector3(0.0f, distance, 0.0f);
		camTrans.rotation = myTrans.rotation;
	}

	void FixedUpdate()
	{
		if(camTrans == null || onFixedUpdate == false)
			return;
		camTrans.position = myTrans.position + new Vector3(0.0f, distance, 0.0f);
		camTrans.rotation = myTrans.rotation;
	}
}
public class BowStringBind : MonoBehaviour
{
	Transform stringHandPoint;
	Transform arrowPoint;
	bool bindStart = false;

	public void BindString()
	{
		CharOutfit charOutfit = GetComponent<CharOutfit>();

		arrowPoint = charOutfit.arrowPoint;
		// The bow must be the first child of bowPoint.
		stringHandPoint = charOutfit.bowPoint.GetChild(0).GetComponent<BowOutfit>().stringHandPoint;
		bindStart = true;
	}

	public void UnbindString()
	{
		CharOutfit charOutfit = GetComponent<CharOutfit>();
		arrowPoint = charOutfit.arrowPoint;
		charOutfit.bowPoint.GetChild(0).GetComponent<BowOutfit>().ResetBowstring();
		bindStart = false;
	}

	void OnDisable()
	{
		bindStart = false;
	}

	void Update()
	{
		if(bindStart == false)
		{
			return;
		}
		if(stringHandPoint == null)
		{
			return;
		}
		stringHandPoint.position = arrowPoint.position;
	}


}
