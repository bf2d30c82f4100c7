// Stand-in for NGUI: the label, panel and texture widgets the game sets, NGUITools.RandomRange,
// and the example inventory types (database, base item, game item, equipment) that EquipItems and EquipRandomItem use.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text = string.Empty;
	public Color color = Color.white;
}

public class UIPanel : MonoBehaviour {
	public float alpha = 1f;
}

public class UITexture : MonoBehaviour {
	public Color color = Color.white;
}

public static class NGUITools {
	// both ends included
	public static int RandomRange(int min, int max) { return Random.Range(min, max + 1); }
}

public class InvBaseItem {
	public int id, slot, minItemLevel, maxItemLevel;
}

public class InvGameItem {
	// the callers cast 0 to 11 to it
	public enum Quality { }
	public readonly int id;
	public readonly InvBaseItem baseItem;
	public Quality quality;
	public int itemLevel;
	public InvGameItem(int id, InvBaseItem baseItem) { this.id = id; this.baseItem = baseItem; }
}

public class InvDatabase : MonoBehaviour {
	public List<InvBaseItem> items = new List<InvBaseItem>();
	// the databases in the scene
	public static InvDatabase[] list { get { return Host.objects.SelectMany(g => g.comps.OfType<InvDatabase>()).ToArray(); } }
	public static InvBaseItem FindByID(int id) { return list.SelectMany(d => d.items).FirstOrDefault(i => i.id == id); }
}

public class InvEquipment : MonoBehaviour {
	public readonly Dictionary<int, InvGameItem> equippedItems = new Dictionary<int, InvGameItem>();
	// puts the item in its slot and returns what was there
	public InvGameItem Equip(InvGameItem item) {
		equippedItems.TryGetValue(item.baseItem.slot, out InvGameItem old);
		equippedItems[item.baseItem.slot] = item;
		return old;
	}
}
