using UnityEngine;

/// <summary>
/// Immediately equips a few items and destroys itself. Used as an example of how to work with the equipment script.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
    public int[] itemIDs;

    void Start()
    {
        if (itemIDs != null && itemIDs.Length > 0)
        {
            InvEquipment eq = GetComponent<InvEquipment>();
            // Adds the equipment component when the object lacks one, so Equip always has a
            // target.
            if (eq == null) eq = gameObject.AddComponent<InvEquipment>();

            int maxQuality = 12;

            for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
            {
                int       id   = itemIDs[i];
                InvBaseItem bi = InvDatabase.FindByID(id);

                if (bi != null)
                {
                    InvGameItem item = new InvGameItem(id, bi);

                    // The integer Random.Range excludes 12, so quality is one of 0 to 11.
                    item.quality   = (InvGameItem.Quality)Random.Range(0, maxQuality);
                    item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);

                    eq.Equip(item);
                }
                else Debug.LogWarning("Can't resolve the item ID of " + id);
            }
        }
        // Removes only this component, not the game object, and does so even when there are no
        // IDs.
        Destroy(this);
    }
}
