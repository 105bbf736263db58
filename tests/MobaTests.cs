/*
 * Xunit tests for the moba scene. open clears PlayerPrefs, loads the scene, steps 0.1 seconds and
 * returns moba.me. Each entry of equip is one side, holding its units (basic), money, HUD texts
 * and atk_pos. Tests step time with Engine.Run and Engine.Frame, and set Input.axes and mouse
 * state directly, clearing the axes after use.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MobaTests
{
    static moba open()
    {
        PlayerPrefs.DeleteAll();
        Scenes.Moba();
        Engine.Run(0.1f);
        return moba.me;
    }

    [Fact]
    public void Opening_spawns_three_units_a_side_then_gives_coins()
    {
        moba m = open();
        // After 4 seconds each side has one unit; after 6 it has three, all tagged Player, and no
        // money yet. At 7.5 seconds side 0 has gained 1 coin and side 1 has a fourth unit.
        Engine.Run(4f);
        Assert.All(m.equip, t => Assert.Single(t.basic));
        Engine.Run(2f);
        Assert.All(m.equip, t => Assert.Equal(3, t.basic.Count));
        Assert.All(m.equip, t => Assert.Equal(0, t.money));
        Assert.All(m.equip.SelectMany(t => t.basic), b => Assert.Equal("Player", b.tag));
        Engine.Run(1.5f);
        Assert.Equal(1, m.equip[0].money);
        Assert.Equal(4, m.equip[1].basic.Count);
        Assert.InRange(m.equip[1].atk_pos.transform.position.z, -200, -100);
    }

    [Fact]
    public void Player_create_spawns_at_a_respawn_point_while_money_lasts_and_the_unit_walks()
    {
        moba m = open();
        // Spawning unit 4 puts it at z −100 aimed at side 0's atk_pos and leaves 2 money. With
        // money at 0, a second call spawns nothing.
        m.gameObject.SendMessage("player_create", 4);
        Basic_anim b = m.equip[0].basic.Single();
        Assert.Equal("unit4(Clone)", b.name);
        Assert.Equal(-100, b.transform.position.z);
        Assert.Equal(m.equip[0].atk_pos, b.Target);
        Assert.Equal(2, m.equip[0].money);
        m.equip[0].money = 0;
        m.player_create(4);
        Assert.Single(m.equip[0].basic);
        Engine.Run(0.1f);
        Assert.True(b.transform.position.z > -100);
    }

    [Fact]
    public void A_death_pays_the_other_side_and_an_empty_side_ends_the_match_with_a_loot()
    {
        moba m = open();
        m.Create_unit(0, m.transform, 0);
        m.Create_unit(1, m.transform, 1);
        m.Create_unit(2, m.transform, 1);
        Basic_anim player = m.equip[0].basic[0];
        // Life 0.01 lets one enemy die within a 0.04-second step. That death pays side 0 up to 4
        // money and raises the player's mecaenable value.
        m.equip[1].basic[0].life = 0.01f;
        m.equip[1].basic[1].life = 1;
        Engine.Run(0.04f);
        Assert.Single(m.equip[1].basic);
        Assert.Equal(4, m.equip[0].money);
        Assert.True(player.GetComponent<mecaenable>().value > 0);

        // Within a second the enemy with life 1 also dies, which empties side 1. The match then
        // loads Menu and stores fakeloot 2 in PlayerPrefs.
        Assert.True(Engine.Run(1f));
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.Equal(2, PlayerPrefs.GetInt("fakeloot"));
        // PlayerPrefs is kept, so this inventory load picks up the stored loot and the bag holds 4
        // entries.
        Scenes.Inventory(invo.bigtype.gem);
        Engine.Run(0.2f);
        Assert.Equal(4, GameManager.me.item_bag.Count);
    }

    [Fact]
    public void Hud_shows_units_and_money_and_the_stick_turns_and_zooms_within_bounds()
    {
        moba m = open();
        m.player_create(0);
        // A large speed_cam drives the camera to its limits in one step: axes at 1 give yaw 30 and
        // field of view 60, and axes at −1 give −30 and 30.
        m.speed_cam = 1000;
        Input.axes["Horizontal"] = Input.axes["Vertical"] = 1;
        Engine.Run(0.1f);
        Assert.Equal("1", m.equip[0].txt_score.text);
        Assert.Equal("20", m.equip[0].txt_money.text);
        Assert.Equal(30, Camera.main.transform.eulerAngles.y);
        Assert.Equal(60, Camera.main.fieldOfView);
        Input.axes["Horizontal"] = Input.axes["Vertical"] = -1;
        Engine.Run(0.1f);
        Assert.Equal(-30, Camera.main.transform.eulerAngles.y);
        Assert.Equal(30, Camera.main.fieldOfView);
        // Input.axes is static, so it is cleared to keep later tests from inheriting the stick
        // position.
        Input.axes.Clear();
    }

    [Fact]
    public void Effects_colour_the_floor_pulse_the_lamp_jump_the_coin_and_move_the_camera_clip()
    {
        open();
        Assert.Equal("sand", GameObject.Find("floor").GetComponent<Renderer>().materials[0].name);
        GameObject coin = GameObject.Find("coin");
        Engine.Run(0.4f);
        Assert.True(coin.transform.position.y > 14);
        Assert.InRange(coin.transform.position.z, -80, -70);

        Material lamp = GameObject.Find("lamp").GetComponent<Renderer>().material;
        float[] pulse = Enumerable.Range(0, 100).Select(x => { Engine.Frame(); return lamp.GetColor("_EmissionColor").r; }).ToArray();
        Assert.True(pulse.Min() < 0.1f && pulse.Max() > 0.9f);
        // A destroyed Unity object compares equal to null, so this checks that the coin removed
        // itself by this point.
        Assert.True(coin == null);

        move_cam cam = GameObject.Find("camrig").GetComponent<move_cam>();
        // Holding the mouse for one frame while it moves 100 pixels sets the camera clip time to
        // 1. A second later the time has fallen back to between 0.5 and 0.99.
        Input.mouse_down = true;
        Input.mousePosition = Input.mousePosition + new Vector3(100, 0, 0);
        Engine.Frame();
        Input.mouse_down = false;
        Assert.Equal(1, cam.anime["cam"].time);
        Engine.Run(1f);
        Assert.InRange(cam.anime["cam"].time, 0.5f, 0.99f);
    }

    [Fact]
    public void ShuffleArray_gives_a_permutation_that_can_leave_an_element_in_place()
    {
        bool stayed = false;
        // Over 100 shuffles, each result must be a permutation of 0, 1, 2, and at least one must
        // leave 2 in the last slot.
        for (int ii = 0; ii < 100; ii++)
        {
            int[] a = { 0, 1, 2 };
            matbylvl.ShuffleArray(a);
            Assert.Equal(new[] { 0, 1, 2 }, a.OrderBy(x => x));
            stayed |= a[2] == 2;
        }
        Assert.True(stayed);
    }
}
