/*
 * Drives one customer round as a chain of screens: order, eye choice, carving minigame, pattern
 * choice, painting, cosmetic choice, shooter game and results. Each ...ToNext method hides the
 * current screen, calls SlideController.SlideOnce and opens the next one, often after a short
 * WaitForSeconds, and sets the music pitch for that stage. The three mask steps refuse to advance
 * while that step's MaskSelector index is still 6. ResetToStart slides back, plays a farewell,
 * swaps in a new customer and clears satisfaction.
 */
using System.Collections;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Single shared instance set in Awake; a second GameManager destroys its own GameObject and
    /// leaves this one in place.
    /// </summary>
    public static GameManager Instance;

    [Header("Scenes")]
    [SerializeField] GameObject parentHumanObject;
    [SerializeField] GameObject dialoguePanel;
    [SerializeField] GameObject mask1Selection;
    [SerializeField] GameObject mask2Selection;
    [SerializeField] GameObject mask3Selection;
    [SerializeField] MaskSelector maskManager;

    [Header("Minigames")]
    [SerializeField] GameObject carvingMinigame;
    [SerializeField] CarvingMinigameManager carvingMinigameManager;
    [SerializeField] FocusVignette focusVignette;
    [SerializeField] GetOrderButtonController getOrderButtonController;
    [SerializeField] SlideController slideController;
    [SerializeField] GameFlow shooterGameManager;
    [SerializeField] GameObject shootingGameUI;
    [SerializeField] GameObject paintingGameUI;

    [Header("Results & Reset")]
    [SerializeField] ResultPageUI resultPageUI;
    [SerializeField] SatisfactionSystem satisfactionSystem;

    [SerializeField] Dialogue dialogue;
    [SerializeField] HumanSequenceManager humanSequenceManager;

    [Header("Music and Sound")]
    [SerializeField] SoundController soundController;

    [Header("Carve Quality System Active and inActive Text")]
    [SerializeField] CarveQualitySystem carveQualitySystem;
    void Awake()
    {
        if (Instance == null)
            Instance = this;
        else
            Destroy(gameObject);

        if (focusVignette == null)
            focusVignette = FindFirstObjectByType<FocusVignette>();
    }

    /// <summary>
    /// Puts the scene in its opening state: mask panels and shooter UI hidden, customer shown,
    /// order button and quality score text hidden. Unassigned panels are skipped, but the button
    /// controller and quality system must be assigned.
    /// </summary>
    void Start()
    {
        if (shootingGameUI != null)
        {
            shootingGameUI.SetActive(false);
        }

        if (mask1Selection != null)
        {
            mask1Selection.SetActive(false);
        }

        if (mask2Selection != null)
        {
            mask2Selection.SetActive(false);
        }

        if (mask3Selection != null)
        {
            mask3Selection.SetActive(false);
        }

        if (parentHumanObject != null)
        {
            parentHumanObject.SetActive(true);
        }

        // Hide the next button at the start
        getOrderButtonController.HideButton();

        //The carve quality score UI is inactive
        carveQualitySystem.DisableQualityScoreText();
    }

    /// <summary>
    /// Also called by ResetToStartRoutine to bring the order screen back.
    /// </summary>
    public void ShowTakeOrderScene()
    {
        if (parentHumanObject != null)
        {
            parentHumanObject.SetActive(true);
        }

        if (dialoguePanel != null)
        {
            dialoguePanel.SetActive(true);
        }

        Debug.Log("HAHA");

        // Hide the next button
        getOrderButtonController.HideButton();
    }

    public void HideTakeOrderScene()
    {
        if (parentHumanObject != null)
        {
            parentHumanObject.SetActive(false);
        }

        if (dialoguePanel != null)
        {
            dialoguePanel.SetActive(false);
        }
    }

    public void ShowMask1Selection()
    {
        StartCoroutine(ShowMaskSelectionCoroutine(mask1Selection, "Carve Mask Selection 1 shown!"));
    }

    public void ShowMask2Selection()
    {
        StartCoroutine(ShowMaskSelectionCoroutine(mask2Selection, "Carve Mask Selection 2 shown!"));
    }

    public void ShowMask3Selection()
    {
        StartCoroutine(ShowMaskSelectionCoroutine(mask3Selection, "Carve Mask Selection 3 shown!"));
    }

    /// <summary>
    /// Shared by the three Show methods: after half a second of scaled time it activates the panel
    /// and plays its BounceEffect if it has one; a null panel just ends the coroutine after the
    /// wait.
    /// </summary>
    IEnumerator ShowMaskSelectionCoroutine(GameObject maskSelection, string logMessage)
    {
        yield return new WaitForSeconds(0.5f); // Wait for half a second

        if (maskSelection != null)
        {
            maskSelection.SetActive(true);

            BounceEffect bounce = maskSelection.GetComponent<BounceEffect>();

            if (bounce != null)
            {
                bounce.Bounce();
            }

            Debug.Log(logMessage);
        }
    }

    public void HideMask1Selection()
    {
        if (mask1Selection != null)
        {
            mask1Selection.SetActive(false);
            Debug.Log("Carve Mask Selection 1 hidden!");
        }
    }

    public void HideMask2Selection()
    {
        if (mask2Selection != null)
        {
            mask2Selection.SetActive(false);
            Debug.Log("Carve Mask Selection 2 hidden!");
        }
    }

    public void HideMask3Selection()
    {
        if (mask3Selection != null)
        {
            mask3Selection.SetActive(false);
            Debug.Log("Carve Mask Selection 3 hidden!");
        }
    }

    /// <summary>
    /// First transition, from the order screen to the eye panel; the panel appears half a second
    /// later, while the slide is running.
    /// </summary>
    public void orderToNext()
    {
        getOrderButtonController.HideButton();
        HideTakeOrderScene();
        slideController.SlideOnce();
        ShowMask1Selection();
    }

    /// <summary>
    /// Stays on the eye panel while currentEyeIndex is 6; otherwise resets and opens the carving
    /// minigame, lowers the pitch and turns on the vignette and the quality score text.
    /// </summary>
    public void mask1ToNext()
    {
        if (maskManager.currentEyeIndex == 6)
        {
            return; // Do nothing if no variant is equipped
        }
        HideMask1Selection();
        slideController.SlideOnce();

        carvingMinigameManager.ResetMinigame();
        carvingMinigame.SetActive(true);
        soundController.ChangePitch(-0.47f);

        if (focusVignette != null)
        {
            focusVignette.ShowVignette();
        }

        Debug.Log("Carving minigame started!");

        //The carve quality score UI is active
        carveQualitySystem.EnableQualityScoreText();
    }

    /// <summary>
    /// The quality text is hidden and the cha-ching plays at once, while the slide and the pattern
    /// panel wait delayTime seconds inside CarvingToNextCoroutine.
    /// </summary>
    public void carvingToNext(float delayTime)
    {
        StartCoroutine(CarvingToNextCoroutine(delayTime));

        //The carve quality score UI is inactive
        carveQualitySystem.DisableQualityScoreText();
        soundController.PlayChaChing();
    }

    IEnumerator CarvingToNextCoroutine(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        slideController.SlideOnce();
        ShowMask2Selection();
        soundController.ChangePitch(1);
    }

    /// <summary>
    /// Same guard as mask1ToNext, on currentPatternIndex; painting opens half a second after the
    /// slide starts, matching slideDuration's default of 0.5.
    /// </summary>
    public void mask2ToNext()
    {
        if (maskManager.currentPatternIndex == 6)
        {
            return; // Do nothing if no variant is equipped
        }
        HideMask2Selection();
        slideController.SlideOnce();
        StartCoroutine(PaintingGameCoroutine(0.5f));
    }
    
    IEnumerator PaintingGameCoroutine(float delayTime) {
        yield return new WaitForSeconds(delayTime);
        soundController.ChangePitch(0.57f);
        if (paintingGameUI != null)
        {
            paintingGameUI.SetActive(true);
        }
    }

    public void paintingToNext()
    {
        slideController.SlideOnce();
        paintingGameUI.SetActive(false);

        soundController.PlayChaChing();
        ShowMask3Selection();
        soundController.ChangePitch(1);
    }

    /// <summary>
    /// Requires a cosmetic choice (index not 6), then starts the shooter game and shows its UI in
    /// the same frame as the slide.
    /// </summary>
    public void mask3ToNext()
    {
        if (maskManager.currentCosmeticIndex == 6)
        {
            return; // Do nothing if no variant is equipped
        }
        HideMask3Selection();
        slideController.SlideOnce();
        shooterGameManager.startShooterGame();
        shootingGameUI.SetActive(true);
        soundController.ChangePitch(1.2f);
    }

    /// <summary>
    /// The cha-ching plays immediately; the shooter UI is hidden and the results shown only after
    /// delayTime.
    /// </summary>
    public void shootingToNext(float delayTime)
    {
        StartCoroutine(ShootingToNextCoroutine(delayTime));
        soundController.PlayChaChing();
    }

    IEnumerator ShootingToNextCoroutine(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        shootingGameUI.SetActive(false);
        // Counting SlideOnce calls from orderToNext, this is the seventh; with maxSlides at its
        // default of 6 it lerps the view back home instead of moving left. Calls made while a
        // slide is still running are ignored.
        slideController.SlideOnce();
        soundController.ChangePitch(1);
        showResultUI();
    }

    /// <summary>
    /// Satisfaction is calculated immediately, half a second before the yay sound and the results
    /// page.
    /// </summary>
    public void showResultUI()
    {
        if (satisfactionSystem != null)
        {
            satisfactionSystem.CalculateSatisfaction();
        }

        StartCoroutine(ShowResultsCoroutine(0.5f));
    }

    IEnumerator ShowResultsCoroutine(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        soundController.PlayYay();
        if (resultPageUI != null)
        {
            resultPageUI.ShowResults();
        }
    }

    public void ResetToStart()
    {
        StartCoroutine(ResetToStartRoutine());
    }

    /// <summary>
    /// Each stage waits for the one before: the view slides home over slideDuration (the wait
    /// happens even if ResetToStart was ignored), the farewell gets 2 seconds, and the customer
    /// swap gets 2 more before satisfaction resets.
    /// </summary>
    IEnumerator ResetToStartRoutine()
    {
        if (resultPageUI != null)
        {
            resultPageUI.HideResults();
        }

        if (slideController != null)
        {
            slideController.ResetToStart();
            yield return new WaitForSeconds(slideController.slideDuration);
        }

        if (dialogue != null)
        {
            dialogue.gameObject.SetActive(false);
        }

        ShowTakeOrderScene();

        if (dialogue != null)
        {
            dialogue.TriggerFarewell();
            yield return new WaitForSeconds(2f);
            dialogue.gameObject.SetActive(false);
        }

        if (humanSequenceManager != null)
        {
            // Ignored by HumanSequenceManager unless the current customer is standing idle.
            humanSequenceManager.TriggerNextHuman();
            // Gives the swap routine time to walk the old customer out (it waits at least 1.5 s,
            // until the exit walk ends) before satisfaction is reset.
            yield return new WaitForSeconds(2f);
        }

        if (satisfactionSystem != null)
        {
            satisfactionSystem.ResetForNewCustomer();
        }

        Debug.Log("Game reset to start with new customer");
    }
}
