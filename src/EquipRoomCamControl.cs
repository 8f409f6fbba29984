/*
 * Moves the equipment-room camera between preset camPoint poses. Position and rotation live on
 * separate anchor objects and are either tweened with iTween or set instantly. The blur and
 * color-correction effects on the camera are switched on and off together. EnterRoom snaps to
 * camPoint[0] and then glides to camPoint[1], the full shot, while item tabs map to camPoint[2]
 * through camPoint[7].
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EquipRoomCamControl : MonoBehaviour {
	
	public GameObject camObject;
	/// <summary>
	/// Needs at least eight entries: 0 is the entry pose, 1 is the full shot, and 2 to 7 are the
	/// item tabs.
	/// </summary>
	public GameObject[] camPoint;
	
	public GameObject camPosAnchor;
	public GameObject camRotAnchor;
	
	public iTween.EaseType easeType;

	public MonoBehaviour camBlur;
	public MonoBehaviour camCorrect;

	void Awake()
	{
		camBlur = camObject.GetComponent<Blur>();
		camCorrect = camObject.GetComponent<ColorCorrectionCurves>();
	}

	void OnEnable()
	{
		// Enabling stops a pending entry coroutine and starts with both effects off.
		StopAllCoroutines();
		camBlur.enabled = false;
		camCorrect.enabled = false;
	}
	
	public void MoveToPointAnim(GameObject point, float animTime = 0.5f)
	{
		iTween.RotateTo(camRotAnchor, iTween.Hash("rotation", point.transform.eulerAngles, "time", animTime, "easetype", easeType));
		iTween.MoveTo(camPosAnchor, iTween.Hash("position", point.transform.position, "time", animTime, "easetype", easeType));
	}
	
	public void MoveToPoint(GameObject point)
	{
		// Running tweens are stopped first so they do not keep pulling the anchors away from the
		// snapped pose.
		iTween.Stop(camRotAnchor);
		iTween.Stop(camPosAnchor);
		camPosAnchor.transform.position = point.transform.position;
		camRotAnchor.transform.eulerAngles = point.transform.eulerAngles;
	}
	
	public void MoveToItemTab(ItemType type)
	{
		// Item types without a case leave the camera where it is.
		switch(type)
		{
		case ItemType.bow:
			MoveToPointAnim(camPoint[2]);
			break;
		case ItemType.arrow:
			MoveToPointAnim(camPoint[3]);
			break;
		case ItemType.bowString:
			MoveToPointAnim(camPoint[4]);
			break;
		case ItemType.quiver:
			MoveToPointAnim(camPoint[5]);
			break;
		case ItemType.glove:
			MoveToPointAnim(camPoint[6]);
			break;
		case ItemType.character:
			MoveToPointAnim(camPoint[7]);
			break;
		}
	}

	public void EnterRoom()
	{
		StopAllCoroutines();
		StartCoroutine(EnterRoomCo());
	}
	
	IEnumerator EnterRoomCo()
	{
		// The two end-of-frame waits separate the snap from the one-second tween, so the tween
		// begins from camPoint[0].
		yield return new WaitForEndOfFrame();
		MoveToPoint(camPoint[0]);
		yield return new WaitForEndOfFrame();
		MoveToPointAnim(camPoint[1], 1.0f);
	}

	public void MoveToFullshot()
	{
		MoveToPointAnim(camPoint[1], 1.0f);
	}

	public void StartBlur()
	{
		if(camBlur != null)
		{
			camBlur.enabled = true;
		}
		if(camCorrect != null)
		{
			camCorrect.enabled = true;
		}
	}

	public void EndBlur()
	{
		if(camBlur != null)
		{
			camBlur.enabled = false;
		}
		if(camCorrect != null)
		{
			camCorrect.enabled = false;
		}
	}

	public void TurnOffCam()
	{
		camObject.GetComponent<Camera>().enabled = false;
	}
	public void TurnOnCam()
	{
		camObject.GetComponent<Camera>().enabled = true;
	}
}
