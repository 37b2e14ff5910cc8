/*
 * Checks the hands under stick and trigger input: movement at each hand's speed and its stop at
 * the zone's edge, closing on a goal and what the goal and win manager show, the parts of the
 * first hug, and a GrabnStick object carried on the hand. Tests drive the controls directly or
 * through the Game helpers. They read transforms, singletons and recorded sounds after a set
 * number of frames.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

public class HandTests
{
    /// <summary>
    /// Written into the goal's colour fields by reflection so that the sprite colour can be
    /// compared with exact values.
    /// </summary>
    private static readonly Color red = new Color(1, 0, 0), yellow = new Color(1, 1, 0);

    [Fact]
    public void Sticks_move_each_hand_at_its_speed_inside_its_zone_and_not_while_paused()
    {
        var game = new Game();
        Game.Run(0.1f);
        Transform right = game["rightHand"].transform, left = game["leftHand"].transform;
        Assert.Equal(-3, right.position.y, 3);

        // Full stick up for half a second takes the right hand from y -3 to 2, which is 10 units a
        // second. A further second at that rate would pass 4.5, so 4.5 is where its zone stops it.
        Gamepad.current.rightStick.value = new Vector2(0, 1);
        Game.Run(0.5f);
        Assert.Equal(2, right.position.y, 2);
        Game.Run(1);
        Assert.Equal(4.5f, right.position.y, 3);

        // At speed 1, a second to the right ends at 5.75. The left hand, at its own speed, ends at
        // -2.5 after a full second, the edge the test expects.
        S_Hands.instance.speedR = 1;
        Gamepad.current.rightStick.value = new Vector2(1, 0);
        Game.Run(1);
        Assert.Equal(5.75f, right.position.x, 2);
        Gamepad.current.leftStick.value = new Vector2(1, 0);
        Game.Run(1);
        Assert.Equal(-2.5f, left.position.x, 3);

        S_Hands.instance.pauseHandMovement = true;
        Vector3 at = right.position;
        Game.Run(0.5f);
        Assert.Equal(at, right.position);
    }

    [Fact]
    public void Closing_the_right_hand_on_its_goal_holds_it_and_with_the_hug_flag_plays_the_first_hug()
    {
        var game = new Game("dialogueIntro", "normal Hug him\n~ startHug(2)", "part1_h1p1", "normal Nice");
        var goal = game.Get<S_GoalBehaviour>("goalR");
        Game.Set(goal, "red", red);
        Game.Set(goal, "yellow", yellow);
        // larger is the scale a hovered goal shows and grabbed is the scale once it is held, as
        // the checks below read them.
        Game.Set(goal, "larger", new Vector3(1.2f, 1.2f, 1));
        Game.Set(goal, "grabbed", new Vector3(1.1f, 1.1f, 1));
        var sprite = game.Get<SpriteRenderer>("goalRSprite");
        var win = game.Get<S_WinManager>("winManager");

        game.MoveHand(true, 4.75f, 1.5f);
        Assert.Equal(1.2f, sprite.transform.localScale.x, 3);
        Game.Hold(Gamepad.current.rightTrigger, true);
        Assert.True(S_Hands.instance.rClosed);
        Assert.True(win.heldRight);
        Assert.Equal(red, sprite.color);
        Assert.Equal(1.1f, sprite.transform.localScale.x, 3);
        Assert.Contains("SFXGrab", RuntimeManager.played);

        // Before the story reaches startHug, releasing the hand plays nothing: part1_h1p1 stays
        // off.
        Game.Open(true);
        Assert.False(S_Hands.instance.rClosed);
        Assert.False(win.heldRight);
        Assert.Equal(yellow, sprite.color);
        Assert.False(game["part1_h1p1"].activeSelf);

        // Continue passes the first line so the story calls startHug(2), seen here as hug1part1.
        // The hand never left the goal, so closing it again holds the goal and the hug plays
        // within 2.1 s.
        Game.Run(1.5f);
        Game.Continue();
        Assert.True(game.Get<S_InkExternalFunctions>("inkExternalFunctions").hug1part1);
        Game.Hold(Gamepad.current.rightTrigger, true);
        Game.Run(2.1f);
        Assert.True(game["part1_h1p1"].activeSelf);
        Assert.False(game["goalR"].activeSelf);
        Assert.False(win.heldRight);
        Assert.True(S_Hands.instance.pauseHandMovement);
    }

    [Fact]
    public void After_the_first_hug_touching_both_goals_at_the_top_holds_them_without_a_grab_and_at_the_bottom_leaving_one_goal_keeps_the_other_held()
    {
        var game = new Game("dialogueIntro", "~ startHug(2)\nnormal Hug him", "part1_h1p1", "~ startHug(3)\nnormal Go for the top",
            "part1_h1p2", "~ startHug(4)\nnormal Ow", "part1_h1p3", "normal Done");
        Game.Run(1);
        game.MoveHand(true, 4.75f, 1.5f);
        Game.Hold(Gamepad.current.rightTrigger, true);
        Game.Run(2.1f);
        Assert.True(game["part1_h1p1"].activeSelf);
        Game.Open(true);
        Game.Run(1);
        // After the first hug both goals are expected above y 1.5. Touching them holds each one
        // without the trigger, and with both held the boss plays bUp and the slap.
        Vector3 right = game["goalR"].transform.position, left = game["goalL"].transform.position;
        Assert.True(right.y > 1.5f && left.y > 1.5f);
        game.MoveHand(true, right.x, right.y);
        Assert.True(game.Get<S_WinManager>("winManager").heldRight);
        game.MoveHand(false, left.x, left.y);
        Game.Run(0.1f);
        Assert.Equal("bUp", game.Get<Animator>("bossSprite").state);
        Assert.Contains("SFXSlap", RuntimeManager.played);
        Game.Run(2.5f);
        Assert.True(game["part1_h1p2"].activeSelf);
        Assert.False(game["bossOuch"].activeSelf);

        Game.Run(1);
        right = game["goalR"].transform.position;
        left = game["goalL"].transform.position;
        game.Grab(true, right.x, right.y);
        // An untagged trigger appears on the held goal and is switched off a tenth of a second
        // later, and then the left hand enters and leaves its goal. heldRight staying true shows
        // that neither event released the right hand.
        game.Zone("passing", "Untagged", right.x, right.y, 0.5f);
        Game.Run(0.1f);
        game["passing"].SetActive(false);
        game.MoveHand(false, left.x, left.y);
        game.MoveHand(false, left.x, left.y + 3);
        Assert.True(game.Get<S_WinManager>("winManager").heldRight);
        game.Grab(false, left.x, left.y);
        Game.Run(3.1f);
        Assert.True(game["part1_h1p3"].activeSelf);
    }

    [Fact]
    public void A_sticky_vine_is_taken_by_the_closing_hand_and_let_go_to_the_scene_root()
    {
        var game = new Game();
        Game.Run(0.1f);
        var touch = game.Get<S_HandCollision>("rightHandTouch");
        Game.Set(touch, "tweenFallDurations", 0.5f);
        GameObject vine = game.Place("vine", 6, -1);
        game.Zone("vineTouch", "GrabnStick", 6, -1, 0.5f, vine);

        game.Grab(true, 6, -1);
        Assert.Same(game["rightHandTouch"].transform, vine.transform.parent);
        Assert.True(touch.rightGrabbed);
        Assert.True(S_Hands.instance.rightGrabbed);
        // 0.6 s is just past the 0.5 s set in tweenFallDurations. By then S_Hands has cleared its
        // flag while the touch component still holds the vine.
        Game.Run(0.6f);
        Assert.False(S_Hands.instance.rightGrabbed);
        Assert.True(touch.rightGrabbed);

        // The vine rides on the hand up to y 2, and opening the hand parents it back to the scene
        // root.
        game.MoveHand(true, 4, 2);
        Assert.Equal(2, vine.transform.position.y, 2);
        Game.Open(true);
        Assert.Null(vine.transform.parent);
        Assert.False(touch.rightGrabbed);
    }
}
