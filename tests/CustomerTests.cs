/*
 * Runs the customer flow in the shop scene. The tests cover the customer walking in, stopping and
 * leaving, the face parts rerolled between customers, the single GameManager instance, and the
 * dialogue's typing, click-to-advance and farewell rules. They also cover the request text and
 * mask scoring from DataAutoGenerator. Each test starts from a fresh scene with the random seed
 * set to 7 by ShopTest, advances time with Run at 60 frames a second, and acts through Do. The
 * repeated click at 800 500 is what advances the dialogue here.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class CustomerTests : ShopTest
{
    [Fact]
    public void CustomerWalksInFromTheLeftStopsInTheMiddleAndGreets()
    {
        // After 30 frames the customer is still walking in from the left, at x between -2.5 and
        // -1.5, and the dialogue is not yet shown.
        Run(0.5f);
        Assert.Equal(CharacterStageManager.MovementState.MovingToMiddle, scene.stage.currentState);
        Assert.InRange(scene.stage.transform.position.x, -2.5f, -1.5f);
        Assert.False(scene.dialogue.gameObject.activeSelf);

        Run(2.2f);
        Assert.Equal(CharacterStageManager.MovementState.Idle, scene.stage.currentState);
        Assert.Equal(0f, scene.stage.transform.position.x, 1e-2);
        Assert.Equal(-1.5f, scene.stage.transform.position.y);
        Assert.Equal(Vector3.one, scene.stage.bodyGFX.localScale);
        Assert.True(scene.dialogue.gameObject.activeInHierarchy);
        Assert.Equal(Dialogue.DialogueState.GreetingWithRequest, scene.dialogue.currentState);
        Assert.Contains(scene.dialogue.lines[0], scene.data.startingLines);
        Assert.StartsWith(scene.dialogue.dialogueTextContentComponent.text, scene.dialogue.lines[0]);
        Assert.Contains(scene.dialogue.dialogueSpeakerNameTextComponent.text, scene.data.names);
    }

    [Fact]
    public void NextCustomerWalksOutAndComesBackWithNewFeaturesAndAResetMask()
    {
        Run(3);
        HumanSequenceManager h = scene.humans;
        // SetFeatures takes one index per part in the order eye, nose, mouth, beard, cloak, hair,
        // head, and puts the sprite at that index of each part's set on its renderer.
        h.SetFeatures(2, 1, 0, 2, 1, 0, 2);
        SpriteRenderer[] renderers = { h.eyeRenderer, h.noseRenderer, h.mouthRenderer, h.beardRenderer, h.cloakRenderer, h.hairRenderer, h.headRenderer };
        Sprite[][] sets = { h.eyeSprites, h.noseSprites, h.mouthSprites, h.beardSprites, h.cloakSprites, h.hairSprites, h.headSprites };
        int[] given = { 2, 1, 0, 2, 1, 0, 2 };
        for (int i = 0; i < 7; i++) Assert.Same(sets[i][given[i]], renderers[i].sprite);
        Sprite[] before = renderers.Select(r => r.sprite).ToArray();
        // The eye pick and the shown mask are set here so that the reset for the next customer can
        // be seen later.
        scene.maskSelector.SelectEye(3);
        GameObject mask = Obj("MaskForNPC");
        mask.SetActive(true);

        // After TriggerNextHuman the customer walks out to the right: x is between 0.5 and 1.5
        // after 1 s.
        h.TriggerNextHuman();
        Run(1);
        Assert.Equal(CharacterStageManager.MovementState.MovingToExit, scene.stage.currentState);
        Assert.InRange(scene.stage.transform.position.x, 0.5f, 1.5f);

        // At 1.6 s the customer is still leaving, at x 1.5 to 1.7, and the face is unchanged, so
        // features are not swapped while the old customer is in view.
        Run(0.6f);
        Assert.Equal(CharacterStageManager.MovementState.MovingToExit, scene.stage.currentState);
        Assert.InRange(scene.stage.transform.position.x, 1.5f, 1.7f);
        Assert.Same(before[0], h.eyeRenderer.sprite);

        // By 2.6 s the next customer is walking in from the left. The mask is hidden, the eye
        // index is back to 6 with an empty layer, and the face sprites differ; 6 is the index with
        // no pick, as EvaluateMask(6, 6, 6) scoring 0 below shows.
        Run(1);
        Assert.Equal(CharacterStageManager.MovementState.MovingToMiddle, scene.stage.currentState);
        Assert.InRange(scene.stage.transform.position.x, -2.5f, -2f);
        Assert.False(mask.activeSelf);
        Assert.Equal(6, scene.maskSelector.currentEyeIndex);
        Assert.Null(scene.maskSelector.eyeLayer.sprite);
        Assert.NotEqual(before, renderers.Select(r => r.sprite).ToArray());

        // The new customer again reaches the middle and goes idle.
        Run(2.6f);
        Assert.Equal(CharacterStageManager.MovementState.Idle, scene.stage.currentState);
        Assert.Equal(0f, scene.stage.transform.position.x, 1e-2);
    }

    [Fact]
    public void OnlyTheFirstGameManagerDrivesTheFlow()
    {
        // Adds a second GameManager while the scene's manager already exists.
        GameManager second = new GameObject("SecondManager").AddComponent<GameManager>();
        Run(0.05f);
        Assert.Same(scene.gameManager, GameManager.Instance);
        // Assert.False on the component uses the engine Object's bool conversion, which is false
        // once the object is destroyed, so the duplicate removes itself and Instance keeps the
        // first manager.
        Assert.False(second);
    }

    [Fact]
    public void NextCustomerIsIgnoredWhileTheCustomerIsWalking()
    {
        Run(1);
        // This call comes 1 s in, while the customer is still walking in. It has no effect: at 3 s
        // the customer is idle in the middle, not leaving.
        scene.humans.TriggerNextHuman();
        Run(2);
        Assert.Equal(CharacterStageManager.MovementState.Idle, scene.stage.currentState);
        Assert.Equal(0f, scene.stage.transform.position.x, 1e-2);
    }

    [Fact]
    public void DialogueClicksFinishThenAdvanceTheRequestHoldsAndTheFarewellCannotBeSkipped()
    {
        Dialogue d = scene.dialogue;
        TextMeshProUGUI line = d.dialogueTextContentComponent;
        GameObject order = d.getOrderButtonController.orderButton;
        Run(2.7f);
        // At 2.7 s the first line is still being typed.
        Assert.NotEqual(d.lines[0], line.text);

        Do("click 800 500");
        Assert.Equal(d.lines[0], line.text);
        Assert.False(scene.sound.npcTalkSource.isPlaying);
        Do("click 800 500");
        Assert.StartsWith(line.text, d.lines[1]);
        Assert.NotEqual(d.lines[1], line.text);
        Assert.True(scene.sound.npcTalkSource.isPlaying);
        Assert.False(order.activeInHierarchy);

        // Once the request line finishes, the order button appears. A further click no longer
        // advances: after 30 frames the text is unchanged and the dialogue is still open.
        Run(6);
        Assert.Equal(d.lines[1], line.text);
        Assert.True(order.activeInHierarchy);
        Do("click 800 500");
        Run(0.5f);
        Assert.Equal(d.lines[1], line.text);
        Assert.True(d.gameObject.activeInHierarchy);

        // The farewell replaces the lines with one from endingLines, shows the mask and clears the
        // emotion type.
        d.TriggerFarewell();
        Run(0.2f);
        Assert.Equal(Dialogue.DialogueState.Farewell, d.currentState);
        Assert.Contains(d.lines[0], scene.data.endingLines);
        Assert.True(Obj("MaskForNPC").activeSelf);
        Assert.Equal("", d.currentEmotionsType);
        // During the farewell a click does not complete the line; only time does, and it is
        // finished 2 s later.
        Do("click 800 500");
        Assert.NotEqual(d.lines[0], line.text);
        Run(2);
        Assert.Equal(d.lines[0], line.text);
    }

    [Fact]
    public void SkippingTheRequestShowsTheOrderButtonAtOnceAndARepeatedGreetingIsIgnored()
    {
        Run(2.7f);
        string[] lines = scene.dialogue.lines;
        // A greeting triggered while one is already running keeps the same lines array, so the
        // request is not rerolled.
        scene.dialogue.TriggerGreetingWithRequest();
        Assert.Same(lines, scene.dialogue.lines);

        // Three clicks complete the greeting, advance to the request and complete it; the order
        // button then shows at once instead of waiting for the typing time.
        Do("click 800 500", "click 800 500", "click 800 500");
        Assert.Equal(lines[1], scene.dialogue.dialogueTextContentComponent.text);
        Assert.True(scene.dialogue.IsRequestShown);
        Assert.True(scene.dialogue.getOrderButtonController.orderButton.activeInHierarchy);
    }

    [Fact]
    public void RequestIsBuiltFromTheRolledPoolsAndEvaluateMaskScoresTheMatches()
    {
        DataAutoGenerator g = scene.generator;
        CustomerData d = scene.data;
        // Each pool array lists its phrase sets in index order 0 to 5, matching the target indexes
        // the generator rolls.
        string[][] emotions = { d.happyPhrases, d.angryPhrases, d.sadPhrases, d.shyPhrases, d.pokerFacePhrases, d.surprisedPhrases };
        string[][] quirks = { d.smartPhrases, d.outgoingPhrases, d.bravePhrases, d.confidentPhrases, d.downToEarthPhrases, d.crackedPhrases };
        string[][] statuses = { d.richPhrases, d.powerfulPhrases, d.honestPhrases, d.royaltyPhrases, d.goodRepPhrases, d.popularPhrases };

        string request = g.GenerateFullRequest();
        // The query builds every "emotion quirk status" join, with single spaces, from the pools
        // at the rolled indexes, and the request must be one of them.
        Assert.Contains(request, from e in emotions[g.targetEmotion] from q in quirks[g.targetQuirk] from s in statuses[g.targetStatus] select $"{e} {q} {s}");
        Assert.Equal(new[] { "Happy", "Angry", "Sad", "Shy", "PokerFace", "Surprised" }[g.targetEmotion], g.targetEmotionString);
        Assert.Equal(new[] { "Smart", "Outgoing", "Brave", "Confident", "DownToEarth", "Cracked" }[g.targetQuirk], g.targetQuirkString);
        Assert.Equal(new[] { "Rich", "Powerful", "Honest", "Royalty", "GoodReputation", "Popular" }[g.targetStatus], g.targetStatusString);

        // EvaluateMask counts the parts that match the targets: all three give 3; a quirk of 6
        // with the others matching gives 2; 6 for all parts gives 0.
        Assert.Equal(3, g.EvaluateMask(g.targetEmotion, g.targetQuirk, g.targetStatus));
        Assert.Equal(2, g.EvaluateMask(g.targetEmotion, 6, g.targetStatus));
        Assert.Equal(0, g.EvaluateMask(6, 6, 6));
    }

    [Fact]
    public void EmptyPoolsGiveAPlaceholder()
    {
        CustomerData d = scene.data;
        // With every emotion pool empty, the emotion slot becomes "..." and the request still
        // continues with a space and its quirk.
        d.happyPhrases = d.angryPhrases = d.sadPhrases = d.shyPhrases = d.pokerFacePhrases = d.surprisedPhrases = new string[0];
        Assert.StartsWith("... ", scene.generator.GenerateFullRequest());

        // With no names or lines, the greeting and farewell both show "...", while the speaker
        // name is left as the empty string rather than "...".
        d.names = d.startingLines = d.endingLines = new string[0];
        Run(3);
        Assert.Equal("...", scene.dialogue.lines[0]);
        Assert.Equal("...", scene.dialogue.dialogueTextContentComponent.text);
        Assert.Equal("", scene.dialogue.dialogueSpeakerNameTextComponent.text);
        scene.dialogue.TriggerFarewell();
        Run(2);
        Assert.Equal("...", scene.dialogue.dialogueTextContentComponent.text);
    }

    [Fact]
    public void ChoiceLabelsFollowTheSelectorAndNextWaitsForAPick()
    {
        Run(0.1f);
        MaskSelector m = scene.maskSelector;
        // Each entry gives a part's panel prefix and the label expected for choice 5. Surprised,
        // Cracked and Popular are index 5 of the emotion, quirk and status lists in the request
        // test, so eye, pattern and cosmetic map to those three.
        var parts = new (string part, string label5, System.Action<int> select, System.Func<int> index, SpriteRenderer layer, Sprite[] sprites)[]
        {
            ("Eye", "Surprised", m.SelectEye, () => m.currentEyeIndex, m.eyeLayer, m.eyeSprites),
            ("Pattern", "Cracked", m.SelectPattern, () => m.currentPatternIndex, m.patternLayer, m.patternSprites),
            ("Cosmetic", "Popular", m.SelectCosmetic, () => m.currentCosmeticIndex, m.cosmeticLayer, m.cosmeticSprites),
        };
        foreach (var p in parts)
        {
            // The pick of 2 is made before the panel opens; showing the panel clears it, back to
            // index 6 with the "Select" label.
            p.select(2);
            GameObject panel = Obj(p.part + "Selection");
            panel.SetActive(true);
            Run(0.05f);
            TextMeshProUGUI label = Obj(p.part + "Label").GetComponent<TextMeshProUGUI>();
            Assert.Equal(6, p.index());
            Assert.Equal("Select " + p.part, label.text);

            // Next without a pick does nothing: after 36 frames the panel is still open and the
            // slides have not moved from x = 0.
            Do($"press {p.part} Next");
            Run(0.6f);
            Assert.True(panel.activeSelf);
            Assert.Equal(0f, scene.slides.transform.position.x);

            // Picking 5 sets the label and puts sprite 5 of the part's set on its layer.
            Do($"press {p.part} 5");
            Run(0.05f);
            Assert.Equal(p.label5, label.text);
            Assert.Same(p.sprites[5], p.layer.sprite);
            panel.SetActive(false);
        }
    }
}
