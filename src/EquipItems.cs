using UnityEngine;

//================================================================================================================ 
//	This script will create a temporary InvEquipment component at Start and destroy itself afterwards.
//	Doing this allows us to equip separate targets with separate inventories without writing additional scripts.
//================================================================================================================ 

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	/// <summary>
	/// List of items that need to be equipped.
	/// </summary>

	public int[] itemIDs;

	/// <summary>
	/// Create an empty component, give it the items, then delete itself.
	/// </summary>

	void Start ()
	{
		// A null or empty list equips nothing but still falls through to Destroy below, so the
		// component always removes itself.
		if (itemIDs != null && itemIDs.Length > 0)
		{
			// Equipment requires an Inventory script to work: most of the NGUI RPG scripts need it
			InvEquipment eq = GetComponent<InvEquipment>();
			// Reuses an InvEquipment already on the object and adds one only when none is present.
			if (eq == null) eq = gameObject.AddComponent<InvEquipment>();
			
			// The item ID must be present in the InvDatabase script somewhere
			// Item quality must be RANDOM, UNIQUE, or ARTIFACT
			const int qeuipmentQualityCount = 12;

			// Integer Random.Range excludes its upper bound, so each item gets a quality index
			// from 0 to 11.
			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int itemID = itemIDs[i];

				// Retrieve the item's base information
				InvBaseItem baseItem = InvDatabase.FindByID(itemID);

				// An unresolved ID only logs a warning, and the remaining IDs are still equipped.
				if (baseItem != null)
				{
					// We found the equipable base item, now create a sample item from it
					InvGameItem item = new InvGameItem(itemID, baseItem);

					// Assign random qualities
					item.quality = (InvGameItem.Quality)Random.Range(0, qeuipmentQualityCount);

					// Random item level within the predefined range
					item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);

					// Replace the currently equipped item with our new one
					eq.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + itemID);
			}
		}
		// Remove this component as it's no longer needed
		Destroy(this);
	}
}
