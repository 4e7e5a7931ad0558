/*
 * Runs the later shop stages and the screen plumbing. The tests cover mask painting with its paint
 * supply and coverage check, the shooting target, the results and satisfaction score, the sliding
 * strip of stages, sprite and stage fitting, music pitch and the panel bounce. The painting tests
 * use ShopTest's Stroke, PaintDetectionArea and HoldForCheck. These draw rows across the 128 by
 * 128 screen area from x 736 to 864 and y 440 to 560, then hold the pointer still for a coverage
 * check.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StageTests : ShopTest
{
    /// <summary>
    /// Opens the painting UI and waits three frames so the painter is set up before the test uses
    /// it.
    /// </summary>
    MaskPainter StartPainting()
    {
        Obj("PaintingUI").SetActive(true);
        Run(0.05f);
        return scene.painter;
    }

    [Fact]
    public void PaintingMarksTheTextureUsesPaintCountsCoverageAndUnlocksSubmitAt80Percent()
    {
        MaskPainter p = StartPainting();
        Texture2D texture = (Texture2D)p.drawImage.texture;
        // One stroke at screen y 500 paints texture pixels (512, 512) and (640, 512), leaves (512,
        // 300) transparent and uses some of the paint supply.
        Stroke(500);
        Assert.Equal(p.drawColor, texture.GetPixel(512, 512));
        Assert.Equal(p.drawColor, texture.GetPixel(640, 512));
        Assert.Equal(0f, texture.GetPixel(512, 300).a);
        Assert.InRange(p.energySlider.value, 0.8f, 0.99f);

        // Ten of the sixteen rows give 69% coverage, under the 80% needed, so submit stays locked.
        for (int row = 0; row < 10; row++) Stroke(440 + row * 8);
        HoldForCheck();
        Assert.Equal("69%", p.percentageText.text);
        Assert.False(p.submitbtn.interactable);

        // Painting all sixteen rows gives "100%  Success!" (with two spaces) and unlocks submit in
        // its enabled colour.
        PaintDetectionArea();
        Assert.Equal("100%  Success!", p.percentageText.text);
        Assert.True(p.submitbtn.interactable);
        Assert.Equal(p.enabledcolor, p.submitbtnimg.color);

        // ResetRound clears the texture, refills the paint to 1, shows 0% and locks submit again.
        p.ResetRound();
        Assert.Equal(0f, texture.GetPixel(512, 512).a);
        Assert.Equal(1f, p.energySlider.value);
        Assert.Equal("0%", p.percentageText.text);
        Assert.False(p.submitbtn.interactable);
    }

    [Fact]
    public void RunningOutOfPaintStopsDrawingAndUnlocksSubmit()
    {
        // maxEnergy is set before the UI opens so the painter starts with only 3; one stroke
        // empties it, and running out unlocks submit even without enough coverage.
        scene.painter.maxEnergy = 3;
        MaskPainter p = StartPainting();
        Stroke(500);
        Assert.True(p.submitbtn.interactable);
        Assert.EndsWith("Out of paint!", p.percentageText.text);
        Assert.Equal(0f, p.energySlider.value);

        // Once the paint is gone, a further stroke leaves its pixels transparent.
        Stroke(440);
        Assert.Equal(0f, ((Texture2D)p.drawImage.texture).GetPixel(512, 392).a);
    }

    [Fact]
    public void PaintingFollowsTheTextureSizeSetOnThePainter()
    {
        // With a 512 texture, the same screen strokes still reach 100%, so the coverage check
        // follows the texture size.
        scene.painter.textureSize = 512;
        MaskPainter p = StartPainting();
        Assert.Equal(512, p.drawImage.texture.width);
        PaintDetectionArea();
        Assert.Equal("100%  Success!", p.percentageText.text);
    }

    [Fact]
    public void ShootingCountsHitsOnTheTargetNotMissesAndTheLastHitMovesOn()
    {
        StartPainting();
        Obj("PaintingUI").SetActive(false);
        GameFlow flow = scene.shooting;
        GameObject ui = Obj("ShootingUI");
        // The shooting game is started and its UI shown by hand; the count reads 0 of 5 goals.
        flow.startShooterGame();
        ui.SetActive(true);
        Assert.Equal("Hits: 0 / 5", flow.hitsText.text);

        // A click far from the target is not counted.
        Do("click 100 100");
        Assert.Equal("Hits: 0 / 5", flow.hitsText.text);
        string output = "";
        for (int i = 1; i <= 5; i++)
        {
            // Each target lies within x 200 to 1400 and y 150 to 850. A click on it counts one
            // hit, and the target moves after every hit but the fifth. FormattableString.Invariant
            // keeps a '.' decimal point in the command whatever the culture.
            Vector3 t = flow.target.position;
            Assert.InRange(t.x, 200, 1400);
            Assert.InRange(t.y, 150, 850);
            output += Output(() => Do(FormattableString.Invariant($"click {t.x} {t.y}")));
            Assert.Equal($"Hits: {i} / 5", flow.hitsText.text);
            if (i < 5) Assert.NotEqual(t, flow.target.position);
        }
        Assert.Contains("[audio] Effects: one-shot cha-ching", output);

        Vector3 last = flow.target.position;
        // A sixth click on the last target does not raise the count past 5, and 66 frames later
        // the shooting UI is closed.
        Do(FormattableString.Invariant($"click {last.x} {last.y}"));
        Assert.Equal("Hits: 5 / 5", flow.hitsText.text);
        Run(1.1f);
        Assert.False(ui.activeSelf);
    }

    [Fact]
    public void ResultsShowTheSatisfactionFromItsThreePartsAndResetForTheNextCustomer()
    {
        MaskPainter p = StartPainting();
        PaintDetectionArea();
        // Quality 100 - 40 gives a carve score of 0.6. Eye 1 and pattern 2 match the targets but
        // cosmetic 0 does not, giving a request score of 2/3.
        scene.quality.DeductQuality(40);
        DataAutoGenerator g = scene.generator;
        g.targetEmotion = 1;
        g.targetQuirk = 2;
        g.targetStatus = 3;
        scene.maskSelector.SelectEye(1);
        scene.maskSelector.SelectPattern(2);
        scene.maskSelector.SelectCosmetic(0);

        string output = Output(() => { scene.gameManager.showResultUI(); Run(0.6f); });
        SatisfactionSystem s = scene.satisfaction;
        Assert.Equal(2 / 3f, s.requestScore, 1e-5);
        Assert.Equal(0.6f, s.carveScore, 1e-5);
        Assert.Equal(1f, s.paintScore);
        // Satisfaction averages the three scores and scales by 100: (0.667 + 0.6 + 1) / 3 * 100 =
        // 75.56. The text shows 76%, and 66.67 shows as 67%, so the display rounds rather than
        // truncates.
        Assert.Equal((2 / 3f + 0.6f + 1f) / 3f * 100f, s.satisfaction, 1e-3);
        Assert.Equal("Satisfaction: 76%\nRequest: 67%\nCarving: 60%\nPainting: 100%", scene.results.resultText.text);
        Assert.True(scene.results.resultPanel.activeInHierarchy);
        Assert.Contains("[audio] Effects: one-shot yay", output);

        // ResetForNewCustomer also returns carve quality to 100 and paint quality to 0, so one
        // call resets the other systems too.
        s.ResetForNewCustomer();
        Assert.Equal(0f, s.satisfaction);
        Assert.Equal(0f, s.requestScore);
        Assert.Equal(100, scene.quality.quality);
        Assert.Equal(0f, p.GetPaintQuality01());
        scene.results.HideResults();
        Assert.False(scene.results.resultPanel.activeSelf);
    }

    [Fact]
    public void EachSlideMovesOneViewWidthWithBlurAndZoomTheSeventhReturnsAndResetToStartGoesBack()
    {
        Run(0.1f);
        SlideController slides = scene.slides;
        Transform root = slides.transform;
        Camera cam = Camera.main;
        Image blur = Obj("SpeedBlur").GetComponent<Image>();

        // Fifteen frames into a slide the strip is between x -15 and -1, the blur is strong and
        // the camera has zoomed in. After 33 frames the strip is at -16, and after another 60 the
        // blur and zoom are gone.
        slides.SlideOnce();
        Run(0.25f);
        Assert.InRange(root.position.x, -15f, -1f);
        Assert.True(blur.color.a > 0.3f);
        Assert.True(cam.orthographicSize < 4.5f);
        Run(0.3f);
        Assert.Equal(-16f, root.position.x, 1e-3);
        Run(1);
        Assert.True(blur.color.a < 0.05f);
        Assert.True(cam.orthographicSize > 4.9f);

        // Slides 2 to 6 each move one width further, to -16 * i; the seventh returns the strip to
        // 0.
        for (int i = 2; i <= 6; i++)
        {
            slides.SlideOnce();
            Run(0.6f);
            Assert.Equal(-16f * i, root.position.x, 1e-3);
        }
        slides.SlideOnce();
        Run(0.6f);
        Assert.Equal(0f, root.position.x, 1e-3);

        // Two calls in a row move only one width, so a slide asked for during a slide is dropped.
        // ResetToStart also restarts the count, so the next slide lands at -16 again.
        slides.SlideOnce();
        slides.SlideOnce();
        Run(0.6f);
        Assert.Equal(-16f, root.position.x, 1e-3);
        slides.SlideOnce();
        Run(0.6f);
        slides.ResetToStart();
        Run(0.6f);
        Assert.Equal(0f, root.position.x, 1e-3);
        slides.SlideOnce();
        Run(0.6f);
        Assert.Equal(-16f, root.position.x, 1e-3);
    }

    [Fact]
    public void BackgroundSpritesAndPanelsFitTheView()
    {
        Run(0.05f);
        // The Background is scaled to 16 by 10, the view's size in world units.
        Assert.Equal(new Vector3(16, 10, 1), Obj("Background").transform.localScale);
        Assert.Equal(new Vector3(10, 10, 1), Obj("Backdrop").transform.localScale);

        SpriteAutoFit fit = Obj("Backdrop").GetComponent<SpriteAutoFit>();
        // For the 4 by 2 sprite the width ratio is 16 / 4 = 4 and the height ratio is 10 / 2 = 5.
        // Keeping the aspect uses the smaller ratio to fit and the larger to fill; FitWidth and
        // FitHeight use their own ratio, and stretch uses both whatever the aspect flag says.
        fit.GetComponent<SpriteRenderer>().sprite = new Sprite("wide", 4, 2);
        var cases = new (SpriteAutoFit.FitMode mode, bool keepAspect, float x, float y)[]
        {
            (SpriteAutoFit.FitMode.FitToScreen, true, 4, 4), (SpriteAutoFit.FitMode.FitToScreen, false, 4, 5),
            (SpriteAutoFit.FitMode.FillScreen, true, 5, 5), (SpriteAutoFit.FitMode.FitWidth, true, 4, 4),
            (SpriteAutoFit.FitMode.FitHeight, true, 5, 5), (SpriteAutoFit.FitMode.StretchToScreen, true, 4, 5),
        };
        foreach (var c in cases)
        {
            ShopScene.Wire(fit, "fitMode", c.mode);
            ShopScene.Wire(fit, "maintainAspectRatio", c.keepAspect);
            fit.FitSprite();
            Assert.Equal(new Vector3(c.x, c.y, 1), fit.transform.localScale);
        }
        // Filling would give 5 on both axes, but maxScale caps it at 3.
        ShopScene.Wire(fit, "fitMode", SpriteAutoFit.FitMode.FillScreen);
        ShopScene.Wire(fit, "useScaleLimits", true);
        ShopScene.Wire(fit, "maxScale", 3f);
        fit.FitSprite();
        Assert.Equal(new Vector3(3, 3, 1), fit.transform.localScale);

        // Stages are spaced one view width apart: EyeStage at 16 and ShootingStage at 96, six
        // widths. On a 2000 by 1000 screen, with the view still 10 high, the width becomes 20 and
        // EyeStage moves to 20.
        Assert.Equal(16f, Obj("EyeStage").transform.position.x);
        Assert.Equal(96f, Obj("ShootingStage").transform.position.x);
        EngineStandIn.Host.SetScreen(2000, 1000);
        Run(0.05f);
        Assert.Equal(20f, Obj("EyeStage").transform.position.x);
    }

    [Fact]
    public void SoundTalksWhileTypingAndTheCarvingStageLowersThePitchUntilTheChaChing()
    {
        // The talk sound plays while the greeting types at 2.7 s and has stopped by 3.7 s.
        Run(2.7f);
        Assert.True(scene.sound.npcTalkSource.isPlaying);
        Run(1);
        Assert.False(scene.sound.npcTalkSource.isPlaying);

        StartStraightCarving();
        // The carving stage drops music pitch to -0.47. The win plays the cha-ching within 6
        // frames, and 2.7 s later pitch is back to 1.
        Assert.Equal(-0.47f, scene.sound.musicSource.pitch);
        scene.pen.transform.position = new Vector3(6.5f, 0, 0);
        Assert.Contains("[audio] Effects: one-shot cha-ching", Output(() => Run(0.1f)));
        Run(2.6f);
        Assert.Equal(1f, scene.sound.musicSource.pitch);
    }

    [Fact]
    public void SelectionPanelBouncesAboveItsRestScaleAndSettles()
    {
        Run(0.05f);
        GameObject panel = Obj("EyeSelection");
        // Showing the eye panel bounces it: after 36 frames its scale overshoots to 1.01 to 1.15,
        // and 18 frames later it is exactly one.
        scene.gameManager.ShowMask1Selection();
        Run(0.55f);
        Assert.True(panel.activeSelf);
        Assert.InRange(panel.transform.localScale.x, 1.01f, 1.15f);
        Run(0.3f);
        Assert.Equal(Vector3.one, panel.transform.localScale);

        BounceEffect bounce = panel.GetComponent<BounceEffect>();
        // A second Bounce during one already running sets the scale to 1.15 straight away, before
        // any frame runs.
        bounce.Bounce();
        Run(0.1f);
        bounce.Bounce();
        Assert.Equal(1.15f, panel.transform.localScale.x, 1e-5);
    }
}
