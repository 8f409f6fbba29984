/*
 * On enable, fills boltAnchor with the equipped arrow prefab and plays the load animation. Shoot
 * plays the shoot animation and destroys the shown bolt 0.05 seconds later.
 */
using UnityEngine;

public class CrossbowOutfit : MonoBehaviour {

	public Transform boltAnchor;

	public Animator anim;

	[HideInNormalInspector]
	public GameObject arrowObj;

	void OnEnable()
	{
		UpdateBolt();
		LoadBolt();
	}

	public void UpdateBolt()
	{
		UserData userData = DataClass.Instance.userData;
		ItemOriginalData arrowData = userData.GetEquippedItem(ItemType.arrow);
		arrowObj = boltAnchor.FillObject(arrowData.itemPrefab).gameObject;
	}

	public void LoadBolt()
	{
		anim.Play("load", 0, 0.0f);
	}

	public void Shoot()
	{
		anim.Play("shoot", 0, 0.0f);
		if(arrowObj!= null)
		{
			Destroy(arrowObj,0.05f);
		}
	}
}
