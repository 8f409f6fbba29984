/*
 * Holds the bow's string and arrow-head anchors. On enable it remembers the string-hand point's
 * local position so that ResetBowstring can put it back.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class BowOutfit : MonoBehaviour {

	public SkinnedMeshRenderer bowstringRenderer;
	public Transform stringHandPoint;
	public Transform arrowHeadPoint;
	Vector3 stringHandOrigin;

	void OnEnable()
	{
		if(DataClass.Instance == null)
		{
			return;
		}
		if(stringHandPoint != null)
		{
			stringHandOrigin = stringHandPoint.localPosition;
		}
	}

	public void ResetBowstring()
	{
		if(stringHandPoint != null)
		{
			stringHandPoint.localPosition = stringHandOrigin;
		}
	}

	/// <summary>
	/// Applies the equipped bowString item's material to the string renderer.
	/// </summary>
	void UpdateOutfit()
	{
		ItemOriginalData bowstringData = DataClass.Instance.userData.GetEquippedItem(ItemType.bowString);
		bowstringRenderer.material = bowstringData.itemMaterial;
	}
}
