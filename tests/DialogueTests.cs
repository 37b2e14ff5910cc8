/*
 * Exercises the dialogue flow through the Game harness. Each test builds a game from one or more
 * named story texts, places marker objects that panels and characters are expected to reach, then
 * alternates Game.Run with Game.Continue. It checks what is left in text components, transforms,
 * animator states, the static RuntimeManager.played list, Gamepad.current motor speeds and console
 * output. Story lines begin with a command word before their text, lines with # carry tags and
 * lines with ~ call cues.
 */
using System;
using System.IO;
using System.Linq;
using Cinemachine;
using FMODUnity;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

public class DialogueTests
{
    /// <summary>
    /// These are written into the manager's fields of the same names in the tag test, so each
    /// #color result can be compared against them.
    /// </summary>
    private static readonly Color yellow = new Color(1, 1, 0), grey = new Color(0.5f, 0.5f, 0.5f), white = new Color(1, 1, 1), violet = new Color(0.5f, 0, 1);

    [Fact]
    public void A_dialogue_plays_from_its_object_to_the_closed_panel()
    {
        // Each story line is a command word, here normal or vslow, followed by its text; the
        // #speaker tag applies to the line after it.
        var game = new Game("dialogueIntro", "#speaker:Boss\nnormal Hi\nvslow A slow line");
        game.Place("panelDown", 0, -3);
        game.Place("panelOut", 0, -10);
        var manager = game.Get<S_DialogueManager>("dialogueManager");
        var text = game.Get<TextMeshProUGUI>("dialogueText");
        GameObject panel = game["dialoguePanel"];

        Game.Run(0.65f);
        Assert.True(manager.dialogueIsPlaying);
        Assert.True(panel.activeSelf);
        // The third argument compares to 3 decimal places.
        Assert.Equal(-3, panel.transform.position.y, 3);
        Assert.Equal("", text.text);

        // 0.1 s later the whole first line is set but still typing, so at most 2 of its characters
        // are visible.
        Game.Run(0.1f);
        Assert.Equal("Hi\n", text.text);
        Assert.InRange(text.maxVisibleCharacters, 0, 2);
        Assert.Equal("Boss", game.Get<TextMeshProUGUI>("nameText").text);
        // Hi plus its newline is 3 characters, so 3 visible means the line has finished typing.
        Game.Run(0.2f);
        Assert.Equal(3, text.maxVisibleCharacters);

        Game.Continue();
        Assert.Equal("A slow line\n", text.text);
        Game.Run(0.3f);
        Assert.InRange(text.maxVisibleCharacters, 1, 4);
        // This Continue comes while the vslow line is still typing; 12 visible afterwards, the
        // full length of A slow line plus newline, shows it completed the line instead of moving
        // on.
        Game.Continue();
        Game.Run(0.3f);
        Assert.Equal(12, text.maxVisibleCharacters);

        // Continue on the last line ends the dialogue at once; within 1.1 s the panel is back at
        // panelOut, y = -10, both texts are empty and the panel is hidden.
        Game.Continue();
        Assert.False(manager.dialogueIsPlaying);
        Game.Run(1.1f);
        Assert.Equal(-10, panel.transform.position.y, 3);
        Assert.Equal("", text.text);
        Assert.Equal("", game.Get<TextMeshProUGUI>("nameText").text);
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void A_crash_at_the_end_of_the_intro_goes_on_into_part_one()
    {
        var game = new Game("dialogueIntro", "normal Boom\n~ event(1)", "dialoguePartOne", "#speaker:Boss\nnormal I am here");
        Game.Run(1);
        // Continuing past Boom reaches event(1), which plays the crash sound; 3 s later the boss
        // is shown, BGTwo replaces BGOne and part one's first line is on the panel.
        Game.Continue();
        Assert.Contains("SFXBossCrash", RuntimeManager.played);
        Game.Run(3);
        Assert.True(game["boss"].activeSelf);
        Assert.False(game["BGOne"].activeSelf);
        Assert.True(game["BGTwo"].activeSelf);
        Assert.True(game["dialoguePanel"].activeSelf);
        Assert.Equal("I am here\n", game.Get<TextMeshProUGUI>("dialogueText").text);
        Assert.Equal("Boss", game.Get<TextMeshProUGUI>("nameText").text);
    }

    [Fact]
    public void Tags_set_the_speaker_colours_sound_position_and_animations()
    {
        var game = new Game("dialogueIntro",
            "#speaker:Boss #color:yellow #position:up #layout:bossLayout #anim:smile #mood:happy\nnormal Hi\n" +
            "#color:grey #position:left\nnormal Hm\n#speaker:none #color:violet\nnormal Bye\n#wink #color:red #position:down\nnormal Ow");
        var manager = game.Get<S_DialogueManager>("dialogueManager");
        foreach (var (field, colour) in new[] { ("yellow", yellow), ("grey", grey), ("white", white), ("violet", violet) })
        {
            Game.Set(manager, field, colour);
        }
        game.Place("panelUp", 0, 3);
        game.Place("panelLeft", -5, 0);
        game.Place("panelDown", 0, -3);
        var text = game.Get<TextMeshProUGUI>("dialogueText");
        var name = game.Get<TextMeshProUGUI>("nameText");
        // Debug.Log writes to the console here, so redirecting it lets the unhandled-tag messages
        // be read from log.
        var log = new StringWriter();
        Console.SetOut(log);

        // The first line applies each Boss tag: name, yellow text and name, Boss typing sound,
        // panel at panelUp, the bossLayout and smile animations; mood is only logged.
        Game.Run(1.3f);
        Assert.Equal("Boss", name.text);
        Assert.Equal(yellow, text.color);
        Assert.Equal(yellow, name.color);
        Assert.Contains("SFXTypeBoss", RuntimeManager.played);
        Assert.Equal(3, game["dialoguePanel"].transform.position.y, 3);
        Assert.Equal("bossLayout", game.Get<Animator>("dialoguePanel").state);
        Assert.Equal("smile", game.Get<Animator>("smilerSprite").state);
        Assert.Contains("Tag came in but is not currently being handled:mood:happy", log.ToString());

        // With no speaker tag the text turns grey while the name stays white and the silent
        // manager sound plays.
        Game.Continue();
        Game.Run(0.6f);
        Assert.Equal(grey, text.color);
        Assert.Equal(white, name.color);
        Assert.Contains("SFXTypeManagerSilent", RuntimeManager.played);
        Assert.Equal(-5, game["dialoguePanel"].transform.position.x, 3);

        // speaker none empties the name, yet the name still takes violet.
        Game.Continue();
        Game.Run(0.5f);
        Assert.Equal("", name.text);
        Assert.Equal(violet, name.color);
        Assert.Contains("SFXTypeCed", RuntimeManager.played);

        // Clearing the list leaves only the fourth line's sounds: wink is logged as malformed, no
        // typing sound plays, and position down still moves the panel to y = -3.
        RuntimeManager.played.Clear();
        Game.Continue();
        Game.Run(0.6f);
        Assert.Equal("Ow\n", text.text);
        Assert.Contains("This Tag is made of more than two words:wink", log.ToString());
        Assert.DoesNotContain(RuntimeManager.played, p => p.StartsWith("SFXType"));
        Assert.Equal(-3, game["dialoguePanel"].transform.position.y, 3);
    }

    [Fact]
    public void Commands_set_style_size_alignment_and_speed_but_no_speed_after_a_skip()
    {
        // Semicolons split a line into segments, each a command word and text; the empty segment
        // adds nothing, so the first line shows Bold, big, centered and quick joined.
        var game = new Game("dialogueIntro", "1f Bold;60f big;;centeredT centered;fast quick\nvslow Slowly typed;normal rest\n2f a;rightT b;0f c;30f d;\nnormal end;centeredT");
        var manager = game.Get<S_DialogueManager>("dialogueManager");
        var text = game.Get<TextMeshProUGUI>("dialogueText");

        Game.Run(1.5f);
        Assert.Equal("Boldbigcenteredquick\n", text.text);
        Assert.Equal(FontStyles.Bold, text.fontStyle);
        Assert.Equal(60, text.fontSize);
        Assert.Equal(TextAlignmentOptions.Center, text.alignment);
        Assert.Equal(0.01f, manager.textSpeed);

        // The second Continue skips the vslow line mid-typing; textSpeed stays at vslow's 0.0001
        // because the later normal segment is not applied after a skip.
        Game.Continue();
        Game.Run(0.2f);
        Game.Continue();
        Game.Run(0.5f);
        Assert.Equal("Slowly typedrest\n", text.text);
        Assert.Equal(0.0001f, manager.textSpeed);

        // The segments apply in order, so 0f leaves Normal, 30f the size and rightT CaplineLeft;
        // this text has no trailing newline.
        Game.Continue();
        Game.Run(0.5f);
        Assert.Equal(FontStyles.Normal, text.fontStyle);
        Assert.Equal(30, text.fontSize);
        Assert.Equal(TextAlignmentOptions.CaplineLeft, text.alignment);
        Assert.Equal("abcd", text.text);
        // A bare centeredT segment with no text still sets the alignment.
        Game.Continue();
        Game.Run(0.5f);
        Assert.Equal("end", text.text);
        Assert.Equal(TextAlignmentOptions.Center, text.alignment);
    }

    [Fact]
    public void Commands_pose_the_characters_quake_jitter_and_run_on_by_themselves()
    {
        var game = new Game("dialogueIntro", "quake Shake;bIn lean;aOh oh;sGrin grin\njitter wiggling letters\noContMax Auto\nnormal Two\nnormal Three");
        var manager = game.Get<S_DialogueManager>("dialogueManager");
        // rdRight is the high motor speed and shakeStrengthScream the impulse strength expected
        // after quake.
        Game.Set(manager, "shakeStrengthScream", 2f);
        Game.Set(manager, "rdLeft", 0.3f);
        Game.Set(manager, "rdRight", 0.6f);
        Game.Set(manager, "rdDuration", 1f);
        var text = game.Get<TextMeshProUGUI>("dialogueText");

        Game.Run(0.8f);
        Assert.Contains("SFXQuake", RuntimeManager.played);
        Assert.Equal(new[] { 2f }, game.Get<CinemachineImpulseSource>("source").impulses);
        Assert.Equal(0.6f, Gamepad.current.highFrequency);
        // bIn puts the boss in front with sorting order 2 and its lean sound; aOh and sGrin go to
        // the assistant and spike animators.
        Game.Run(0.5f);
        Assert.Equal("bIn", game.Get<Animator>("bossSprite").state);
        Assert.Equal(2, game.Get<SpriteRenderer>("bossSprite").sortingOrder);
        Assert.Contains("SFXBossLeanIn", RuntimeManager.played);
        Assert.Equal("aOh", game.Get<Animator>("assistantSprite").state);
        Assert.Equal("sGrin", game.Get<Animator>("spikeSprite").state);

        Game.Continue();
        Game.Run(0.1f);
        // The stub lays every vertex at z = 0, so a vertex at z = 4 shows jitter moved the
        // letters.
        Assert.Contains(text.textInfo.meshInfo[0].mesh.vertices, v => v.z == 4);

        // After oContMax the expected text is Two followed by the final story line, command word
        // included; the dialogue has ended and the rumble is back to 0.
        Game.Continue();
        Game.Run(0.5f);
        Game.Continue();
        Game.Run(0.8f);
        Assert.Equal("Two\nnormal Three\n", text.text);
        Assert.False(manager.dialogueIsPlaying);
        Assert.Equal(0f, Gamepad.current.highFrequency);
    }

    [Fact]
    public void Character_cues_move_show_and_hide_the_characters_with_their_sounds()
    {
        var game = new Game("dialogueIntro",
            "~ addCharacter(\"smiler\")\n~ addCharacter(\"manHand\")\n~ addCharacter(\"tutorial\")\n~ addCharacter(\"spike\")\n~ lAddCharacter(\"assistant\")\nnormal In\n" +
            "~ rRemoveCharacter(\"smiler\")\n~ lRemoveCharacter(\"tutorial\")\n~ dRemoveCharacter(\"manHand\")\n~ dRemoveCharacter(\"assistant\")\nnormal Out\n" +
            "~ addCharacter(\"assistant\")\n~ lRemoveCharacter(\"smiler\")\n~ deactivateCharacter(\"boss\")\n~ activateCharacter(\"carton\")\n~ activateCharacter(\"nobody\")\nnormal Back");
        game.Place("characterIn", 0, 1);
        game.Place("characterLeftBorder", -9, 1);
        game.Place("characterRight", 9, 0);
        game.Place("characterLeft", -6, 0);
        game.Place("characterDown", 0, -9);
        game["theBox"].SetActive(false);

        // Plain adds bring the four characters, by their object names, to characterIn's y = 1; the
        // left add puts the assistant at characterLeftBorder, x = -9.
        Game.Run(1);
        foreach (string name in new[] { "SmilerVisual", "managerHand", "tutorial", "spike" })
        {
            Assert.Equal(1, game[name].transform.position.y, 3);
        }
        Assert.Equal(-9, game["assistant"].transform.position.x, 3);
        Assert.Contains("SFXPhoneUp", RuntimeManager.played);
        Assert.Contains("SFXTutorial", RuntimeManager.played);
        Assert.Contains("SFXAssistantLilSlime", RuntimeManager.played);

        Game.Continue();
        Game.Run(0.3f);
        Assert.Equal(9, game["SmilerVisual"].transform.position.x, 3);
        Assert.Equal(0, game["tutorial"].transform.position.x, 3);
        Assert.Equal(-9, game["managerHand"].transform.position.y, 3);
        Assert.Equal(-9, game["assistant"].transform.position.y, 3);
        Assert.Contains("SFXPhoneDown", RuntimeManager.played);
        Assert.Contains("SFXAssistantDown", RuntimeManager.played);

        // Clearing shows a plain add of the assistant plays SFXAssistantUp, not the left add's
        // sound; nobody names no object and must not stop the later cues.
        RuntimeManager.played.Clear();
        Game.Continue();
        Game.Run(0.3f);
        Assert.Equal(1, game["assistant"].transform.position.y, 3);
        Assert.Contains("SFXAssistantUp", RuntimeManager.played);
        Assert.DoesNotContain("SFXAssistantLilSlime", RuntimeManager.played);
        Assert.Equal(-6, game["SmilerVisual"].transform.position.x, 3);
        Assert.False(game["boss"].activeSelf);
        Assert.True(game["theBox"].activeSelf);
    }

    [Fact]
    public void Hand_ui_hug_and_event_cues_change_the_scene()
    {
        var game = new Game("dialogueIntro",
            "~ stopHands(true)\n~ showHands(false)\n~ frequentlyUsed(1)\n~ startHug(5)\n~ event(2)\n~ event(5)\n~ bossAnim(1)\n~ dialogueDown(3)\nnormal One\n" +
            "~ stopEffect(1)\n~ showHands(true)\n~ startHug(10)\n~ startHug(11)\n~ event(3)\n~ event(6)\nnormal Two\n" +
            "~ startHug(12)\n~ startHug(13)\n~ minigame(3)\nnormal Three");
        game.Place("HugUiIn", 0, 2);
        game.Place("HugUiOut", 0, -8);
        game.Place("h3GoalRTop", 3, 3);
        var fx = game.Get<S_InkExternalFunctions>("inkExternalFunctions");
        Game.Set(fx, "handShakeStrength", new Vector3(1, 1, 0));

        // After the first line's cues the hands are paused, the right hand hidden, the hug UI in
        // at y = 2, warScreen nearly opaque, the assistant on OverlayUI and smoke invisible.
        Game.Run(1.3f);
        Assert.True(S_Hands.instance.pauseHandMovement);
        Assert.False(game["rightHand"].activeSelf);
        Assert.Equal(2, game["entireHugUI"].transform.position.y, 3);
        Assert.Equal(0.98f, game.Get<SpriteRenderer>("warScreen").color.a, 3);
        Assert.Equal("OverlayUI", game.Get<SpriteRenderer>("assistantSprite").sortingLayerName);
        Assert.True(game["boss"].activeSelf);
        Assert.Equal(0, game.Get<SpriteRenderer>("smokeRSprite").color.a, 3);
        // The hand tweener moving between frames 0.1 s apart shows a shake is running; the same
        // check below expects no movement after stopEffect(1).
        Vector3 shaken = game["handTweenerR"].transform.position;
        Game.Run(0.1f);
        Assert.NotEqual(shaken, game["handTweenerR"].transform.position);

        Game.Continue();
        Game.Run(0.6f);
        shaken = game["handTweenerR"].transform.position;
        Game.Run(0.1f);
        Assert.Equal(shaken, game["handTweenerR"].transform.position);
        Assert.True(game["leftHand"].activeSelf);
        Assert.Equal(game["h1GoalLTop"].transform.position, game["leftHand"].transform.position);
        Assert.False(game.Get<CircleCollider2D>("goalR").enabled);
        Assert.True(game["goalL"].activeSelf);
        Assert.Equal(0, game.Get<SpriteRenderer>("warScreen").color.a, 3);
        Assert.Equal("Character", game.Get<SpriteRenderer>("assistantSprite").sortingLayerName);
        Assert.False(fx.hug2);

        // The last line's cues turn goalR back on at h3GoalRTop, set hug2 and hugUIState 3, and
        // send the hug UI out to y = -8.
        Game.Continue();
        Game.Run(0.5f);
        Assert.True(game.Get<CircleCollider2D>("goalR").enabled);
        Assert.True(fx.hug2);
        Assert.Equal(3, game.Get<S_MinigameManager>("minigameManager").hugUIState);
        Assert.Equal(3, game["goalR"].transform.position.x, 3);
        Assert.Equal(2, game.Get<SpriteRenderer>("goalRSprite").sortingOrder);
        Assert.Equal(-8, game["entireHugUI"].transform.position.y, 3);
    }
}
