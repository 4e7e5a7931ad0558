using System.Collections;
using UnityEngine;
using TMPro;

/// <summary>
/// Types out customer lines one character at a time; a greeting conversation holds on its request
/// line until the order button is used.
/// </summary>
public class Dialogue : MonoBehaviour
{
    public TextMeshProUGUI dialogueSpeakerNameTextComponent;
    public TextMeshProUGUI dialogueTextContentComponent;
    
    public string[] lines;
    private int index;
    
    private bool isTyping = false;

    public CustomerData database;
    public DataAutoGenerator generator;

    [SerializeField] private GameObject maskForNPC;

    public GetOrderButtonController getOrderButtonController;
	
	public SoundController soundController;

    // Conversation State tracking
    public enum DialogueState { NoConversation, GreetingWithRequest, Farewell }
    public DialogueState currentState = DialogueState.NoConversation;

    // Request Content
    public string currentEmotionsType = "";
    public string currentPersonalityQuirkType = "";
    public string currentStatusType = "";

    public float textShowsUpDelayTime = 0.5f;
    
    // Track if request is fully shown
    public bool IsRequestShown { get; private set; } = false;

    void Start()
    {
        currentState = DialogueState.NoConversation;
        getOrderButtonController.HideButton();
        this.gameObject.SetActive(false);
    }

    public void TriggerGreetingWithRequest()
    {
        // Prevent duplicate greetings while the dialogue is already showing
        if (gameObject.activeInHierarchy)
        {
            return;
        }

        currentState = DialogueState.GreetingWithRequest;
        PrepareLines();
        gameObject.SetActive(true);
        StartDialogue();
    }

    private void PrepareLines()
    {
        IsRequestShown = false;

        // Line 0: Greeting; an empty pool gives "..." like the request's phrase pools
        string greeting = database.startingLines.Length > 0 ? database.startingLines[Random.Range(0, database.startingLines.Length)] : "...";

        // Line 1: Full 3-part request sentence combined in order
        string requestSentence = generator.GenerateFullRequest();

        // Store current requests
        currentEmotionsType = generator.targetEmotionString;
        currentPersonalityQuirkType = generator.targetQuirkString;
        currentStatusType = generator.targetStatusString;

        // Index 1 is always the request line; the request checks below depend on this order.
        lines = new string[] { greeting, requestSentence };
    }

    // Clear all request data - useful for resetting between phases
    public void ClearRequests()
    {
        currentEmotionsType = "";
        currentPersonalityQuirkType = "";
        currentStatusType = "";
        lines = new string[0];
        IsRequestShown = false;
        Debug.Log("Dialogue requests cleared");
    }

    public void TriggerFarewell()
    {
        ClearRequests();
        StopAllCoroutines();
        // Clearing requests before farewell means the request fields are empty while the farewell
        // shows.
        maskForNPC.SetActive(true);
        currentState = DialogueState.Farewell;
        PrepareFarewellLine();
        
        gameObject.SetActive(true);
        StartDialogue();
    }

    private void PrepareFarewellLine()
    {
        // Closing/Farewell line; an empty pool gives "..."
        string farewell = database.endingLines.Length > 0 ? database.endingLines[Random.Range(0, database.endingLines.Length)] : "...";
        lines = new string[] { farewell };
    }

    void Update()
    {
        // When mouse clicked
        if (Input.GetMouseButtonDown(0))
        {
            // Do not allow any interruptions or skipping
            if (currentState == DialogueState.Farewell)
                return;

            // SAFETY CHECKS FIRST - before accessing lines[index]!
            if (lines == null || lines.Length == 0 || index >= lines.Length)
            {
                return;
            }

            // Check if finish typing for the current line
            if (dialogueTextContentComponent.text == lines[index])
            {
                Debug.Log("TRYTRYTRY");
                // If finished, check if we're on the special request line
                if (currentState == DialogueState.GreetingWithRequest && index == 1)
                {
                    Debug.Log("TRYTRYTRY2");
                    // Stay in current dialogue
                    return;
                }
                else
                {
                    NextLine(); // Go to the next line for other lines
                }
            }
            else
            {
                // If the text is not finished, skip to the end of the text display
                StopAllCoroutines();
                dialogueTextContentComponent.text = lines[index];
				soundController.PauseNPCTalks();

                // If it was the request line, reveal the button immediately
                if (currentState == DialogueState.GreetingWithRequest && index == 1)
                {
                    IsRequestShown = true;
                    getOrderButtonController.ShowButton();
                    Debug.Log("TRYTRYTRY3 - The request is now fully visible!");
                }
            }
        }
    }

    void StartDialogue()
    {
        index = 0;
        dialogueTextContentComponent.text = string.Empty;
        dialogueSpeakerNameTextComponent.text = database.names.Length > 0 ? database.names[Random.Range(0, database.names.Length)] : string.Empty;

        StartCoroutine(TypeLine());
    }

    IEnumerator TypeLine()
    {
		soundController.PlayNPCTalks();
        dialogueTextContentComponent.text = string.Empty;

        foreach (char i in lines[index].ToCharArray())
        {
            dialogueTextContentComponent.text += i;
            // The delay is per character, so a 40-character line at 0.5 s takes 20 seconds to
            // type.
            yield return new WaitForSeconds(textShowsUpDelayTime);
        }

		soundController.PauseNPCTalks();

        // When the second line (index 1) finishes typing, mark the request as shown
        // But DON'T advance to next NPC - wait for player click
        if (currentState == DialogueState.GreetingWithRequest && index == 1)
        {
            IsRequestShown = true;
            getOrderButtonController.ShowButton();
            Debug.Log("TRYTRYTRY2 - The request is now fully visible!");
        }
    }

    void NextLine()
    {
        if (index < lines.Length - 1)
        {
            index++;
            dialogueTextContentComponent.text = string.Empty;
            StartCoroutine(TypeLine());
        }
        else
        {
            // Conversation finished, turn off the UI Panel
            currentState = DialogueState.NoConversation;
            gameObject.SetActive(false);
        }
    }
}
