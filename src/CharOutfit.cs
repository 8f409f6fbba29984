/*
 * Dresses the character from the user's equipped items. On enable or Refresh it places the bow
 * prefab on bowPoint, or on subBowPoint for RefreshSubHand, emptying the other anchor, and sets
 * the glove material.
 */
using UnityEngine;

public class CharOutfit : MonoBehaviour {

	public SkinnedMeshRenderer gloveRenderer;
	public Transform arrowPoint;
	public Transform bowPoint;
	public Transform subBowPoint;

	public Transform arrowObj;

	void OnEnable()
	{
		if(DataClass.Instance == null)
		{
			return;
		}
		UpdateOutfit();
	}

	public void Refresh()
	{
		UpdateOutfit();
	}
	public void RefreshSubHand()
	{
		UpdateOutfit(true);
	}

	void UpdateOutfit(bool bowToSubHand = false)
	{
		UserData userData = DataClass.Instance.userData;
		ItemOriginalData bowData;
		ItemOriginalData gloveData;

		bowData = userData.GetEquippedItem(ItemType.bow);
		gloveData = userData.GetEquippedItem(ItemType.glove);

		if(bowPoint != null)
		{
			// With no equipped bow, both anchors are left as they are.
			if(bowData != null)
			{
				if(bowToSubHand == true)
				{
					subBowPoint.FillObject(bowData.itemPrefab);
					bowPoint.Clear();
				}
				else
				{
					subBowPoint.Clear();
					bowPoint.FillObject(bowData.itemPrefab);
				}
			}
		}
		if(gloveRenderer != null)
		{
			// Renderer.materials returns a copy, so the array is rebuilt, slot 1 is swapped for
			// the glove material, and the whole array is assigned back. The renderer needs at
			// least two materials.
			Material[] materialArray = new Material[gloveRenderer.materials.Length];
			for(int i = 0; i < gloveRenderer.materials.Length; i++)
			{
				materialArray[i] = gloveRenderer.materials[i];
			}

			if(gloveData != null)
			{
				materialArray[1] = gloveData.itemMaterial;
			}

			gloveRenderer.materials = materialArray;
		}
	}
}
