/*
 * Tests scene components through a Game harness: each test builds a Game, finds or places named
 * objects, writes private fields with Game.Set, advances time with Game.Run, then checks
 * positions, the sounds recorded in RuntimeManager.played, or displayed text. The validator tests
 * need no Game and call Validate directly, passing text and caret position by ref.
 */
using System;
using System.IO;
using FMODUnity;
using TMPro;
using UnityEngine;
using Xunit;

public class SceneTests
{
    /// <summary>
    /// When closed at start, the panels end at their In positions (x 0) with the close sound; when
    /// open at start, they end at their Out positions (x -10) with the open sound. In both cases y
    /// equals the panel index, because the In and Out markers for panel i share y = i.
    /// </summary>
    [Theory]
    [InlineData(false, 0, "SFXClosePanels")]
    [InlineData(true, -10, "SFXOpenPanels")]
    public void The_black_panels_close_or_open_at_the_start_and_can_be_pushed_back(bool openAtStart, float x, string sound)
    {
        var game = new Game();
        var changers = game.Get<S_SceneChangers>("sceneChangers");
        Game.Set(changers, "openPanelsAtStart", openAtStart);
        Game.Set(changers, "pushPanelsBackAtStart", true);
        // Only panel1 and panel3 go in blackPanels, yet all three panels are expected to move;
        // panel3 must end on the Effects sorting layer while panel2 stays on Default.
        Game.Set(changers, "blackPanels", new[] { game.Get<SpriteRenderer>("panel1"), game.Get<SpriteRenderer>("panel3") });
        for (int i = 1; i <= 3; i++)
        {
            game.Place("posP" + i + "In", 0, i);
            game.Place("posP" + i + "Out", -10, i);
            game.Place("panel" + i, 5, 5);
        }

        Game.Run(0.1f);
        for (int i = 1; i <= 3; i++)
        {
            Assert.Equal(x, game["panel" + i].transform.position.x, 3);
            Assert.Equal(i, game["panel" + i].transform.position.y, 3);
        }
        Assert.Equal(new[] { sound }, RuntimeManager.played);
        Assert.Equal("Effects", game.Get<SpriteRenderer>("panel3").sortingLayerName);
        Assert.Equal("Default", game.Get<SpriteRenderer>("panel2").sortingLayerName);

        // Close and open are called in the same frame; panel2 ends at x -10, so the later call
        // decides where the panels end up.
        changers.CloseBlackPanels();
        changers.OpenBlackPanels();
        Game.Run(0.1f);
        Assert.Equal(-10, game["panel2"].transform.position.x, 3);
    }

    [Fact]
    public void The_helper_tentacle_darts_within_its_bounds_comes_back_and_ignores_calls_meanwhile()
    {
        var game = new Game();
        var tentacle = game.Get<S_HelperTentacle>("helperTentacle");
        Game.Set(tentacle, "tentacleGoalPosMinX", -2f);
        Game.Set(tentacle, "tentacleGoalPosMaxX", 2f);
        Game.Set(tentacle, "tentacleGoalPosMinY", 1f);
        Game.Set(tentacle, "tentacleGoalPosMaxY", 3f);
        Game.Set(tentacle, "tweenSpeed", 0.5f);
        Game.Set(tentacle, "tweenSpeedBackMin", 0.2f);
        Game.Set(tentacle, "tweenSpeedBackMax", 0.4f);
        // The tweener starts at world (0, -8) before it is parented to the tentacle at (8, -3);
        // the return check expects that same world position.
        Transform tweener = game.Place("tentacleTweener", 0, -8).transform;
        tweener.SetParent(game.Place("tentacle", 8, -3).transform);
        Game.Run(0.1f);

        tentacle.helperTentacle();
        // 0.7 s is longer than tweenSpeed 0.5, so the dart should be finished and inside the box
        // from x -2 to 2 and y 1 to 3.
        Game.Run(0.7f);
        Assert.InRange(tweener.position.x, -2, 2);
        Assert.InRange(tweener.position.y, 1, 3);
        var log = new StringWriter();
        // Console output is captured so the test can read the refusal message from the second call
        // made while the tween is still running.
        Console.SetOut(log);
        tentacle.helperTentacle();
        Assert.Contains("Tentacle is still tweening", log.ToString());
        // 0.6 s exceeds tweenSpeedBackMax 0.4, so the tentacle is back home, but cor stays set
        // until another 1.2 s passes; only then does a new call dart again.
        Game.Run(0.6f);
        Assert.Equal(0, tweener.position.x, 3);
        Assert.Equal(-8, tweener.position.y, 3);
        Assert.NotNull(tentacle.cor);
        Game.Run(1.2f);
        Assert.Null(tentacle.cor);
        tentacle.helperTentacle();
        Game.Run(0.7f);
        Assert.InRange(tweener.position.y, 1, 3);
    }

    [Fact]
    public void The_dropdown_sample_shows_both_values_or_asks_for_a_selection()
    {
        var game = new Game();
        var sample = game.Place("sample", 0, 0, typeof(DropdownSample)).GetComponent<DropdownSample>();
        game.Wire();
        game.Get<TMP_Dropdown>("dropdownWithoutPlaceholder").value = 2;
        var withPlaceholder = game.Get<TMP_Dropdown>("dropdownWithPlaceholder");
        withPlaceholder.value = 0;
        sample.OnButtonClick();
        Assert.Equal("Selected values:\n2 - 0", game.Get<TextMeshProUGUI>("text").text);
        // A value of -1 means nothing is selected, which produces the error text instead of the
        // values.
        withPlaceholder.value = -1;
        sample.OnButtonClick();
        Assert.Equal("Error: Please make a selection", game.Get<TextMeshProUGUI>("text").text);
    }

    [Fact]
    public void The_digit_validator_appends_digits_and_refuses_anything_else()
    {
        var validator = new TMP_DigitValidator();
        string text = "12";
        int pos = 2;
        Assert.Equal('7', validator.Validate(ref text, ref pos, '7'));
        Assert.Equal("127", text);
        Assert.Equal(3, pos);
        // A refused character returns char 0 and leaves both text and pos unchanged.
        Assert.Equal((char)0, validator.Validate(ref text, ref pos, 'x'));
        Assert.Equal("127", text);
        Assert.Equal(3, pos);
    }

    [Fact]
    public void The_phone_number_validator_builds_the_number_and_refuses_non_digits()
    {
        var validator = new TMP_PhoneNumberValidator();
        string text = "";
        int pos = 0;
        foreach (char digit in "5678901234")
        {
            Assert.Equal(digit, validator.Validate(ref text, ref pos, digit));
        }
        // Ten digits typed one by one build the formatted number, and pos 14 is its full length,
        // so the caret ends after the inserted punctuation; a '-' typed afterwards is refused.
        Assert.Equal("(567) 890-1234", text);
        Assert.Equal(14, pos);
        Assert.Equal((char)0, validator.Validate(ref text, ref pos, '-'));
        Assert.Equal("(567) 890-1234", text);
    }
}
