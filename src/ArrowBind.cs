/*
 * Keeps the nocked arrow aimed along the bow. BindArrow fetches the arrow and the bow's head point
 * through CharOutfit, and Update then turns the arrow toward that point each frame until
 * UnbindArrow is called.
 */
using UnityEngine;

public class ArrowBind : MonoBehaviour {

	Transform arrowHeadPoint;
	public Transform arrowPoint;
	bool bindStart = false;
	
	public void BindArrow()
	{
		CharOutfit charOutfit = GetComponent<CharOutfit>();
		
		arrowPoint = charOutfit.arrowPoint.GetChild(0);
		arrowHeadPoint = charOutfit.bowPoint.GetChild(0).GetComponent<BowOutfit>().arrowHeadPoint;
		bindStart = true;
	}
	public void UnbindArrow()
	{
		CharOutfit charOutfit = GetComponent<CharOutfit>();
		charOutfit.arrowPoint.Clear();
		bindStart = false;
	}
	void Update()
	{
		if(bindStart == false)
		{
			return;
		}
		arrowPoint.LookAt(arrowHeadPoint);
	}
}
