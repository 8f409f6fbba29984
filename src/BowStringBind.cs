/*
 * Each frame while bound, puts the bow's string hand point on the character's arrow point.
 * BindString reads both points from CharOutfit and from the bow under bowPoint. UnbindString or
 * disabling the component stops this, and only UnbindString resets the bowstring.
 */
using UnityEngine;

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
