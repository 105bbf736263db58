using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public class DropZone : MonoBehaviour, IDropHandler
{
    public List<Item> igot = new List<Item>();
    public bool result_craft;

    // The cards below it, shown or not.
    public void refresh()
    {
        igot = GetComponentsInChildren<Item>(true).ToList();
    }

    /// <summary>
    /// A card taken out of the shop is bought when the money holds its price, one put into the shop is
    /// sold when can_sell; else it stays where it was. A craft result taken ends the craft.
    /// </summary>
    public void OnDrop(PointerEventData eventData)
    {
        Item card = eventData.pointerDrag.GetComponent<Item>();
        if (card == null || card.only_img)
            return;

        DropZone from = card.transform.parent.GetComponent<DropZone>();
        DropZone shop = invo.me.pshop.GetComponent<DropZone>();
        if (from == shop && this != shop)
        {
            if (invo.me.money < card.loot.price)
                return;
            invo.me.money -= card.loot.price;
            invo.me.son_buy.Play();
        }
        if (this == shop && from != shop)
        {
            if (!invo.me.can_sell)
                return;
            invo.me.money += card.loot.price;
            invo.me.son_sell.Play();
        }

        card.transform.SetParent(transform);
        from.refresh();
        refresh();
        if (card.result_craft)
        {
            card.result_craft = false;
            invo.me.craft_finish();
        }
        invo.me.global_change();
    }
}
