/*
 * Each test builds a Game for one scene that prints to a shared StringWriter. It feeds the game
 * command lines such as "wait 0.5", "right 1" or "talk" and checks the printed text with regular
 * expressions. Start has to come first, because Type reads the game field that Start sets. Take
 * empties the writer after every read, so each Start or Type call returns only the output of its
 * own steps. Positions and bodies are read straight from Engine.objects, not from the printed
 * text.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Each job of shared/jobs.md played through host/'s scenes with typed input, read off the screen.
public class JobTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this buffer and the game start fresh every
    /// time, and clearing it keeps one call's output apart from the next.
    /// </summary>
    private readonly StringWriter screen = new StringWriter();
    private Game game;

    /// <summary>
    /// Returns what the scene printed while loading, which the credits and fade tests check
    /// directly.
    /// </summary>
    private string Start(string scene)
    {
        game = new Game(scene, screen);
        return Take();
    }

    private string Type(params string[] lines)
    {
        // Where is evaluated lazily, so Quit is checked before each line; once a line makes the
        // game quit, the remaining lines are dropped without error.
        foreach (string line in lines.Where(_ => !game.Quit)) game.Type(line);
        return Take();
    }

    // Half-second steps, so that the screen is read along the way.
    private string Wait(float seconds) => Type(Enumerable.Repeat("wait 0.5", (int)(seconds * 2)).ToArray());

    /// <summary>
    /// Clearing the underlying StringBuilder resets the writer in place, so the game keeps writing
    /// to the same object.
    /// </summary>
    private string Take()
    {
        string printed = screen.ToString();
        screen.GetStringBuilder().Clear();
        return printed;
    }

    /// <summary>
    /// Each search starts where the previous match ended, so the patterns must occur in the given
    /// order and may not overlap. They are regular expressions, which is why callers escape dots,
    /// parentheses and asterisks.
    /// </summary>
    private static void InOrder(string printed, params string[] patterns)
    {
        int at = 0;
        foreach (string pattern in patterns)
        {
            Match m = new Regex(pattern).Match(printed, at);
            Assert.True(m.Success, "missing in order: " + pattern);
            at = m.Index + m.Length;
        }
    }

    /// <summary>
    /// Parses capture group 1 of every match as an invariant-culture float, so the pattern must
    /// capture a number. No match gives an empty array, and then the [0] lookups in the credits
    /// test throw.
    /// </summary>
    private static float[] Numbers(string printed, string pattern) =>
        Regex.Matches(printed, pattern).Select(m => float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)).ToArray();

    /// <summary>
    /// Reads the live object list, not the screen; First throws if no object has that name.
    /// </summary>
    private static Vector3 Position(string name) => Engine.objects.First(g => g.name == name).transform.position;

    [Fact]
    public void TitlePromptBlinksThenAnyKeyPlaysTheEnding()
    {
        Start("Title");
        // The first half second hides the prompt and the second shows it again, which is the
        // blink.
        Assert.Contains("prompt hidden", Type("wait 0.5"));
        Assert.Contains("\"Press any key\"", Type("wait 0.5"));

        // 540 steps of 0.1 seconds let the whole 54 seconds of the ending play after the key.
        string ending = Type("left") + Type(Enumerable.Repeat("wait 0.1", 540).ToArray());
        // Matches a white sprite at alpha 0.80 to 1.00.
        string flash = @"sprite white alpha (0\.[89]\d|1\.00)";
        InOrder(ending, "prompt hidden sound noise1@1.00 x1 sound noise2@1.00 x1", "cursor hidden", "fade .* alpha 1.00",
            "clash destroyed", "villain at", "hero at", "\"I\\.\\.\\. Can't believe this\\.\\.\\.\"", "\"You've\\.\\.\\. finally\\.\\.\\.\"",
            "\"\\.\\.\\.vanquished me!\"", flash, "\"ACK!\"", flash, "\"\\*COUGH\\*\"", flash, "\"W-W", "villain hidden",
            "hero at .* facing left", "Elizabeth at", "Zebulon at", "Heal-o-Mat at", "sprite liz", "\"Elizabeth:\"", "blip@1.20",
            "sprite zeb", "\"Zebulon:\"", "blip@0.80", "\"Let's go home, Gartendo.\"", "Elizabeth at .* facing left",
            "Elizabeth destroyed", "music@1.00 x1");
        // One hit a cry, then four more at the last cry's pitch.
        Assert.All(Numbers(ending, @"sound hit@(\S+) "), pitch => Assert.InRange(pitch, 0.5f, 0.8f));
        // The counts from all hit lines are summed, so the total of 7 holds however the repeats
        // are grouped per frame.
        Assert.Equal(7, Numbers(ending, @"sound hit@\S+ x(\d+)").Sum());
        // The companions stood beside the hero through the dialogue.
        Assert.Matches(@"Elizabeth at \(-2\.\d\d, 0\.00, 0\.00\) sprite", ending);

        // The villain's lines bob; the companions' do not.
        Assert.True(Numbers(ending, "text at \\(0.00, (\\S+), 0.00\\) \"I\\.\\.\\. Can't").Distinct().Count() > 2);
        // A single distinct height means that line never moved while it was shown.
        Assert.Single(Numbers(ending, "text at \\(0.00, (\\S+), 0.00\\) \"We've fought").Distinct());
        // Even with 0.2 seconds of left input after the ending, the hero is reported at (-2.00,
        // 0.00, 0.00) facing left.
        Assert.Contains("hero at (-2.00, 0.00, 0.00) facing left", Type("left 0.2"));
    }

    [Fact]
    public void CreditsShowStatsThenPanFadeAndLoadTown()
    {
        string first = Start("Title");
        // The credits text is printed on load; these ranges bound the minutes and seconds of play
        // time and each counter.
        Assert.InRange(Numbers(first, "timePlayed .*\"(\\d+):")[0], 67, 82);
        Assert.InRange(Numbers(first, "timePlayed .*:(\\d+)\"")[0], 11, 58);
        Assert.InRange(Numbers(first, "expEarned .*\"(\\d+)\"")[0], 1000000, 2367489);
        Assert.InRange(Numbers(first, "bKilled .*\"(\\d+)\"")[0], 10241, 35465);
        Assert.InRange(Numbers(first, "bLib .*\"(\\d+)\"")[0], 0, 2);
        Assert.InRange(Numbers(first, "ducatsEarned .*\"(\\d+)\"")[0], 100000, 236748);

        Type("talk", "wait 53");
        // Polls in 0.1-second steps until the credits music starts, and fails after 20 steps,
        // which is 2 seconds.
        for (int steps = 0; !Type("wait 0.1").Contains("music@1.00 x1"); steps++) Assert.True(steps < 20, "the credits did not roll");
        Type("wait 26.5");
        // 26.5 seconds after the music the camera is near y -40, and another 26.5 seconds later it
        // is at -60.
        Assert.InRange(Position("camera").y, -40.1f, -39.9f);
        Type("wait 26.5");
        Assert.Equal(-60, Position("camera").y, 2);
        Assert.DoesNotContain("alpha 0.00", Type("wait 5"));
        // Nothing faded within the previous 5 seconds; in these 2.6 seconds five quoted texts
        // reach alpha 0.00, and Town loads only in the half second after.
        string faded = Type("wait 2.6");
        Assert.Equal(5, Regex.Matches(faded, "\" alpha 0.00").Count);
        Assert.DoesNotContain("scene Town", faded);
        Assert.Contains("scene Town", Type("wait 0.5"));
    }

    [Fact]
    public void TownFadesInFromBlackWhileTheHeroMoves()
    {
        // The black overlay starts opaque; 0.1 seconds of input already lowers it to 0.97 while
        // the hero walks 0.5 units.
        Assert.Contains("fadeIn at (0.00, 0.00, 0.00) sprite black alpha 1.00", Start("Town"));
        string moved = Type("right 0.1");
        Assert.Contains("hero at (0.50, 0.00, 0.00)", moved);
        Assert.Contains("alpha 0.97", moved);
        // At 1.74 seconds in (0.1 + 1.64) the overlay is half transparent, and by 3.5 seconds it
        // is clear.
        Assert.Contains("fadeIn at (0.00, 0.00, 0.00) sprite black alpha 0.50", Type("wait 1.64"));
        Assert.Contains("alpha 0.00", Type("wait 1.76"));
    }

    [Fact]
    public void HeroWalksTurnsAndSlashes()
    {
        Start("Town");
        // 0.1 seconds of input moves the hero 0.5 units, so walking runs at 5 units a second; up
        // changes z, not y.
        Assert.Contains("hero at (0.50, 0.00, 0.00) sprite", Type("right 0.1"));
        Assert.Contains("hero at (0.00, 0.00, 0.00) facing left", Type("left 0.1"));
        Assert.Contains("hero at (0.00, 0.00, 0.50) facing left", Type("up 0.1"));
        Assert.Contains("hero at (0.50, 0.00, 0.50) sprite", Type("right 0.1"));

        // The slash moves the hero only 0.2 units in 0.2 seconds, from 0.5 to 0.7, and shows the
        // kill box.
        string slash = Type("slash right 0.2");
        Assert.Contains("hero at (0.70, 0.00, 0.50) sprite hero alpha 1.00 playing protag_slash [Idle] sound swing@1.00 x1", slash);
        Assert.Contains("killBox at", slash);
        // 0.2 seconds later the slash clip has ended and the kill box is hidden.
        InOrder(Type("wait 0.2"), "hero at \\(0.70, 0.00, 0.50\\) sprite hero alpha 1.00 \\[Idle\\]\n", "killBox hidden");
    }

    [Fact]
    public void ExitFadesToBlackThenTheHeroStops()
    {
        Start("Town");
        // 7.7 seconds at 5 units a second brings the hero to x 38.5.
        Type("right 7.7");
        Assert.Contains("screenFade at (0.00, 0.00, 0.00) sprite black alpha 1.00", Type("wait 3.5"));
        // After the 3.5-second fade to black, a second of left input no longer moves him.
        Type("left 1");
        Assert.Equal(38.5f, Position("hero").x, 2);
    }

    [Fact]
    public void TalkHelperShowsInsideARadiusAndTalkStartsThatConversation()
    {
        Start("Town");
        // One second right puts the hero at x 5, within range of the helper shown there; 0.7
        // seconds more takes him to 8.5, outside it.
        Assert.Contains("talkHelper at (5.00, 1.00, 0.00) \"Talk\"", Type("right 1"));
        Assert.Contains("\"Elizabeth:\"", Type("talk"));
        Assert.Contains("talkHelper hidden", Type("right 0.7"));
        // After the conversation has had 20 seconds, talking from x 8.5 starts nothing.
        Type("wait 20");
        Assert.DoesNotContain("Elizabeth:", Type("talk", "wait 1"));
    }

    [Theory]
    [InlineData("Elizabeth", 6, "liz", "1.20", 5)]
    [InlineData("Zebulon", 12, "zeb", "0.80", 7)]
    [InlineData("Heal-o-Mat", 18, "healo", "1.80", 9)]
    public void CompanionSaysFarewellAndLeavesTheParty(string name, float x, string portrait, string pitch, int lines)
    {
        Start("Town");
        // At 5 units a second, x / 5 seconds of right input stops the hero at the companion's x;
        // for Elizabeth that is 6 / 5 = 1.2 seconds.
        Type(FormattableString.Invariant($"right {x / 5}"));
        // Each line gets 3.5 seconds, less half a second so that the last line is still on screen:
        // 5 lines wait 17 seconds, which is 34 half-second steps.
        string farewell = Type("talk") + Wait(3.5f * lines - 0.5f);
        InOrder(farewell, "portrait .* sprite " + portrait, "\"" + name + ":\"", "\"\\*" + name + " has left\\\\nthe party\\*\" alpha 1.00\n");
        Assert.All(Regex.Matches(farewell, @"blip@(\S+)"), m => Assert.Equal(pitch, m.Groups[1].Value));
        Assert.DoesNotContain("name hidden", farewell);
        // One more second closes the dialogue, hiding the text, the portrait and the name in that
        // order.
        InOrder(Wait(1), "text hidden", "portrait hidden", "name hidden");
    }

    [Fact]
    public void TalkDuringAFarewellDoesNotRestartItButAfterwardsPlaysItAgain()
    {
        Start("Town");
        // The second talk comes 5 seconds into the farewell and must not restart it, because the
        // farewell still closes by 17.6 seconds in all (5 + 2 + 10.6).
        Type("right 1", "talk", "wait 5", "talk", "wait 2");
        Assert.Contains("text hidden", Type("wait 10.6"));
        // Once the farewell has closed, talking starts it again from its first line.
        Assert.Contains("\"HURRAH!", Type("talk", "wait 1"));
    }

    [Fact]
    public void SaveStationOffersSaveLoopsBackAndErases()
    {
        Start("Town");
        // 4.8 seconds of right input brings the hero to x 24, the save station.
        Assert.Contains("\"Oh hey!\"", Type("right 4.8", "talk", "wait 0.52"));
        string offer = Type("wait 1.5", "right 1", "wait 0.5");
        // Right input while the offer is open goes to the menu, not the hero, who stays at x 24.
        Assert.Equal(24, Position("hero").x, 2);
        InOrder(offer, "\"Save your game\\?\"", "save at .* \"Save\"", "erase at .* \"Erase\"", "saveHighlight at");
        InOrder(Type("right"), "saveHighlight hidden", "eraseHighlight at");
        InOrder(Type("left"), "saveHighlight at", "eraseHighlight hidden");

        // Choosing Save plays a refusal, then loops back to the greeting and the offer.
        InOrder(Type("talk") + Wait(18), "\"What are you\\\\nsaving for\\?\"", "\"Your quest is\\\\ndone.\"", "\"Your party has\\\\nsplit.\"",
            "\"There is nothing\\\\nleft to do.\"", "\"Oh hey!\"", "\"Save your game\\?\"");
        // Right then talk picks Erase, whose lines end with the game quitting.
        InOrder(Type("right", "talk") + Wait(11), "eraseHighlight at", "\"Erase\\? You seek\\\\nto start again\\?\"", "\"To start\\.\\.\\.\"",
            "\"\\.\\.\\.from the beginning\\.\\.\\.\"", "quit");
        Assert.True(game.Quit);
    }

    [Fact]
    public void SpeechTypesLetterByLetterWithABlipEach()
    {
        StringWriter log = new StringWriter();
        // The stub's Debug.Log writes to standard error, so this captures each typed prefix the
        // speech logs.
        Console.SetError(log);
        Start("Town");
        // After 0.18 seconds (0.02 + 0.16) no letter is shown yet.
        Assert.DoesNotContain("\"H", Type("right 1", "talk 0.02", "wait 0.16"));
        string typed = "";
        for (int i = 0; i < 8; i++)
        {
            // Every 0.1 seconds the shown text is a longer prefix of the line, and the blip count
            // equals the letters added since the last step.
            Match m = Regex.Match(Type("wait 0.1"), "text at .* \"([^\"]*)\" alpha 1.00 sound blip@1.20 x(\\d+)");
            Assert.StartsWith(m.Groups[1].Value, "HURRAH! Dramatos is slain!");
            Assert.Equal(m.Groups[1].Value.Length - typed.Length, int.Parse(m.Groups[2].Value));
            typed = m.Groups[1].Value;
        }
        Assert.Contains("H\nHU\nHUR\nHURR\n", log.ToString().ReplaceLineEndings("\n"));
    }

    [Fact]
    public void HouseWallHidesWhileTheHeroIsInside()
    {
        Start("Town");
        // At x 28 the hero is inside the house, so the wall and door hide; one more second to the
        // right takes him out and both show again.
        InOrder(Type("right 5.6"), "wall hidden", "door hidden");
        InOrder(Type("right 1"), "wall at", "door at");
    }

    [Fact]
    public void ClashLightSwingsBetweenFourAndFive()
    {
        Start("Title");
        // Twenty 0.02-second steps are twenty frames at the fixed step.
        float[] intensity = Numbers(Type(Enumerable.Repeat("wait 0.02", 20).ToArray()), @"light (\S+)");
        Assert.All(intensity, i => Assert.InRange(i, 4f, 5f));
        Assert.True(intensity.Max() - intensity.Min() > 0.5f);
    }

    [Fact]
    public void PlatformPlayerRunsJumpsOnTheGroundOnlyAndLands()
    {
        Start("Platform");
        // After a second of falling, the player rests at y 0.50 with LandBool shown.
        Assert.Contains("player at (0.00, 0.50, 0.00) [LandBool]", Type("wait 1"));
        Type("right 1");
        Rigidbody2D body = Engine.objects.First(g => g.name == "player").GetComponent<Rigidbody2D>();
        // The run speed is 1.5 units a second, read from the body's velocity.
        Assert.Equal(1.5f, body.velocity.x, 3);
        Assert.Contains("body at (1.37, 0.50, 0.00) facing left", Type("left 0.1"));

        // A jump from the ground rises to y 0.86 in 0.1 seconds and plays the jump sound once.
        InOrder(Type("jump 0.1"), "player at \\(\\S+, 0.86, 0.00\\) playing jump \\[LandBool\\] sound jump@1.00 x1");
        // The same input in the air plays no sound, though the jump clip still shows; a second
        // later the player is back at y 0.50.
        string inAir = Type("jump 0.3");
        Assert.DoesNotContain("sound jump", inAir);
        Assert.Contains("playing jump\n", inAir);
        Assert.Contains("0.50, 0.00) [LandBool]", Type("wait 1"));
    }
}
