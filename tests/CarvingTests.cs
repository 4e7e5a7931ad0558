/*
 * Runs the carving stage of the shop scene that ShopTest builds anew for each test. The tests
 * cover the maze generator's chain of cells, the pen's movement and wall contacts, the
 * carve-quality score, and the vignette and fade that follow a win. Most tests first call
 * StartStraightCarving, which zeroes jitter and wiggle and pins the start and end rows to 0,
 * giving a straight tunnel along y = 0 from x = -7 to x = 7. They then drive the scene with Do
 * commands such as axis and shift. Each Run advances whole frames at 60 per second.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using Xunit;

public class CarvingTests : ShopTest
{
    /// <summary>
    /// Lists the maze's MazeCell children by child index; the first test expects index 0 to be
    /// Segment_0 and the last to be GOAL_CELL, so it treats this order as the walk from start to
    /// goal.
    /// </summary>
    List<MazeCell> Cells() => Enumerable.Range(0, scene.maze.transform.childCount)
        .Select(i => scene.maze.transform.GetChild(i).GetComponent<MazeCell>()).ToList();

    [Fact]
    public void MazeIsAConnectedTunnelToTheGoalAndDeleteMazeClearsIt()
    {
        Run(0.1f);
        scene.maze.GenerateMaze();
        List<MazeCell> cells = Cells();
        Vector2Int start = scene.maze.getActualStart();
        Assert.Equal(new Vector3(-7, start.y, 0), cells[0].transform.position);
        Assert.Equal("Segment_0", cells[0].name);
        Assert.Equal("GOAL_CELL", cells[cells.Count - 1].name);
        Assert.Equal(7f, cells[cells.Count - 1].transform.position.x);
        // Counting distinct 2D positions against the cell count checks that no square is used
        // twice, so the tunnel does not cross itself.
        Assert.Equal(cells.Count, cells.Select(c => (Vector2)c.transform.position).Distinct().Count());
        for (int i = 1; i < cells.Count; i++)
        {
            // Each step must change x or y by exactly 1 and not both, so |dx| + |dy| is 1; for
            // example, (-7, 0) to (-6, 0) gives 1, while a diagonal step gives 2.
            Vector2 step = cells[i].transform.position - cells[i - 1].transform.position;
            Assert.Equal(1f, Mathf.Abs(step.x) + Mathf.Abs(step.y));
            (GameObject from, GameObject to) = step.x > 0 ? (cells[i - 1].rightWall, cells[i].leftWall)
                : step.x < 0 ? (cells[i - 1].leftWall, cells[i].rightWall)
                : step.y > 0 ? (cells[i - 1].topWall, cells[i].bottomWall)
                : (cells[i - 1].bottomWall, cells[i].topWall);
            // Both walls on the shared edge must be off; for a step right, those are the earlier
            // cell's right wall and the later cell's left wall.
            Assert.False(from.activeSelf);
            Assert.False(to.activeSelf);
        }
        // The entrance stays closed: the first cell's left wall is still active.
        Assert.True(cells[0].leftWall.activeSelf);

        // After DeleteMaze no child is left, and generating again yields exactly one GOAL_CELL, so
        // no cells from the earlier maze remain.
        scene.maze.DeleteMaze();
        Assert.Equal(0, scene.maze.transform.childCount);
        scene.maze.GenerateMaze();
        Assert.Single(Cells(), c => c.name == "GOAL_CELL");
    }

    [Fact]
    public void MazeWithNoPathToTheEndSpawnsNothingAndCellsColourWhenTouched()
    {
        // With endX at 9 the generator finds no path, and the assertion expects no cells at all
        // rather than a partial tunnel.
        scene.maze.endX = 9;
        scene.maze.GenerateMaze();
        Assert.Equal(0, scene.maze.transform.childCount);

        // A loose cell from the prefab, outside the maze, lets the colour rules be checked on
        // their own: green as goal, gold once touched.
        MazeCell goal = Object.Instantiate(scene.maze.cellPrefab, Vector3.zero, Quaternion.identity, null).GetComponent<MazeCell>();
        goal.SetAsGoal();
        Assert.Equal(Color.green, goal.cellBackground.color);
        goal.MarkAsTouched();
        Assert.Equal(Color.gold, goal.cellBackground.color);
        Assert.True(goal.HasBeenTouched());
    }

    [Fact]
    public void PenMovesWithTheAxesBouncesOffWallsAndReachingTheGoalMovesOn()
    {
        PenController pen = scene.pen;
        Run(0.1f);
        // Before carving starts the pen is hidden and its physics body is not simulated.
        Assert.False(pen.GetComponentInChildren<SpriteRenderer>().enabled);
        Assert.False(pen.GetComponent<Rigidbody2D>().simulated);
        StartStraightCarving();
        CarveQualitySystem quality = scene.quality;
        Assert.Equal(new Vector3(-7, 0, 0), pen.transform.position);
        Assert.True(quality.qualityScoreForCarving.gameObject.activeInHierarchy);

        // Pushing right for 30 frames moves the pen 2.2 to 2.7 units from x = -7, about 4.4 to 5.4
        // units a second, and free travel down the open tunnel costs no quality.
        Do("axis 1 0");
        Run(0.5f);
        Assert.InRange(pen.transform.position.x, -4.8f, -4.3f);
        Assert.Equal(100, quality.quality);

        // With shift held for 60 frames the pen covers only 2.7 to 3.3 units, and quality falls to
        // between 97 and 99.
        Do("shift on");
        float x = pen.transform.position.x;
        Run(1);
        Assert.InRange(pen.transform.position.x - x, 2.7f, 3.3f);
        Assert.InRange(quality.quality, 97, 99);
        Do("shift off");

        // Pushing up into the tunnel's top wall bounces the pen within 6 frames: its vertical
        // velocity is already negative and y is still under 0.3.
        Do("axis 0 1");
        Run(0.1f);
        Assert.True(pen.GetComponent<Rigidbody2D>().linearVelocity.y < 0);
        Assert.InRange(pen.transform.position.y, 0f, 0.3f);

        int before = quality.quality;
        Do("axis 1 0");
        Run(0.2f);
        // The pen is placed at y = 0.3 while the right input is still held; it loses quality but
        // keeps that height within 0.001 for 30 frames. The next test shows the push back toward
        // the centre only with no input.
        pen.transform.position = new Vector3(-3, 0.3f, 0);
        Run(0.5f);
        Assert.True(quality.quality < before);
        Assert.Equal(0.3f, pen.transform.position.y, 1e-3);

        // Placing the pen at x = 6.5 counts as reaching the goal: within 6 frames the pen is
        // disabled, the manager records the win and the quality readout is hidden.
        pen.transform.position = new Vector3(6.5f, 0, 0);
        Run(0.1f);
        Assert.False(pen.enabled);
        Assert.True(Obj("CarvingMinigame").GetComponent<CarvingMinigameManager>().hasWon);
        Assert.False(quality.qualityScoreForCarving.gameObject.activeInHierarchy);
        // After 186 more frames the flow has moved on: the pattern panel is active and the slides
        // rest at x = -48, three view widths of 16.
        Run(3.1f);
        Assert.True(Obj("PatternSelection").activeSelf);
        Assert.Equal(-48f, scene.slides.transform.position.x, 1e-3);
    }

    [Fact]
    public void TouchedCellsTurnWhiteAndAHeadOnHitWithoutInputPushesThePenOut()
    {
        StartStraightCarving();
        Do("axis 1 0");
        Run(0.5f);
        // After 30 frames moving right, the pen has passed Segment_1, which is now white, while
        // Segment_5 further on is still gray.
        Assert.Equal(Color.white, Obj("Segment_1").GetComponent<SpriteRenderer>().color);
        Assert.Equal(Color.gray, Obj("Segment_5").GetComponent<SpriteRenderer>().color);

        Do("axis 0 0");
        Run(0.05f);
        // With no input, a pen placed at y = 0.32 against the top wall is given a velocity of
        // exactly (0, -6), straight down into the tunnel.
        scene.pen.transform.position = new Vector3(-3, 0.32f, 0);
        Run(0.05f);
        Assert.Equal(new Vector2(0, -6), scene.pen.GetComponent<Rigidbody2D>().linearVelocity);
    }

    [Fact]
    public void CarveQualityDeductsDownToItsFloorIgnoresNegativesResetsAndShowsAPercentage()
    {
        CarveQualitySystem q = scene.quality;
        // The negative deduction is ignored rather than adding 5 back, so 100 - 30 leaves 70 and
        // GetQualityScore gives 0.7; three frames later the readout shows 70%.
        q.DeductQuality(30);
        q.DeductQuality(-5);
        Assert.Equal(70, q.quality);
        Assert.Equal(0.7f, q.GetQualityScore(), 1e-6);
        Run(0.05f);
        Assert.Equal("Current Mask Quality: 70%", q.qualityScoreForCarving.text);

        // Deducting 500 stops at the floor of 0, and ResetQuality restores 100.
        q.DeductQuality(500);
        Assert.Equal(0, q.quality);
        q.ResetQuality();
        Assert.Equal(100, q.quality);
    }

    [Fact]
    public void VignetteFollowsThePenFadesInWhenShownAndOutOnTheWin()
    {
        StartStraightCarving();
        Assert.True(scene.vignette.postProcessVolume.profile.TryGet(out Vignette v));
        // Starting the carving turns on the intensity override, and intensity then rises: between
        // 0.5 and 0.95 after 12 frames, then exactly 1 after 30.
        Assert.True(v.intensity.overrideState);
        Run(0.2f);
        Assert.InRange(v.intensity.value, 0.5f, 0.95f);
        Run(0.3f);
        Assert.Equal(1f, v.intensity.value);
        // The vignette centre is the pen's viewport position, so the effect follows the pen.
        Assert.Equal((Vector2)Camera.main.WorldToViewportPoint(scene.pen.transform.position), v.center.value);

        Do("shift on");
        Run(2);
        // Two seconds with shift held bring smoothness into the range 0.7 to 0.8.
        Assert.InRange(v.smoothness.value, 0.7f, 0.8f);

        scene.pen.transform.position = new Vector3(6.5f, 0, 0);
        Run(0.5f);
        // After the win, intensity fades: it is partway down after 30 frames and at 0 after 126.
        // The centre stays at the viewport point where the pen won.
        Assert.InRange(v.intensity.value, 0.01f, 0.9f);
        Run(1.6f);
        Assert.Equal(0f, v.intensity.value);
        Assert.Equal((Vector2)Camera.main.WorldToViewportPoint(new Vector3(6.5f, 0, 0)), v.center.value);
    }

    [Fact]
    public void WinningFadesTheMazeOut()
    {
        StartStraightCarving();
        scene.pen.transform.position = new Vector3(6.5f, 0, 0);
        Run(0.8f);
        // The maze fades after the win: after 48 frames a cell is partly transparent, and after 96
        // every cell's background alpha is 0.
        float alpha = Obj("Segment_3").GetComponent<SpriteRenderer>().color.a;
        Assert.InRange(alpha, 0.1f, 0.9f);
        Run(0.8f);
        Assert.All(Cells(), c => Assert.Equal(0f, c.cellBackground.color.a));
    }
}
