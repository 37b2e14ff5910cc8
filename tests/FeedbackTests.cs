/*
 * Plays whole scenes built by Game from short ink stories and checks what they show and play:
 * dialogue objects, spike levels, tweens reaching placed points, sounds recorded by
 * RuntimeManager, animator states and gamepad motors. Each test places the points its story's
 * tweens need. It then advances 60 Hz frames with Game.Run while steering hands and pressing
 * buttons through the Game helpers, so each wait decides which moment of a tween or timer a check
 * observes.
 */
using System.Linq;
using FMODUnity;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

public class FeedbackTests
{
    /// <summary>Both hands onto their goals and closed there.</summary>
    private static void HugBoth(Game game, float x, float y)
    {
        // Open and Hold each run two frames. The left hand goes to the mirror point, so for 4.5, 2
        // the hands close at (4.5, 2) and (-4.5, 2), where the first test places its top goals.
        Game.Open(true);
        Game.Open(false);
        game.MoveHand(true, x, y);
        game.MoveHand(false, -x, y);
        Game.Hold(Gamepad.current.rightTrigger, true);
        Game.Hold(Gamepad.current.leftTrigger, true);
    }

    [Fact]
    public void The_final_hug_counts_spike_hits_to_its_fail_dialogue_and_ends_with_Spike_approaching()
    {
        var game = new Game("dialogueIntro", "~ startHug(13)\n~ startHug(14)\nnormal Mind the spikes",
            "part5Fail1", "~ stopHands(false)\nnormal Ouch", "part5_tutorial", "~ startHug(15)\nnormal Again", "part5_continue", "~ startHug(16)\nnormal Last");
        game.Place("h3GoalRTop", 4.5f, 2);
        game.Place("h3GoalLTop", -4.5f, 2);
        game.Place("approachPoint", 0, 1);
        game.Place("spike", 0, 8);
        game.Place("tweenRight", 9, 0);
        // Thirteen circles of radius 0.1 at x 6.5 run from y -4 to -4 + 12 × 0.6 = 3.2. The right
        // hand's climb from -4 to 3.5 below crosses every one, so gotSpiked reaches 13.
        for (int i = 0; i < 13; i++)
        {
            game.Zone("spike" + i, "Damage", 6.5f, -4 + i * 0.6f, 0.1f).AddComponent<S_Damage>();
        }
        game.Wire();
        var minigame = game.Get<S_MinigameManager>("minigameManager");

        Game.Run(1);
        Assert.True(game["spikeLevel"].activeSelf);
        Assert.True(game["firstSpikes"].activeSelf);
        Assert.Equal(3.69f, game["rightHand"].transform.position.x, 2);
        Assert.Equal(5, game.Get<SpriteRenderer>("rightHandSprite").sortingOrder);

        game.MoveHand(true, 6.5f, -4);
        game.MoveHand(true, 6.5f, 3.5f);
        Assert.Equal(13, minigame.gotSpiked);
        Assert.Equal("Hurt", game.Get<Animator>("rightHandAnimator").state);
        Assert.True(game["part5Fail1"].activeSelf);
        Game.Run(1);

        HugBoth(game, 4.5f, 2);
        Game.Run(0.5f);
        // After half a second the first spikes' right tween stands at tweenRight's x of 9; two
        // seconds later that set is off and the second set is on.
        Assert.Equal(9, game["firstSpikesTweenR"].transform.position.x, 2);
        Game.Run(2);
        Assert.True(game["part5_tutorial"].activeSelf);
        Assert.True(game["secondSpikes"].activeSelf);
        Assert.False(game["firstSpikes"].activeSelf);
        Assert.True(game["escapeThisMadnessButton"].activeSelf);

        HugBoth(game, 4.5f, 2);
        Game.Run(2.5f);
        Assert.True(game["part5_continue"].activeSelf);
        Assert.True(game["thirdSpikes"].activeSelf);
        Assert.False(game.Get<S_InkExternalFunctions>("inkExternalFunctions").preFinalStage);

        // The spike, placed at y 8, is expected 1.1 s after the last hug at approachPoint's y of
        // 1, scaled to 1.5.
        HugBoth(game, 4.5f, 2);
        Game.Run(1.1f);
        Assert.Contains("SFXlaugh", RuntimeManager.played);
        Assert.Equal(1, game["spike"].transform.position.y, 2);
        Assert.Equal(1.5f, game["spike"].transform.localScale.x, 2);
    }

    [Fact]
    public void The_win_cards_and_their_buttons_lead_to_part_two_with_the_boss_back_in_place_and_to_part_four()
    {
        var game = new Game("dialogueIntro", "~ startHug(4)\nnormal Big hug", "part1_h1p3", "~ wonLevel(1)\nnormal You won",
            "dialoguePartTwo", "~ wonLevel(2)\nnormal Part two", "dialoguePartFour", "normal Part four");
        game.Place("approachPoint", 0, 1);
        game.Place("boss", 0, 5);
        game.Place("winScreenIn", 0, 0);
        game.Place("winScreenUp", 0, 10);
        game.Place("bossWin", 0, -10);

        Game.Run(1);
        // One second after the hug, the boss has moved from its placed y of 5 to approachPoint's y
        // of 1 at scale 1.5.
        HugBoth(game, 4.75f, 1.5f);
        Game.Run(1);
        Assert.Equal(1, game["boss"].transform.position.y, 2);
        Assert.Equal(1.5f, game["boss"].transform.localScale.x, 2);
        Game.Run(2.1f);
        Assert.Contains("SFXBossHugAMB", RuntimeManager.playing);
        Assert.True(game["part1_h1p3"].activeSelf);

        // The card moves from bossWin's y of -10 to winScreenIn's 0 within 3.2 s while its button
        // stays hidden; the button and the camera click follow a second later.
        Game.Run(3.2f);
        Assert.Equal(0, game["bossWin"].transform.position.y, 2);
        Assert.False(game["bossWinButton"].activeSelf);
        Game.Run(1);
        Assert.True(game["bossWinButton"].activeSelf);
        Assert.Contains("SFXCameraClick", RuntimeManager.played);

        // After the click the card is at winScreenUp's y of 10 and the ambience stops, but part
        // two's dialogue waits until the boss is back at y 5 and scale 1.
        game.Get<Button>("bossWinButton").onClick.Invoke();
        Game.Run(0.1f);
        Assert.Equal(10, game["bossWin"].transform.position.y, 2);
        Assert.DoesNotContain("SFXBossHugAMB", RuntimeManager.playing);
        Assert.False(game["dialoguePartTwo"].activeSelf);
        Game.Run(3);
        Assert.Equal(5, game["boss"].transform.position.y, 2);
        Assert.Equal(1, game["boss"].transform.localScale.x, 2);
        Assert.False(game["bossWin"].activeSelf);
        Assert.True(game["dialoguePartTwo"].activeSelf);

        Game.Run(4.5f);
        Assert.True(game["assistantWinButton"].activeInHierarchy);
        Assert.False(game["bossWinButton"].activeInHierarchy);
        Program.PressButton(game.scene);
        Game.Run(3.1f);
        Assert.True(game["dialoguePartFour"].activeSelf);
    }

    [Fact]
    public void Boss_bye_office_cues_and_the_ending_card_lead_to_the_secret_level()
    {
        var game = new Game("dialogueIntro", "~ bossAnim(2)\nnormal Bye\n~ event(8)\nnormal Out\n~ event(9)\n~ event(10)\nnormal Walk\n~ event(11)\nnormal The end",
            "dialogueSpike", "normal Hi");
        var transitions = game.Get<S_TransitionManager>("transitionManager");
        // Set by reflection to 12, the x that BGFour is later expected to reach.
        Game.Set(transitions, "tweeningDownTheHallway", 12f);
        game.Place("winScreenUp", 0, 10);

        Game.Run(1.3f);
        Assert.False(game["boss"].activeSelf);
        Assert.True(game["bossBackground"].activeSelf);
        Assert.Contains("SFXBossBye", RuntimeManager.played);
        Game.Run(2.5f);
        Assert.False(game["bossBackground"].activeSelf);

        Game.Continue();
        Game.Run(1.3f);
        Assert.True(game["BGFour"].activeSelf);
        Assert.False(game["BGThree"].activeSelf);

        // Cleared so that SFXOpenPanels can only come from the step that follows.
        RuntimeManager.played.Clear();
        Game.Continue();
        Game.Run(0.5f);
        Assert.Contains("SFXOpenPanels", RuntimeManager.played);
        Assert.Equal(12, game["BGFour"].transform.position.x, 2);

        Game.Continue();
        Game.Run(3.6f);
        Assert.True(game["endingScreen"].activeSelf);
        Assert.True(game["endingScreenButton"].activeSelf);
        // The spike is checked with no frame run after the click, so the click itself turns it on.
        game.Get<Button>("endingScreenButton").onClick.Invoke();
        Assert.True(game["spike"].activeSelf);
        Game.Run(1);
        Assert.True(game["dialogueSpike"].activeSelf);
        Assert.Equal(10, game["endingScreen"].transform.position.y, 2);
    }

    [Fact]
    public void A_rumble_pulse_runs_the_motors_for_its_time_and_a_new_one_replaces_it()
    {
        new Game();
        Game.Run(0.1f);
        S_RumbleManager.instance.RumblePulse(1, 0.8f, 0.5f);
        Assert.Equal(1, Gamepad.current.lowFrequency);
        Assert.Equal(0.8f, Gamepad.current.highFrequency);
        // The first pulse runs from 0 to 0.5 s and the second from 0.25 s for 1 s. At 0.75 s low
        // is still 0.5, so the first pulse's end does not stop the second; at 1.35 s, past 1.25,
        // both motors are 0.
        Game.Run(0.25f);
        S_RumbleManager.instance.RumblePulse(0.5f, 0.2f, 1);
        Game.Run(0.5f);
        Assert.Equal(0.5f, Gamepad.current.lowFrequency);
        Game.Run(0.6f);
        Assert.Equal(0, Gamepad.current.lowFrequency);
        Assert.Equal(0, Gamepad.current.highFrequency);
    }
}
