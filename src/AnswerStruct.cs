/*
 * Identifies the questions and holds serializable records that pair each question with its text
 * and, for answers, good and bad replies.
 */
using System;
using UnityEngine;

public enum EQuestionID
{
    Why,
    How,
    BodyFoundExplain,
    NoticedNothingExplain,
    WhyThisVictimParticularly
}

[Serializable]
public struct AnswerStruct
{
    public EQuestionID QuestionID;
    public string Question;
    public string Good;
    public string Bad;
}

[Serializable]
public struct QuestionStruct
{
    public EQuestionID QuestionID;
    public string Question;
}
