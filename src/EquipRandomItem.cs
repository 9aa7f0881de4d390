using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Test script that equips a random item.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
    /// <summary>
    /// Equipment to use.
    /// </summary>

    public InvEquipment equipment;

    void OnClick ()
    {
        if (equipment == null) return;

        const int maxQuality = 12;

        // Instantiate the item
        List<InvBaseItem> items = InvDatabase.list[0].items;

        // Needed because Random.Range(0, 0) returns 0 and items[0] would throw on an empty list.
        if (items.Count == 0) return;

        int index = UnityEngine.Random.Range(0, items.Count);

        InvBaseItem baseItem = items[index];
        // The item's position in the first database's list is passed as its ID.
        InvGameItem item = new InvGameItem(index, baseItem);

        // Randomize the quality and item level
        item.quality = (InvGameItem.Quality)UnityEngine.Random.Range(0, maxQuality);
        item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);

        equipment.Equip(item);
    }
}
