/*
 * Shows the user's equipped items in the equipment room. Each equipped type's showcase prefab
 * fills its itemAnchor slot, or the slot is emptied when nothing is equipped. Six arrow anchors
 * show which arrow items have been purchased.
 */
using UnityEngine;

public class EquipRoomObj : MonoBehaviour {

	public Transform[] itemAnchor;
	public Transform[] arrowAnchow;

	void OnEnable()
	{
		if(DataClass.Instance == null)
		{
			return;
		}
		UpdateItem();
	}
	
	public void Refresh()
	{
		UpdateItem();
	}
	
	/// <summary>
	/// Slot mapping is 0 bow, 2 bowString, 3 quiver, 4 glove and 5 character. Slot 1 is not touched
	/// here, so itemAnchor needs at least six entries.
	/// </summary>
	void UpdateItem()
	{
		UserData userData = DataClass.Instance.userData;
		ItemOriginalData itemData = userData.GetEquippedItem(ItemType.bow);
		if(itemData == null)
		{
			itemAnchor[0].Clear();
		}
		else
		{
			itemAnchor[0].FillObject(itemData.showcasePrefab);
		}

		itemData = userData.GetEquippedItem(ItemType.bowString);
		if(itemData == null)
		{
			itemAnchor[2].Clear();
		}
		else
		{
			itemAnchor[2].FillObject(itemData.showcasePrefab);
		}

		itemData = userData.GetEquippedItem(ItemType.quiver);
		if(itemData == null)
		{
			itemAnchor[3].Clear();
		}
		else
		{
			itemAnchor[3].FillObject(itemData.showcasePrefab);
		}
		itemData = userData.GetEquippedItem(ItemType.glove);
		
		if(itemData == null)
		{
			itemAnchor[4].Clear();
		}
		else
		{
			itemAnchor[4].FillObject(itemData.showcasePrefab);
		}

		itemData = userData.GetEquippedItem(ItemType.character);
		
		if(itemData == null)
		{
			itemAnchor[5].Clear();
		}
		else
		{
			itemAnchor[5].FillObject(itemData.showcasePrefab);
		}

		UpdateArrowItem();
	}

	void UpdateArrowItem()
	{
		UserData userData = DataClass.Instance.userData;
		ItemOriginalData itemData;

		for(int i = 0; i < 6; i++)
		{
			// For i from 0 to 5 the codes run from aw02 to aw07. Each code must be a key in
			// ItemOriginalData.dict, and arrowAnchow needs six entries.
			string itemCode = string.Format("aw{0:00}", i + 2);
			itemData = ItemOriginalData.dict[itemCode];
			if(userData.purchasedItem.Contains(itemCode))
			{
				arrowAnchow[i].FillObject(itemData.showcasePrefab);
			}
			else
			{
				arrowAnchow[i].Clear();
			}
		}
	}

}
