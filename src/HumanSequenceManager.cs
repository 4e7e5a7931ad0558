/*
 * Runs the customer cycle on the same GameObject as CharacterStageManager: it draws a random
 * sprite for each of seven face and clothing layers, hides the NPC mask and walks the character
 * from the left entrance to the middle. TriggerNextHuman, called during GameManager's reset, walks
 * the current customer out to the right, waits until the exit ends, then rerolls the look, resets
 * the mask and walks a new customer in.
 */
using System.Collections;
using UnityEngine;

public class HumanSequenceManager : MonoBehaviour
{
    public enum HumanIsFreeToGoState { NotFreeToGo, FreeToGo }

    [Header("Sprite Renderers")]
    public Transform bodyGFX;
    public SpriteRenderer eyeRenderer;
    public SpriteRenderer noseRenderer;
    public SpriteRenderer mouthRenderer;
    public SpriteRenderer beardRenderer;
    public SpriteRenderer cloakRenderer;
    public SpriteRenderer hairRenderer;
    public SpriteRenderer headRenderer;

    [Header("Feature Sets")]
    public Sprite[] eyeSprites;
    public Sprite[] noseSprites;
    public Sprite[] mouthSprites;
    public Sprite[] beardSprites;
    public Sprite[] cloakSprites;
    public Sprite[] hairSprites;
    public Sprite[] headSprites;

    private CharacterStageManager stageManager;

    [SerializeField] private GameObject maskForNPC;
    [SerializeField] private MaskSelector maskSelector;

    private HumanIsFreeToGoState currentState;

    void Awake()
    {
        // Cached in Awake so it is ready for Start and TriggerNextHuman; the component must sit on
        // this same GameObject.
        stageManager = GetComponent<CharacterStageManager>();
    }

    void Start()
    {
        SetRandomFeatures();
        maskForNPC.SetActive(false);
        stageManager.MoveLeftToMiddle();
    }

    void Update()
    {
    }

    void NextHuman()
    {
        if (stageManager.currentState == CharacterStageManager.MovementState.Idle)
        {
            StartCoroutine(SwapHumanRoutine());
            currentState = HumanIsFreeToGoState.NotFreeToGo;
        }
    }

    void changeCurrentStateToFreeToGo()
    {
        currentState = HumanIsFreeToGoState.FreeToGo;
    }

    /// <summary>
    /// Each index must be within its sprite array, otherwise the lookup throws.
    /// </summary>
    public void SetFeatures(int eyeIdx, int noseIdx, int mouthIdx, int beardIdx, int cloakIdx, int hairIdx, int headIdx)
    {
        eyeRenderer.sprite = eyeSprites[eyeIdx];
        noseRenderer.sprite = noseSprites[noseIdx];
        mouthRenderer.sprite = mouthSprites[mouthIdx];
        beardRenderer.sprite = beardSprites[beardIdx];
        cloakRenderer.sprite = cloakSprites[cloakIdx];
        hairRenderer.sprite = hairSprites[hairIdx];
        headRenderer.sprite = headSprites[headIdx];
    }

    /// <summary>
    /// Integer Random.Range excludes the upper bound, so each pick is 0 to Length - 1; every array
    /// needs at least one sprite, since an empty one gives index 0 and throws.
    /// </summary>
    public void SetRandomFeatures()
    {
        eyeRenderer.sprite = eyeSprites[Random.Range(0, eyeSprites.Length)];
        noseRenderer.sprite = noseSprites[Random.Range(0, noseSprites.Length)];
        mouthRenderer.sprite = mouthSprites[Random.Range(0, mouthSprites.Length)];
        beardRenderer.sprite = beardSprites[Random.Range(0, beardSprites.Length)];
        cloakRenderer.sprite = cloakSprites[Random.Range(0, cloakSprites.Length)];
        hairRenderer.sprite = hairSprites[Random.Range(0, hairSprites.Length)];
        headRenderer.sprite = headSprites[Random.Range(0, headSprites.Length)];
    }

    private IEnumerator SwapHumanRoutine()
    {
        stageManager.MoveMiddleToRight();
        // Waits at least 1.5 s and until the exit walk has ended (2.5 s at walkSpeed 1), so the
        // customer never reappears mid-exit.
        yield return new WaitForSeconds(1.5f);
        while (stageManager.currentState == CharacterStageManager.MovementState.MovingToExit)
        {
            yield return null;
        }

        // Snaps the character back to the left entrance and a neutral pose before the new features
        // are drawn, so the reroll happens away from the middle.
        transform.position = new Vector3(stageManager.leftEntranceX, stageManager.floorY, 0);
        bodyGFX.localRotation = Quaternion.identity;
        bodyGFX.localScale = Vector3.one;

        SetRandomFeatures();

        maskSelector.ResetMask();
        maskForNPC.SetActive(false);
        stageManager.MoveLeftToMiddle();
    }

    /// <summary>
    /// Does nothing while the customer is still walking in or out, so a call made mid-walk is
    /// dropped rather than queued.
    /// </summary>
    public void TriggerNextHuman()
    {
        if (stageManager.currentState == CharacterStageManager.MovementState.Idle)
        {
            StartCoroutine(SwapHumanRoutine());
            currentState = HumanIsFreeToGoState.NotFreeToGo;
        }
    }
}
