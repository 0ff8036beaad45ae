/*
 * A clickable text card that shows either a suspect's name or an answer string. On mouse release
 * it plays a click sound and hands the manager either the suspect or the answer's correctness,
 * depending on which setter ran last.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AnswerCard : MonoBehaviour
{
    enum CardState
    {
        SuspectState,
        AnswerState
    }
    CardState CurrentState;
    public QuestionsManager Manager;
    public TextMeshPro AnswerText;
    CharacterDescriptionData Suspect;
    bool IsAnswerCorrect;

    public void SetSuspect(CharacterDescriptionData character)
    {
        CurrentState = CardState.SuspectState;
        Suspect = character;
        AnswerText.SetText(Suspect.Firstname + "\n" + Suspect.LastName);
    }

    public void SetAnswer(string answer, bool correct)
    {
        CurrentState = CardState.AnswerState;
        AnswerText.SetText(answer);
        IsAnswerCorrect = correct;
    }
    private void OnMouseUp()
    {
        // Whichever setter ran last decides the branch; before either runs, the state defaults to
        // SuspectState.
        switch (CurrentState)
        {
            case CardState.SuspectState:
            {
                GameFlow.PlayUIClick();
                Manager.ManageSuspect(Suspect);
                break;
            }
            case CardState.AnswerState:
            {
                GameFlow.PlayUIClick();
                Manager.ManageAnswer(IsAnswerCorrect);
                break;
            }
        }
    }
}
