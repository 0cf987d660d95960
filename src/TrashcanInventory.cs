/*
 * Backs the inventory's trashcan element. MainScreenTimer stores the selected item in lastItem
 * when the trashcan appears. RemoveCurrentItem then deletes that item from the inventory, clears
 * the selection, hides and re-lays out the trashcan element, and plays PutAwaySound if one is set.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.Events;
using AC;

public class TrashcanInventory : MonoBehaviour
{
    public AC.InvItem lastItem;
    AC.MenuElement _element;
    public Sound PutAwaySound;

    public void RemoveCurrentItem() {
        Debug.Log("Trashcan clicked: "+lastItem);
        // Does nothing when no item has been recorded.
        if (lastItem != null) {
            KickStarter.runtimeInventory.Remove(lastItem);
            KickStarter.runtimeInventory.SetNull();
            var element = PlayerMenus.GetElementWithName("Inventory", "Trashcan");
            element.IsVisible = false;
            PlayerMenus.GetMenuWithName("Inventory").ResetVisibleElements();
            PlayerMenus.GetMenuWithName("Inventory").Recalculate();

            if (PutAwaySound != null) {
                PutAwaySound.Play();
            }
        }
    }

}
