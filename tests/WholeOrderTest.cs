/*
 * Runs one customer through the whole shop loop in a single scripted test: carving, pattern
 * choice, painting, cosmetic choice, shooting, results, then the hand-off to the next customer. Do
 * commands press buttons, move the axis or wait, and each stage is then checked through scene
 * objects and the music pitch, which differs per stage.
 */
using System;
using UnityEngine;
using Xunit;

public class WholeOrderTest : ShopTest
{
    [Fact]
    public void OneCustomerFromWalkingInToTheResultsAndOnToTheNext()
    {
        AudioSource music = scene.sound.musicSource;
        StartStraightCarving();
        Assert.Equal(-0.47f, music.pitch);

        // Holding the axis for 3.5 seconds, releasing it and waiting 2.6 more ends carving and
        // brings up pattern selection.
        Do("axis 1 0", "wait 3.5", "axis 0 0", "wait 2.6");
        Assert.True(Obj("PatternSelection").activeSelf);
        Assert.Equal(1f, music.pitch);

        Do("press Pattern 2", "press Pattern Next", "wait 1");
        Assert.True(Obj("PaintingUI").activeSelf);
        Assert.Equal(0.57f, music.pitch);
        PaintDetectionArea();
        Do("press Submit", "wait 1");
        Assert.True(Obj("CosmeticSelection").activeSelf);
        Assert.Equal(1f, music.pitch);

        Do("press Cosmetic 3", "press Cosmetic Next");
        Assert.Equal(1.2f, music.pitch);
        for (int i = 0; i < 5; i++)
        {
            // The target position is read again before each of the five clicks.
            Vector3 t = scene.shooting.target.position;
            Do(FormattableString.Invariant($"click {t.x} {t.y}"));
        }
        Do("wait 2");
        Assert.True(scene.results.resultPanel.activeInHierarchy);
        Assert.StartsWith("Satisfaction: ", scene.results.resultText.text);
        Assert.InRange(scene.satisfaction.satisfaction, 60f, 100f);
        Assert.Equal(0f, scene.slides.transform.position.x, 1e-3);
        Assert.Equal(1f, music.pitch);

        Do("press Next Customer", "wait 1");
        Assert.False(scene.results.resultPanel.activeSelf);
        Assert.Equal(Dialogue.DialogueState.Farewell, scene.dialogue.currentState);
        Assert.True(Obj("MaskForNPC").activeInHierarchy);
        // The mask still shows pattern 2, chosen earlier, during the farewell.
        Assert.Same(scene.maskSelector.patternSprites[2], scene.maskSelector.patternLayer.sprite);

        Do("wait 7");
        Assert.Equal(Dialogue.DialogueState.GreetingWithRequest, scene.dialogue.currentState);
        Assert.Equal(CharacterStageManager.MovementState.Idle, scene.stage.currentState);
        // After seven seconds the next customer is greeted and the state is reset.
        Assert.Equal(6, scene.maskSelector.currentPatternIndex);
        Assert.Null(scene.maskSelector.patternLayer.sprite);
        Assert.False(Obj("MaskForNPC").activeSelf);
        Assert.Equal(0f, scene.satisfaction.satisfaction);
        Assert.Equal(100, scene.quality.quality);
    }
}
