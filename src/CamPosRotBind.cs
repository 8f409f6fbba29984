/*
 * Drives the main camera from this object's transform. The camera takes its rotation and its
 * position raised by distance, in Update or in FixedUpdate as onFixedUpdate selects, never both.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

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
	/// Camera.main is looked up only on enable and in Refresh. With no main camera, both update
	/// methods do nothing.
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
