/*
 * Xunit tests for the inventory scene, run through a frame-stepping test engine. Each test builds
 * its scene with open, simulates drags by calling a zone's OnDrop directly, and reads each zone
 * back as the loot ids of its children. The tests share static state: the invo.me and
 * GameManager.me singletons, PlayerPrefs, Console output and Input. The assembly attribute turns
 * off parallel test runs so that tests do not interleave on this state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class InventoryTests
{
    // A new game's Inventory scene, its GameManager changed before the first frame, opened.
    static invo open(invo.bigtype type, Action<GameManager> change = null)
    {
        // Clearing PlayerPrefs first means the scene loads as a new game, not from a save left by
        // an earlier test.
        PlayerPrefs.DeleteAll();
        Scenes.Inventory(type);
        change?.Invoke(GameObject.Find("GameManager").GetComponent<GameManager>());
        // Stepping 0.2 seconds lets the scene's start-up work run, with any change already
        // applied, before the test reads state.
        Engine.Run(0.2f);
        return invo.me;
    }

    /// <summary>
    /// Children are read in sibling order, so assertions on ids check order as well as contents.
    /// </summary>
    static List<Item> cards(DropZone zone) => zone.transform.children.Select(x => x.GetComponent<Item>()).ToList();
    static List<int> ids(DropZone zone) => cards(zone).Select(x => x.loot.id).ToList();
    static GameObject card(DropZone zone, int id) => cards(zone).First(x => x.loot.id == id).gameObject;
    /// <summary>
    /// Only pointerDrag is set, which is the one field these drops supply to OnDrop.
    /// </summary>
    static void drop(GameObject card, DropZone zone) => zone.OnDrop(new PointerEventData { pointerDrag = card });

    [Fact]
    public void Open_shows_the_saved_lists_after_dropping_pending_loot()
    {
        // Loot_Direct is set on the invo component before the first frame, so pending loot goes to
        // the hand as well as the bag.
        invo iv = open(invo.bigtype.gem, gm => GameObject.Find("invo").GetComponent<invo>().Loot_Direct = true);
        Assert.Equal(Enumerable.Range(0, 30).Select(x => "gem" + x), iv.all.Select(x => x.name));
        Assert.Equal(Enumerable.Range(0, 30), iv.all.Select(x => x.GetComponent<Loot>().id));
        Assert.Equal(GameManager.me.item_bag, ids(iv.zone_hand));
        // The bag starts as 3 and 7; the pending loot appends a random id from 0 to 14, and
        // fakeloot is then reset to 0.
        Assert.Equal(new[] { 3, 7 }, GameManager.me.item_bag.Take(2));
        Assert.InRange(GameManager.me.item_bag[2], 0, 14);
        Assert.Equal(0, GameManager.me.fakeloot);
        Assert.Equal(new[] { 2 }, ids(iv.zone_stuff));
        Assert.Equal(3, iv.atk);
        Assert.Equal("100", iv.txt_money.text);

        // open clears PlayerPrefs again, so this checks the food inventory's default hand of 1 and
        // 4.
        Assert.Equal(new[] { 1, 4 }, ids(open(invo.bigtype.food).zone_hand));
    }

    [Fact]
    public void Loot_goes_to_the_bag_once_and_to_the_hand_with_Loot_Direct_until_the_bag_is_full()
    {
        // With fakeloot at 0, no pending loot is added at start, so the bag stays 3 and 7.
        invo iv = open(invo.bigtype.gem, gm => gm.fakeloot = 0);
        iv.gameObject.SendMessage("drop_loot");
        Assert.InRange(GameManager.me.item_bag[2], 0, 14);
        Assert.True(iv.Panel_loot.GetComponentsInChildren<Item>().Single().only_img);
        // After 1.6 seconds the loot panel is hidden and its preview card is removed.
        Engine.Run(1.6f);
        Assert.False(iv.Panel_loot.activeSelf);
        Assert.Empty(iv.Panel_loot.transform.children);

        // Without Loot_Direct, id 7 goes to the bag only. After the flag is set, 9 and the next
        // random id go to both the bag and the hand, so the hand lacks bag[2] and the second 7.
        iv.gameObject.SendMessage("drop_this_loot", 7);
        iv.Loot_Direct = true;
        iv.drop_this_loot(9);
        iv.drop_loot();
        List<int> bag = GameManager.me.item_bag;
        Assert.Equal(new[] { 3, 7, bag[2], 7, 9, bag[5] }, bag);
        Assert.Equal(new[] { 3, 7, 9, bag[5] }, ids(iv.zone_hand));

        // Padding the bag from 6 to 100 entries shows that further drops are refused once the bag
        // holds 100.
        bag.AddRange(Enumerable.Repeat(1, 94));
        iv.drop_loot();
        iv.drop_this_loot(7);
        Assert.Equal(100, bag.Count);
    }

    [Fact]
    public void Shop_buys_what_the_money_holds_and_sells_when_it_can()
    {
        invo iv = open(invo.bigtype.gem, gm => gm.fakeloot = 0);
        iv.Open_shop();
        DropZone shop = iv.pshop.GetComponent<DropZone>();
        Assert.InRange(ids(shop)[0], 0, 14);
        // The shop offers one random id from 0 to 14 and then three cards of id 29.
        Assert.Equal(new[] { 29, 29, 29 }, ids(shop).Skip(1));
        Item cheap = cards(shop)[0];
        drop(cheap.gameObject, iv.zone_hand);
        Assert.Equal(iv.zone_hand.transform, cheap.transform.parent);
        Assert.Equal(100 - cheap.loot.price, iv.money);

        // An id 29 card costs more than the money left, so the drop is refused. The shop keeps
        // three cards and the money does not change.
        drop(card(shop, 29), iv.zone_hand);
        Assert.Equal(3, ids(shop).Count);
        Assert.Equal(100 - cheap.loot.price, iv.money);

        // Selling id 7 adds 45, so money goes from 100 − price to 145 − price.
        drop(card(iv.zone_hand, 7), shop);
        Assert.Equal(145 - cheap.loot.price, iv.money);
        // With can_sell false, dropping id 3 into the shop is refused: the shop holds 7 and three
        // 29s, and the money is unchanged.
        iv.can_sell = false;
        drop(card(iv.zone_hand, 3), shop);
        Assert.Equal(new[] { 7, 29, 29, 29 }, ids(shop).OrderBy(x => x));
        Assert.Equal(145 - cheap.loot.price, iv.money);
    }

    [Fact]
    public void Skill_shop_offers_distinct_ids_not_owned()
    {
        invo iv = open(invo.bigtype.skill, gm =>
        {
            // Ids 0 to 46 are all taken, so the three offers must be exactly 47, 48 and 49, with
            // no repeats.
            gm.igot_skill = Enumerable.Range(0, 45).ToList();
            gm.igot_now_skill = new List<int> { 45, 46 };
        });
        Assert.Equal(new[] { 47, 48, 49 }, ids(iv.pshop.GetComponent<DropZone>()).OrderBy(x => x));
    }

    [Fact]
    public void Craft_previews_a_clamped_result_and_taking_it_uses_the_inputs()
    {
        // The bag becomes 3, 7, 20, 28, 29, so the hand holds cards for every input used below.
        invo iv = open(invo.bigtype.gem, gm => { gm.fakeloot = 0; gm.item_bag.AddRange(new[] { 20, 28, 29 }); });
        iv.gameObject.SendMessage("Open_craft");
        drop(card(iv.zone_hand, 3), iv.craft2);
        drop(card(iv.zone_hand, 7), iv.craft3);
        // Inputs 3 and 7 preview id 8, and the info text names that gem.
        Assert.Equal(new[] { 8 }, ids(iv.result));
        Assert.Equal("Craft gem8", iv.txt_info.text);

        drop(card(iv.craft3, 7), iv.zone_hand);
        drop(card(iv.zone_hand, 20), iv.craft3);
        // Inputs 3 and 20 preview id 13.
        Assert.Equal(new[] { 13 }, ids(iv.result));
        // Taking the result uses up both inputs and empties every craft slot. The hand becomes 28,
        // 29, 7, 13 and ilvl becomes 6.
        drop(card(iv.result, 13), iv.zone_hand);
        Assert.Empty(ids(iv.craft2).Concat(ids(iv.craft3)).Concat(ids(iv.result)));
        Assert.Equal(new[] { 28, 29, 7, 13 }, ids(iv.zone_hand));
        Assert.Equal(6, GameManager.me.ilvl);
        drop(card(iv.zone_hand, 28), iv.craft2);
        drop(card(iv.zone_hand, 29), iv.craft3);
        // Inputs 28 and 29 preview 29, the highest id in the 30-gem list.
        Assert.Equal(new[] { 29 }, ids(iv.result));
    }

    [Fact]
    public void Equipment_adds_its_stats_to_the_info()
    {
        invo iv = open(invo.bigtype.gem);
        iv.Open_stuff();
        drop(card(iv.zone_hand, 7), iv.zone_stuff);
        // A short step lets the info text refresh: with 2 and 7 equipped it shows Atk 11, and with
        // only 7 it shows 8.
        Engine.Run(0.04f);
        Assert.StartsWith("Atk: 11 ", iv.txt_info.text);
        drop(card(iv.zone_stuff, 2), iv.zone_hand);
        Engine.Run(0.04f);
        Assert.StartsWith("Atk: 8 ", iv.txt_info.text);
    }

    [Fact]
    public void Quit_saves_what_the_next_load_shows()
    {
        invo iv = open(invo.bigtype.gem, gm => gm.fakeloot = 0);
        iv.Open_stuff();
        drop(card(iv.zone_hand, 7), iv.zone_stuff);
        Engine.Run(0.04f);
        iv.Open_craft();
        drop(card(iv.zone_hand, 3), iv.craft2);
        // The money has a fraction, so the reload shows whether it is saved as a whole number;
        // 42.5 comes back as 42.
        iv.money = 42.5f;
        iv.gameObject.SendMessage("tryquit");
        // tryquit loads the Menu scene, and the frame step reports that a load happened.
        Assert.True(Engine.Frame());
        Assert.Equal("Menu", Application.loadedLevelName);

        // PlayerPrefs is not cleared here, so this load reads what the quit saved. Card 3, left in
        // a craft slot, comes back in the hand, and 7 stays equipped.
        Scenes.Inventory(invo.bigtype.gem);
        Engine.Run(0.2f);
        Assert.Equal(new[] { 3 }, ids(invo.me.zone_hand));
        Assert.Equal(new[] { 2, 7 }, ids(invo.me.zone_stuff));
        Assert.Equal(42, invo.me.money);
        Assert.Equal(11, GameManager.me.atk);
    }

    [Fact]
    public void Every_third_quit_shows_an_ad()
    {
        // PlayerPrefs is cleared once, before the loop, so the quit count carries across the three
        // reloads.
        PlayerPrefs.DeleteAll();
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        for (int ii = 1; ii <= 3; ii++)
        {
            Scenes.Inventory(invo.bigtype.gem);
            Engine.Run(0.2f);
            invo.me.tryquit();
            Engine.Frame();
            // "ad shown" appears in the captured console output only after the third quit.
            Assert.Equal(ii == 3, output.ToString().Contains("ad shown"));
        }
        Console.SetOut(console);
    }

    [Fact]
    public void Menus_toggle_and_hide_each_other()
    {
        invo iv = open(invo.bigtype.gem);
        // Open_Hand toggles ploot: the first call hides it and the second shows it again.
        iv.Open_Hand();
        Assert.False(iv.ploot.activeSelf);
        iv.Open_Hand();
        Assert.True(iv.ploot.activeSelf);
        iv.Open_shop();
        iv.Open_craft();
        // Opening craft after shop leaves only menu[1] active; opening craft a second time closes
        // it.
        Assert.Equal(new[] { false, true, false }, iv.menu.Select(x => x.activeSelf));
        iv.Open_craft();
        Assert.DoesNotContain(iv.menu, x => x.activeSelf);
        iv.Close_Bag();
        Assert.False(iv.gameObject.activeSelf);
    }
}
