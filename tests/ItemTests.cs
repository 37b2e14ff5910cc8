/*
 * Plays the item minigames with objects made by Game.AddItem: desk items knocked off the desk,
 * office utensils carried onto a table zone, a horse picture, a fake table dragged down to a
 * doorway and six items taken from Ced. Each test lays out tagged zones and items and calls Wire.
 * It then grabs, moves and releases items with the right hand, checking the counters on
 * S_MinigameManager, where items land, whose child they are and which dialogues and objects are
 * on.
 */
using System;
using System.IO;
using System.Linq;
using Cinemachine;
using FMODUnity;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

public class ItemTests
{
    /// <summary>
    /// Story text that calls stopHands(false) and then says the line, for dialogues reached during
    /// a minigame.
    /// </summary>
    private static string Resume(string line) => "~ stopHands(false)\nnormal " + line;

    /// <summary>The table of minigame 1: "overTable" above it and "onTable" on it, left of the room.</summary>
    private static void Table(Game game)
    {
        // Only tag and position matter here. overTable, radius 1 at (-4, 1.5), is where the first
        // test carries each utensil, and onTable at (-4, -1) is the height the utensils are then
        // expected to settle at.
        game.Zone("overTable", "overTable", -4, 1.5f, 1);
        game.Zone("onTable", "onTable", -4, -1, 1);
    }

    [Fact]
    public void Minigame_one_runs_from_its_cue_through_the_desk_and_the_utensils_to_the_final_dialogue()
    {
        var game = new Game("dialogueIntro", "~ minigame(1)\nnormal Clean the desk",
            "mg1Dialogue1", "normal Go", "mg1Dialogue2", Resume("Two down"), "mg1Dialogue3", Resume("Box open"), "mg1DialogueFinal", "normal Done");
        Table(game);
        // The same five x positions serve both rows: desk items at y 2 under minigame1, and
        // utensils at y 3.5 under officeUtensils with their touch colliders off.
        float[] row = { 1, 2.5f, 4, 5.5f, 7 };
        var desk = row.Select((x, i) => game.AddItem("desk" + i, x, 2, game["minigame1"])).ToArray();
        var utensils = row.Select((x, i) => game.AddItem("utensil" + i, x, 3.5f, game["officeUtensils"], true)).ToArray();
        game.Wire();
        var minigame = game.Get<S_MinigameManager>("minigameManager");

        Game.Run(1);
        Assert.True(game["minigame1"].activeSelf);
        Assert.True(game["minigameBG"].activeSelf);
        Assert.False(game["theBox"].activeSelf);
        Assert.False(game["bG2"].activeSelf);
        Assert.True(game["mg1Dialogue1"].activeSelf);
        Assert.Contains("SFXClosePanels", RuntimeManager.played);
        Assert.Contains("SFXOpenPanels", RuntimeManager.played);
        Assert.Equal(0, game["rightHand"].transform.position.y, 3);

        // Each desk item is grabbed from 1.5 below, carried as a child of rightHandTouch, dropped
        // and given a second to fall to y -4.5. mg1Dialogue2 is still off after the first fall (i
        // = 0) and is on from the second fall (i = 1) onward.
        for (int i = 0; i < 5; i++)
        {
            game.Grab(true, row[i], 2);
            Assert.Same(game["rightHandTouch"].transform, desk[i].transform.parent);
            Game.Open(true);
            Game.Run(1);
            Assert.Equal(-4.5f, desk[i].transform.position.y, 2);
            Assert.Equal(i + 1, minigame.fallCount);
            Assert.Equal(i >= 1, game["mg1Dialogue2"].activeSelf);
        }
        // After the fifth fall the closed box sprite is gone and the utensils' polygon colliders
        // are on, so the utensils can now be grabbed.
        Assert.True(game["mg1Dialogue3"].activeSelf);
        Assert.False(game["closedBoxSprite"].activeSelf);
        Assert.True(game.Get<PolygonCollider2D>("utensil0Touch").enabled);

        // Holding a utensil over overTable does not count it: the count is still i before release,
        // and it becomes i + 1 only after the utensil settles at onTable's y of -1 under
        // officeUtensilsParent.
        for (int i = 0; i < 5; i++)
        {
            game.Grab(true, row[i], 3.5f);
            game.MoveHand(true, -4, 1.5f);
            Assert.Equal(i, minigame.utensilsOnTableCount);
            Game.Open(true);
            Game.Run(1);
            Assert.Equal(-1, utensils[i].transform.position.y, 2);
            Assert.Same(game["officeUtensilsParent"].transform, utensils[i].transform.parent);
            Assert.Equal(i + 1, minigame.utensilsOnTableCount);
        }
        Assert.Equal(5, minigame.fallCount);
        Assert.False(game["respawnCollider"].activeSelf);
        Assert.True(game["mg1DialogueFinal"].activeSelf);
        Assert.True(game["fakeTableTriggers"].activeSelf);
        Assert.True(S_Hands.instance.pauseHandMovement);
    }

    [Fact]
    public void Utensils_count_only_on_the_table_respawn_off_it_and_the_horse_is_talked_about_once()
    {
        var game = new Game("mg1DialogueS1", Resume("Missed"), "mg1Dialogue5", Resume("My horse"));
        game.Zone("onTable", "onTable", 4, -2, 1);
        var fork = game.AddItem("fork", 6, 2, null, true);
        var knife = game.AddItem("knife", 3, 2, null, true);
        game.AddItem("horse", 3, 4).isHorsePic = true;
        foreach (var utensil in new[] { fork, knife })
        {
            // AddItem leaves a utensil's touch collider off; here the colliders are turned on
            // directly instead of through the desk minigame.
            utensil.GetComponentInChildren<PolygonCollider2D>().enabled = true;
        }
        game.Zone("respawnCollider", "Respawn", 6, -6.5f, 1.8f);
        game.Wire();
        var minigame = game.Get<S_MinigameManager>("minigameManager");
        Game.Run(0.1f);

        // The fork is dropped at (6, 0), off the table and above the respawn zone. A second later
        // it is expected back at its start y of 2, with respawnCount at 1 and the miss dialogue
        // on.
        game.Grab(true, 6, 2);
        game.MoveHand(true, 6, 0);
        Game.Open(true);
        Game.Run(1);
        Assert.Equal(2, fork.transform.position.y, 3);
        Assert.Equal(1, minigame.respawnCount);
        Assert.True(game["mg1DialogueS1"].activeSelf);

        Game.Run(1);
        // The knife counts as soon as it is over onTable, before it is released; lifting it back
        // off to y 1 takes the count down to 0.
        game.Grab(true, 3, 2);
        game.MoveHand(true, 4, -2);
        Assert.Equal(1, minigame.utensilsOnTableCount);
        Game.Open(true);
        Assert.Contains("SFXPlaceItem", RuntimeManager.played);
        Assert.Equal(-2, knife.transform.position.y, 3);
        game.Grab(true, 4, -2);
        game.MoveHand(true, 4, 1);
        Assert.Equal(0, minigame.utensilsOnTableCount);
        Game.Open(true);

        Game.Run(1);
        game.Grab(true, 3, 4);
        Assert.True(game["mg1Dialogue5"].activeSelf);
        Assert.True(S_Hands.instance.pauseHandMovement);
        // Console output is captured so that the horse's second grab can be checked by its
        // message; the first grab started mg1Dialogue5 and paused the hands.
        var log = new StringWriter();
        Console.SetOut(log);
        Game.Open(true);
        Game.Hold(Gamepad.current.rightTrigger, true);
        Assert.Contains("We already talked about the horse", log.ToString());
    }

    [Fact]
    public void Hug_two_drags_the_table_away_and_frees_six_items_from_Ced()
    {
        var game = new Game("dialogueIntro", "~ startHug(6)\nnormal Drag\n~ startHug(7)\nnormal Bye table\n~ startHug(8)\nnormal Cover\n~ startHug(9)\nnormal Free them",
            "hug2_2_Dialogue", "normal Free!");
        // The fake table at (6, -1) sits under fakeTableParent with an inactive trigger tagged
        // fakeTable and a solid circle. The doorway and fakeTableTrigger zones lie 1.2 and 2.2
        // below it.
        GameObject table = game.Place("fakeTable", 6, -1, typeof(S_FakeTable));
        table.transform.SetParent(game.Place("fakeTableParent").transform);
        game.Zone("fakeTableCollider", "fakeTable", 6, -1, 0.5f, table).SetActive(false);
        table.AddComponent<CircleCollider2D>().radius = 0.5f;
        game.Zone("doorway", "Untagged", 6, -2.2f, 0.3f);
        game.Zone("fakeTableTrigger", "Untagged", 6, -3.2f, 0.3f, game.Place("fakeTableTriggers"));
        game["ceilingTentacles"].SetActive(false);
        game["hug2_1_Dialogue"].SetActive(false);
        float[] row = { -5.5f, -3.5f, -1.5f, 0.5f, 2.5f, 4.5f };
        // Six Ced items at y 3 start inactive. Each is marked isCedItem and has an overCed zone
        // over it, and all six are handed to the minigame as cedItems.
        var items = row.Select((x, i) => game.AddItem("cedItem" + i, x, 3, game["allCedItems"])).ToArray();
        foreach (var (item, i) in items.Select((item, i) => (item, i)))
        {
            item.isCedItem = true;
            item.gameObject.SetActive(false);
            game.Zone("overCed" + i, "overCed", row[i], 3, 0.8f);
        }
        var minigame = game.Get<S_MinigameManager>("minigameManager");
        minigame.cedItems = items.Select(item => item.gameObject).ToArray();
        Game.Set(minigame, "draggyColor", new Color(0, 1, 0));
        Game.Set(minigame, "fakeTableCeiling", 12f);
        game.Wire();

        Game.Run(1);
        Assert.True(game["fakeTableCollider"].activeSelf);
        Game.Run(0.6f);
        Assert.Equal(new Color(0, 1, 0), game.Get<SpriteRenderer>("fakeTableSprite").color);

        // Grabbing the table drops the right hand's speed to 1. At y -1.5 the table follows with
        // no dialogue yet. By -2.5 its collider has reached the zones below, which starts hug2_1,
        // shows the tentacles, sets the speed to 10 and hands the table back to fakeTableParent.
        game.Grab(true, 6, -1);
        Assert.Equal(1, S_Hands.instance.speedR);
        Assert.Same(game["rightHandTouch"].transform, table.transform.parent);
        game.MoveHand(true, 6, -1.5f);
        Assert.Equal(-1.5f, table.transform.position.y, 2);
        Assert.False(game["hug2_1_Dialogue"].activeSelf);
        game.MoveHand(true, 6, -2.5f);
        Assert.True(game["hug2_1_Dialogue"].activeSelf);
        Assert.True(game["ceilingTentacles"].activeSelf);
        Assert.Equal(10, S_Hands.instance.speedR);
        Assert.Same(game["fakeTableParent"].transform, table.transform.parent);
        Game.Open(true);

        Game.Continue();
        Game.Run(1.5f);
        Assert.Contains("SFXByeByeTable", RuntimeManager.played);
        Assert.Equal(new[] { 0.4f }, game.Get<CinemachineImpulseSource>("source").impulses);
        Assert.Equal(1, Gamepad.current.lowFrequency);
        // Six seconds later the table has risen to fakeTableCeiling's 12 and is switched off.
        Game.Run(6);
        Assert.Equal(12, table.transform.position.y, 2);
        Assert.False(table.activeSelf);

        Game.Continue();
        Game.Run(3);
        Assert.Equal("aLost", game.Get<Animator>("assistantSprite").state);
        Assert.All(items, item => Assert.Equal(1, item.itemTweener.transform.localScale.x, 3));
        Assert.All(items, item => Assert.True(item.gameObject.activeSelf));

        Game.Continue();
        Game.Run(1);
        Assert.True(game["cedItemCounter"].activeSelf);
        // Holding a Ced item slows the hand to 2. Lifting it to y 1.5 sets the speed to 10, clears
        // isCedItem and counts the item, and once released it falls to y -4.5.
        for (int i = 0; i < 6; i++)
        {
            game.Grab(true, row[i], 3);
            Assert.Equal(2, S_Hands.instance.speedR);
            game.MoveHand(true, row[i], 1.5f);
            Assert.Equal(10, S_Hands.instance.speedR);
            Assert.False(items[i].isCedItem);
            Assert.Equal(i + 1, minigame.cedItemCount);
            Game.Open(true);
            Game.Run(0.6f);
            Assert.Equal(-4.5f, items[i].transform.position.y, 2);
            // Closing the hand again at the now empty spot leaves the fallen item unparented and
            // the speed at 10.
            Game.Hold(Gamepad.current.rightTrigger, true);
            Assert.Null(items[i].transform.parent);
            Assert.Equal(10, S_Hands.instance.speedR);
            Game.Open(true);
        }
        Assert.True(game["hug2_2_Dialogue"].activeSelf);
        // 6.1 s after the last item, hugUIState is back to 0, the Ced items are off and the hands
        // are paused.
        Game.Run(6.1f);
        Assert.Equal(0, minigame.hugUIState);
        Assert.False(game["allCedItems"].activeSelf);
        Assert.True(S_Hands.instance.pauseHandMovement);
    }
}
