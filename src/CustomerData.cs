/*
 * Asset holding one customer type's text pools: names, greeting and farewell lines, and three
 * groups of six phrase arrays that DataAutoGenerator picks from by an index 0–5 per group.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CustomerDatabase", menuName = "Game/Customer Database")]
public class CustomerData : ScriptableObject
{
    public string gender;
    public string[] names;
    
    [Header("Universal - 0 Points")]
    public string[] startingLines;
    public string[] endingLines;

    /// <summary>
    /// Order within each group must match the case order in DataAutoGenerator.GetRandomPhrase; an
    /// empty array there yields "..." instead of a phrase.
    /// </summary>
    [Header("1. Emotion Phrases (How they feel)")]
    public string[] happyPhrases;
    public string[] angryPhrases;
    public string[] sadPhrases;
    public string[] shyPhrases;
    public string[] pokerFacePhrases;
    public string[] surprisedPhrases;

    [Header("2. Personality Quirk Phrases (How they act)")]
    public string[] smartPhrases;
    public string[] outgoingPhrases;
    public string[] bravePhrases;
    public string[] confidentPhrases;
    public string[] downToEarthPhrases;
    public string[] crackedPhrases;

    [Header("3. Status Phrases (What they want to show)")]
    public string[] richPhrases;
    public string[] powerfulPhrases;
    public string[] honestPhrases;
    public string[] royaltyPhrases;
    public string[] goodRepPhrases;
    public string[] popularPhrases;

}
