using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The static data of one item, read from Resources/data/item. Assets are loaded by their
/// Resources paths when asked for.
/// </summary>
[System.Serializable]
public class ItemOriginalData
{
    public string id;
    public ItemType itemType;
    public List<ItemOptionData> options;
    public string prefab;
    public string material;
    public string showcase;

    public static List<ItemOriginalData> list;
    public static Dictionary<string, ItemOriginalData> dict;

    public GameObject itemPrefab
    {
        get { return Resources.Load<GameObject>(prefab); }
    }

    public Material itemMaterial
    {
        get { return Resources.Load<Material>(material); }
    }

    public GameObject showcasePrefab
    {
        get { return Resources.Load<GameObject>(showcase); }
    }

    public static void MakeList()
    {
        list = DataList<ItemOriginalData>.Load("item");
        dict = new Dictionary<string, ItemOriginalData>();
        foreach (var item in list) dict[item.id] = item;
    }
}
