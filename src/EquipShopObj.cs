/*
 * Displays one shop item. UpdateShopObj selects the tab for the item's type and fills the matching
 * itemAnchor with its showcase prefab.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class EquipShopObj : MonoBehaviour {

	public Transform[] itemAnchor;

	public DCTab itemTab;

	private ItemOriginalData originalData;

	/// <summary>
	/// Any type not listed falls back to tab 0, the same slot as the bow.
	/// </summary>
	private int TypeToTabNum(ItemType type)
	{
		switch(type)
		{
		case ItemType.bow:
			return 0;
		case ItemType.arrow:
			return 1;
		case ItemType.bowString:
			return 2;
		case ItemType.quiver:
			return 3;
		case ItemType.glove:
			return 4;
		case ItemType.character:
			return 5;
		default:
			return 0;
		}
	}

	public void UpdateShopObj(ItemOriginalData data)
	{
		originalData = data;
		itemTab.TabSelect(TypeToTabNum(data.itemType));
		itemAnchor[TypeToTabNum(data.itemType)].FillObject(data.showcasePrefab);
	}
}
