using UnityEngine;

/// <summary>
/// Slot used besides the inventory and equipment (and allows the user to unequip items).
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
    public InvEquipment equipment;
    public InvBaseItem.Slot slot;

    /// <summary>
    /// With no equipment assigned the slot shows nothing, and Replace hands the item straight back.
    /// </summary>
    protected override InvGameItem observedItem
    {
        get { return (equipment != null) ? equipment.GetItem(slot) : null; }
    }

    protected override InvGameItem Replace (InvGameItem item)
    {
        return (equipment != null) ? equipment.Replace(slot, item) : item;
    }
}
