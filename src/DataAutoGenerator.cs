/*
 * Builds a customer's three-part request by drawing a random emotion, quirk and status index and
 * turning each into a phrase from the CustomerData pools, then scores the player's mask against
 * those same indices. GenerateFullRequest must run before EvaluateMask, because the target fields
 * it leaves behind are what the score compares against. Dialogue reads the three label strings
 * right after calling it.
 */
using UnityEngine;
using TMPro;

public class DataAutoGenerator : MonoBehaviour
{
    public CustomerData data;

    // 0-5 index: 0=Happy/Rich, 1=Angry/Powerful, 2=Sad/Honest, 3=Shy/Royalty, 4=Poker/GoodRep, 5=Surp/Popular
    [Header("Current Request Indices")]
    public int targetEmotion;
    public int targetQuirk;
    public int targetStatus;
    public string targetEmotionString;
    public string targetQuirkString;
    public string targetStatusString;

    /// <summary>
    /// Discards the sentence; only the target indices and labels are refreshed.
    /// </summary>
    public void NewCustomerRequest()
    {
        GenerateFullRequest();
    }

    public string GenerateFullRequest()
    {
        // Pick 1 random from Emotion (0-5)
        targetEmotion = Random.Range(0, 6);
        // Pick 1 random from Personality Quirk (0-5)
        targetQuirk = Random.Range(0, 6);
        // Pick 1 random from Status (0-5)
        targetStatus = Random.Range(0, 6);

        // Generate sentence piece by piece
        string emotionSentence = GetRandomPhrase(targetEmotion, 1);
        // Each call also sets its category's label field as a side effect, which Dialogue copies
        // after GenerateFullRequest returns.
        string quirkSentence = GetRandomPhrase(targetQuirk, 2);
        string statusSentence = GetRandomPhrase(targetStatus, 3);
        
        // Joined with single spaces, so an empty quirk pool gives a sentence like "Hi. ... Gold!".
        return $"{emotionSentence} {quirkSentence} {statusSentence}";
    }

    /// <summary>
    /// Any category other than 1 or 2 is read as status; an index outside 0–5 matches no case, so
    /// the list stays empty, "..." is returned and that category's label keeps its old value.
    /// </summary>
    private string GetRandomPhrase(int index, int category)
    {
        string[] targetList = new string[0];

        // Category 1 = Emotion
        if (category == 1)
        {
            switch (index)
            {
                case 0: targetList = data.happyPhrases; targetEmotionString = "Happy"; break;
                case 1: targetList = data.angryPhrases; targetEmotionString = "Angry"; break;
                case 2: targetList = data.sadPhrases; targetEmotionString = "Sad"; break;
                case 3: targetList = data.shyPhrases; targetEmotionString = "Shy"; break;
                case 4: targetList = data.pokerFacePhrases; targetEmotionString = "PokerFace"; break;
                case 5: targetList = data.surprisedPhrases; targetEmotionString = "Surprised"; break;
            }
        }
        // Category 2 = Personality Quirk
        else if (category == 2)
        {
            switch (index)
            {
                case 0: targetList = data.smartPhrases; targetQuirkString = "Smart"; break;
                case 1: targetList = data.outgoingPhrases; targetQuirkString = "Outgoing"; break;
                case 2: targetList = data.bravePhrases; targetQuirkString = "Brave"; break;
                case 3: targetList = data.confidentPhrases; targetQuirkString = "Confident"; break;
                case 4: targetList = data.downToEarthPhrases; targetQuirkString = "DownToEarth"; break;
                case 5: targetList = data.crackedPhrases; targetQuirkString = "Cracked"; break;
            }
        }
        // Category 3 = Status
        else
        {
            switch (index)
            {
                case 0: targetList = data.richPhrases; targetStatusString = "Rich"; break;
                case 1: targetList = data.powerfulPhrases; targetStatusString = "Powerful"; break;
                case 2: targetList = data.honestPhrases; targetStatusString = "Honest"; break;
                case 3: targetList = data.royaltyPhrases; targetStatusString = "Royalty"; break;
                case 4: targetList = data.goodRepPhrases; targetStatusString = "GoodReputation"; break;
                case 5: targetList = data.popularPhrases; targetStatusString = "Popular"; break;
            }
        }

        // Random.Range with ints excludes the upper bound, so a 3-element pool yields index 0, 1
        // or 2.
        if (targetList.Length > 0) return targetList[Random.Range(0, targetList.Length)];
        return "...";
    }

    /// <summary>
    /// Counts exact index matches, 0 to 3; e.g. targets 2, 4, 5 against inputs 2, 4, 1 score 2.
    /// Before any request every target is 0.
    /// </summary>
    public int EvaluateMask(int playerEye, int playerPattern, int playerCosmetic)
    {
        int score = 0;

        if (playerEye == targetEmotion) score++;
        if (playerPattern == targetQuirk) score++;
        if (playerCosmetic == targetStatus) score++;

        if (score == 3) Debug.Log("Perfect Mask!");
        else if (score == 0) Debug.Log("They hate it.");
        else Debug.Log("You got " + score + " out of 3 right.");

        return score;
    }
}
