/*
 * Grows the slot and inverts its material colours while the selected item sits in this slot index.
 */
using UnityEngine;

public class InventorySlotDisplay : MonoBehaviour {

	public int MySlotIndex;
	public Material MyMaterial;
	private float percentActive = 0f;
	private float myScale = 1f;

	private float targetPercent = 1f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		AC.InvItem curItem = AC.KickStarter.runtimeInventory.SelectedItem;
		if (curItem == null) {
			targetPercent = 0f;
		} else {
			int MySlot = (AC.PlayerMenus.GetElementWithName("Inventory","InventoryBox") as AC.MenuInventoryBox).GetItemSlot(curItem.id);
			if (MySlot == MySlotIndex)
				targetPercent = 1f;
			else
				targetPercent = 0f;
		}
		// Closes a quarter of the remaining gap per frame: from 0 toward 1 it gives 0.25, then
		// 0.4375.
		percentActive += (targetPercent - percentActive) / 4f;
		// At full activity the slot scales to 1.4.
		gameObject.GetComponent<RectTransform>().localScale = new Vector3(1+percentActive * .4f,1+percentActive * .4f,1f);
		MyMaterial.SetFloat ("_InvertColors", percentActive);
	}
}
