/*
 * Forwards load, shoot and mesh requests to the CrossbowOutfit on the first child of CharOutfit's
 * bowPoint. GetArrowMesh returns the mesh on the first child of that crossbow's bolt object.
 */
using UnityEngine;

public class CrossbowBind : MonoBehaviour
{
	public void LoadBolt()
	{
		CharOutfit charOutfit = GetComponent<CharOutfit>();
		charOutfit.bowPoint.GetChild(0).GetComponent<CrossbowOutfit>().LoadBolt();
	}


	public void Shoot()
	{
		CharOutfit charOutfit = GetComponent<CharOutfit>();
		charOutfit.bowPoint.GetChild(0).GetComponent<CrossbowOutfit>().Shoot();
	}

	public Mesh GetArrowMesh()
	{
		CharOutfit charOutfit = GetComponent<CharOutfit>();
		return charOutfit.bowPoint.GetChild(0).GetComponent<CrossbowOutfit>().arrowObj.transform.GetChild(0).GetComponent<MeshFilter>().mesh;
	}
}
