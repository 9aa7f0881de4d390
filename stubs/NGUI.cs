// Stand-in for NGUI's inventory example: item databases, game items, equipment and the clickable
// item slot, written from what the game's inventory scripts call.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class InvBaseItem
{
    public enum Slot { None, Head, Body, Weapon, Shield }

    public string name;
    public Slot slot;
    public int minItemLevel = 1;
    public int maxItemLevel = 1;
}

public class InvGameItem
{
    public enum Quality { Grade0, Grade1, Grade2, Grade3, Grade4, Grade5, Grade6, Grade7, Grade8, Grade9, Grade10, Grade11 }

    public readonly int id;
    public readonly InvBaseItem baseItem;
    public Quality quality;
    public int itemLevel;

    public InvGameItem(int id, InvBaseItem baseItem)
    {
        this.id = id;
        this.baseItem = baseItem;
    }

    public override string ToString()
    {
        return baseItem.name + " (id " + id + ", " + quality + ", level " + itemLevel + ")";
    }
}

/// <summary>
/// An item ID holds the database's ID in its high 16 bits and the item's index in the low ones.
/// </summary>
public class InvDatabase : MonoBehaviour
{
    public int databaseID;
    public List<InvBaseItem> items = new List<InvBaseItem>();

    public static InvDatabase[] list { get { return FindObjectsOfType<InvDatabase>(); } }

    public static InvBaseItem FindByID(int id)
    {
        InvDatabase db = list.FirstOrDefault(d => d.databaseID == id >> 16);
        int index = id & 0xFFFF;
        return db != null && index < db.items.Count ? db.items[index] : null;
    }
}

public class InvEquipment : MonoBehaviour
{
    public readonly Dictionary<InvBaseItem.Slot, InvGameItem> equipped = new Dictionary<InvBaseItem.Slot, InvGameItem>();

    public InvGameItem Equip(InvGameItem item)
    {
        return Replace(item.baseItem.slot, item);
    }

    /// <summary>
    /// Puts the item in the slot (null empties it) and returns the one that was there.
    /// </summary>
    public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
    {
        InvGameItem previous = GetItem(slot);
        if (item == null) equipped.Remove(slot);
        else equipped[slot] = item;
        return previous;
    }

    public InvGameItem GetItem(InvBaseItem.Slot slot)
    {
        return equipped.TryGetValue(slot, out InvGameItem item) ? item : null;
    }
}

public static class NGUITools
{
    /// <summary>
    /// A random integer from min to max, both included.
    /// </summary>
    public static int RandomRange(int min, int max)
    {
        return Random.Range(min, max + 1);
    }
}

/// <summary>
/// A slot that shows an item; a click swaps the item held on the cursor with the slot's.
/// </summary>
public abstract class UIItemSlot : MonoBehaviour
{
    public static InvGameItem heldItem;

    protected abstract InvGameItem observedItem { get; }

    protected abstract InvGameItem Replace(InvGameItem item);

    void OnClick()
    {
        heldItem = Replace(heldItem);
    }
}
