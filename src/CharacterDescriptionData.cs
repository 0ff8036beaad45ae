/*
 * Asset type holding one character's data: identity fields printed on a passport, extra traits,
 * per-question answers, sprites for the passport and the client, and the curve that shapes the
 * client's walk. It is authored through the create menu and read by other components, and it has
 * no behaviour of its own.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "ScriptableObjects/CharacterDescriptionData", order = 1)]
public class CharacterDescriptionData : ScriptableObject
{
    //Document Specifics 
    public string Firstname;
    public string LastName;
    public int Age;
    public ECharacterSex Sex;
    public ECharacterJob Job;
    public int HeightInCm;
    public ECharacterBodyType BodyType;
    public int WealthLevel;
    public ECharacterNationality Nationality;

    //Asociated with Document Specifics
    public int LuggageCount; //more than is average

    //Asociated with Document Specifics
    public ECharacterMood CharacterMood;

    //Asociated with Document Specifics
    public EStampOnPaper StampOnPaper;

    //Main questions/answers parameter
    //Organised per Question ID 
    [SerializeField]
    public List<AnswerStruct> AnswersToQuestions;

    public Sprite PassportBaseImage;
    public Sprite ClientBaseImage;


    /// <summary>
    /// The flashback walk coroutines evaluate this with a 0..1 progress value, so its output maps
    /// that progress onto the lerp between start and target; an output of 0 is the start point and
    /// 1 is the target.
    /// </summary>
    public AnimationCurve CarriageReachMovementCurve;
    #region enums
    /// <summary>
    /// Passport labels show these members through ToString, so renaming a member changes the text
    /// the player reads.
    /// </summary>
    public enum ECharacterSex
    {
        //Select your character Sex on presentation of identity card
        Male,
        Female,
    }
    public enum ECharacterJob
    {
        //Select your character job on presentation of identity card
        Plumber,
        Annuitant,
        Butcher,
        Banker,
        Unknown,
        Legionnaire,
        Musician,
        SoccerPlayer,
        Detective,
        Huntress

    }
    public enum ECharacterBodyType
    {
        //What kind of body type it has 
        Weak,
        Fat,
        Muscular,
        Skinny,
        Normal,
        Athletic,

    }
    public enum ECharacterNationality
    {
        German,
        French,
        Belgian,
        Spanish,
        Swedish,
        English,
        Swiss,
    }
    public enum ECharacterMood
    {
        Happy,
        Flirty,
        Stressed,
        Rushed,
        Unconfortable,
        Angry,
        Peaceful,
        Passionate,
    }
    public enum EStampOnPaper
    {
        Falsified,
        Valid,
        Absent
    }
    #endregion
}
