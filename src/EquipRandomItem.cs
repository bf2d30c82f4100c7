using UnityEngine;

//================================================================================================================ 
//	Example script showing how items can be equipped using a click
//================================================================================================================ 

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	/// <summary>
	/// Equipment component the items will be equipped to.
	/// </summary>

	public InvEquipment equipment;

	/// <summary>
	/// Detect a click and generate a new random item, immediately equipping it.
	/// </summary>

	void OnClick ()
	{
		// Without a target equipment a click does nothing.
		if (equipment == null) return;

		// Try to get the item list from the first database
		System.Collections.Generic.List<InvBaseItem> list = InvDatabase.list[0].items;

		// No items? Don't bother trying to randomize
		if (list.Count == 0) return;

		// The item quality must be RANDOM, UNIQUE, or ARTIFACT
		const int qeuipmentQualityCount = 12;

		// Integer Random.Range excludes the max, so index stays within 0..Count-1, and Count was
		// checked non-zero above.
		int index = Random.Range(0, list.Count);
		InvBaseItem item = list[index];
		// The position in the list, not a database ID, is passed as the item's ID.
		InvGameItem newItem = new InvGameItem(index, item);

		// Assign a random quality
		newItem.quality = (InvGameItem.Quality)Random.Range(0, qeuipmentQualityCount);

		// Random item level within the predefined range
		newItem.itemLevel = NGUITools.RandomRange(item.minItemLevel, item.maxItemLevel);

		// Replace the currently equipped item with our new one
		equipment.Equip(newItem);
	}
}
