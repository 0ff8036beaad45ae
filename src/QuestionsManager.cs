/*
 * Runs the inspector's questioning. StartIntro waits for a mouse click, then hands over to the
 * flashback. StartInterogation picks a victim from Suspects and offers the other passengers on the
 * cards. ManageSuspect then asks every question in order, and the cards call ManageAnswer. One
 * wrong answer ends the game. Once all answers are right, the suspect is recorded and GameFlow
 * decides between victory and another flashback.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class QuestionsManager : MonoBehaviour
{
    // The round's passengers, as GameFlow hands them (the very list of FlashbackManager.Clients): read, never changed
    public List<CharacterDescriptionData> Suspects;
    /// <summary>
    /// Grows by one victim each interrogation and is never cleared here.
    /// </summary>
    public List<CharacterDescriptionData> Victims = new List<CharacterDescriptionData>();
    public CharacterDescriptionData LastIncrimated;

    public QuestionDescriptionData Questions;
    public List<AnswerCard> AnswerCards;
    public TextMeshPro InspectorText;

    private bool mWaitingIntroClick = false;
    private CharacterDescriptionData mSuspect;
    private int mQuestionIndex = 0;

    public void StartIntro()
    {
        mWaitingIntroClick = true;
        ShowCards(0);
        InspectorText.SetText("Good evening. A passenger of this carriage will not reach the end of the line.\nYou checked their passports: remember them well.");
    }

    public void StartInterogation()
    {
        CharacterDescriptionData victim = Suspects[Random.Range(0, Suspects.Count)];
        Victims.Add(victim);
        InspectorText.SetText(victim.Firstname + " " + victim.LastName + " was found dead in the carriage.\nWho did it?");

        int cardCount = 0;
        foreach (CharacterDescriptionData suspect in Suspects)
        {
            // Fills cards in passenger order, skipping the victim; with more passengers than
            // cards, the rest get no card, and unused cards are hidden.
            if (suspect != victim && cardCount < AnswerCards.Count)
            {
                AnswerCards[cardCount].SetSuspect(suspect);
                cardCount++;
            }
        }
        ShowCards(cardCount);
    }

    public void ManageSuspect(CharacterDescriptionData suspect)
    {
        mSuspect = suspect;
        mQuestionIndex = 0;
        AskQuestion();
    }

    public void ManageAnswer(bool correct)
    {
        if (!correct)
        {
            GameFlow.Instance.ShowGameOver();
            return;
        }

        mQuestionIndex++;
        // With three questions, the first two correct answers ask the next one, and the third
        // incriminates the suspect.
        if (mQuestionIndex < Questions.QuestionList.Count)
        {
            AskQuestion();
            return;
        }

        LastIncrimated = mSuspect;
        if (GameFlow.Instance.IsGameWon())
        {
            GameFlow.Instance.ShowGameVictory();
        }
        else
        {
            GameFlow.Instance.ShowFlashBack();
        }
    }

    void AskQuestion()
    {
        QuestionStruct question = Questions.QuestionList[mQuestionIndex];
        // Answers are organised per Question ID
        AnswerStruct answer = mSuspect.AnswersToQuestions[(int)question.QuestionID];
        InspectorText.SetText(question.Question);

        // Puts the true answer on card 0 or 1 at random and the false one on the other, so at
        // least two cards are needed.
        int goodCard = Random.Range(0, 2);
        AnswerCards[goodCard].SetAnswer(answer.Good, true);
        AnswerCards[1 - goodCard].SetAnswer(answer.Bad, false);
        ShowCards(2);
    }

    void ShowCards(int count)
    {
        for (int i = 0; i < AnswerCards.Count; ++i)
        {
            AnswerCards[i].gameObject.SetActive(i < count);
        }
    }

    void Update()
    {
        if (mWaitingIntroClick && Input.GetMouseButtonDown(0))
        {
            mWaitingIntroClick = false;
            GameFlow.Instance.ShowFlashBack();
        }
    }
}
