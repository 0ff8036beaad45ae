/*
 * Singleton that drives the game's screens and sound. Each screen change goes through ShowState,
 * which records the target state, marks a transition and fades to black. ShowHideAsNeeded then
 * swaps which screen root is active and runs that screen's entry work, and the fade back in
 * commits the state. Static sound helpers pick a random clip from a list and play it on a
 * dedicated source. A flashback picks the round's characters, excluding victims and the last
 * incriminated one, and shares the same list with both managers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GameFlow : MonoBehaviour
{
    /// <summary>
    /// Set in Start; the static sound helpers and other scripts reach the game through it, so they
    /// must not run before Start.
    /// </summary>
    public static GameFlow Instance;
    [HideInInspector]
    public int PlayedRound = 0;
    private enum GameState
    {
        None,
        MainMenu,
        Intro,
        Interrogation,
        Flashback,
        Victory,
        GameOver,
        Credits,
        Transition
    };
    /// <summary>
    /// mCurrentState stays Transition while a fade runs, so Update ignores intro clicks until the
    /// fade-in callback commits mFutureCurrentState.
    /// </summary>
    private GameState mCurrentState = GameState.None;
    private GameState mFutureCurrentState = GameState.None;

    public List<CharacterDescriptionData> AvailableCharacters;


    private bool WaitingForAnimation = false;

    private const float DEFAULT_FADER_SPEED = 0.5f;

    public GameObject mFlashBack;
    public GameObject mInspector;
    public GameObject mMenu;
    public GameObject mIntro;
    public GameObject mGameOver;
    public GameObject mGameVictory;
    public GameObject mGameCredits;
    public QuestionsManager mQuestionManager;
    public FlashbackManager mFlashbackManager;
    private const float INTRO_MINIUM_DURATION = 0.2f;
    private float mIntroCurrentDuration = 0.0f;
    private enum InspectorState
    {
        eIntro,
        eQuestions
    };
    /// <summary>
    /// The first switch to the interrogation screen runs the intro and flips this to eQuestions;
    /// every later switch counts a round and starts questions.
    /// </summary>
    private InspectorState mInspectorState = InspectorState.eIntro;

    List<CharacterDescriptionData> mSelectedCharacters = new List<CharacterDescriptionData>();
    public int RoundsCount = 3;

    public AudioSource mMusicAudioSrc;
    public AudioSource mSFXAudioSrc;
    public AudioSource mSFXAudioSrc1;
    public AudioSource mUIAudioSrc;
    public AudioSource mVoiceAudioSrc;

    public List<AudioClip> mMusicClips;
    public List<AudioClip> mUIClickClips;
    public List<AudioClip> mUIPageClips;

    public List<AudioClip> mUIPageOutClips;
    public List<AudioClip> mUIBoardingCarriageClips;
    public List<AudioClip> mFootStepsClips;

    public Button mButtonVisitMojo;
    public Button mButtonVisitGGJPage;

    public static void PlayUIClick()
    {
        // Bad copy paste, but well, time constraint....
        if (Instance.mUIClickClips.Count > 0)
        {
            // Random.Range with int bounds excludes the upper bound, so any index from 0 to Count
            // - 1 can be chosen.
            AudioClip audioClip = Instance.mUIClickClips[UnityEngine.Random.Range(0, Instance.mUIClickClips.Count)];
            Instance.mUIAudioSrc.PlayOneShot(audioClip);
        }
    }
    public static void PlayPaperSoundIn()
    {
        if (Instance.mUIPageClips.Count > 0)
        {
            AudioClip audioClip = Instance.mUIPageClips[UnityEngine.Random.Range(0, Instance.mUIPageClips.Count)];
            Instance.mSFXAudioSrc.PlayOneShot(audioClip,0.65f);
        }
    }
    public static void PlayPaperSoundOut()
    {
        if (Instance.mUIPageOutClips.Count > 0)
        {
            AudioClip audioClip = Instance.mUIPageOutClips[UnityEngine.Random.Range(0, Instance.mUIPageOutClips.Count)];
            Instance.mSFXAudioSrc.PlayOneShot(audioClip, 0.40f);
        }
    }
    public static void PlayBoardingCarriageSound()
    {
        if (Instance.mUIBoardingCarriageClips.Count > 0)
        {
            AudioClip audioClip = Instance.mUIBoardingCarriageClips[UnityEngine.Random.Range(0, Instance.mUIBoardingCarriageClips.Count)];
            // Pitch is set on the shared source and stays for later one-shots on it, such as the
            // paper sounds.
            Instance.mSFXAudioSrc.pitch = UnityEngine.Random.Range(0.8f, 1.2f);
            Instance.mSFXAudioSrc.PlayOneShot(audioClip, 0.15f);
        }
    }

    public static void StopFootStepLoopSound()
    {
        Instance.mSFXAudioSrc1.Stop();
    }

    /// <summary>
    /// Uses its own source so the looping steps can be stopped without cutting one-shots on the
    /// other sources.
    /// </summary>
    public static void PlayFootStepLoopSound()
    {
        if (Instance.mFootStepsClips.Count > 0)
        {
            AudioClip audioClip = Instance.mFootStepsClips[UnityEngine.Random.Range(0, Instance.mFootStepsClips.Count)];
            Instance.mSFXAudioSrc1.clip = audioClip;
            Instance.mSFXAudioSrc1.loop = true;
            Instance.mSFXAudioSrc1.volume = 0.25f;
            Instance.mSFXAudioSrc1.Play();
        }
    }

    void Start()
    {
        Instance = this;
        // The debug menu container stays visible only when running in the editor.
        if (mContainerMainMenuDebug != null && !Application.isEditor)
        {
            mContainerMainMenuDebug.SetActive(false);
        }
        // With both states still None, this call only hides every screen.
        ShowHideAsNeeded();
        ShowMainMenu(true);

        if (mButtonVisitMojo != null)
        {
            mButtonVisitMojo.onClick.AddListener(VisitMojo);
        }
        
        if (mButtonVisitGGJPage != null)
        {
            mButtonVisitGGJPage.onClick.AddListener(VisitGGJPage);
        }
        

        // Only the first music clip is used, and it loops.
        if (mMusicClips.Count > 0)
        {
            mMusicAudioSrc.Stop();
            mMusicAudioSrc.loop = true;
            mMusicAudioSrc.clip = mMusicClips[0];
            mMusicAudioSrc.Play();
        }
    }
    public GameObject mContainerMainMenuDebug;
    private void VisitGGJPage()
    {
    }

    private void VisitMojo()
    {
        WebTools.OpenURL("http://mojogamejam.com/");
    }

    void InitRoundCharacter()
    {
        SelectCharacters(3);
        // Both managers get the same list instance, which SelectCharacters clears and refills each
        // flashback, so both see the current round.
        mQuestionManager.Suspects       = mSelectedCharacters;
        mFlashbackManager.Clients       = mSelectedCharacters;
    }

    void ShowHideAsNeeded()
    {
        //Hide all
        mMenu.SetActive(false);
        mFlashBack.SetActive(false);
        mInspector.SetActive(false);
        mIntro.SetActive(false);
        mGameOver.SetActive(false);
        mGameVictory.SetActive(false);
        mGameCredits.SetActive(false);

        // Entry work follows mFutureCurrentState, because this runs mid-transition before
        // mCurrentState is committed.
        switch (mFutureCurrentState)
        {
            case GameState.MainMenu:
                {
                    mMenu.SetActive(true);
                    break;
                }
            case GameState.Intro:
                {
                    mIntro.SetActive(true);
                    mIntroCurrentDuration = 0.0f;
                    break;
                }
            case GameState.Interrogation:
                {
                    mInspector.SetActive(true);
                    if (mInspectorState == InspectorState.eIntro)
                    {
                        Debug.Log("Inspector Intro");
                        mQuestionManager.StartIntro();
                        mInspectorState = InspectorState.eQuestions;
                    }
                    else
                    {
                        Debug.Log("Inspector Questions");
                        // PlayedRound counts the interrogations after the intro; IsGameWon
                        // compares it with RoundsCount.
                        PlayedRound++;
                        mQuestionManager.StartInterogation();
                    }

                    break;
                }
            case GameState.Flashback:
                {
                    mFlashBack.SetActive(true);
                    // Characters are chosen before InitFlashBack so the clients spawned there
                    // belong to this round.
                    InitRoundCharacter();
                    mFlashbackManager.InitFlashBack();
                    break;
                }
            case GameState.Victory:
                {
                    mGameVictory.SetActive(true);
                    break;
                }
            case GameState.GameOver:
                {
                    mGameOver.SetActive(true);
                    break;
                }
            case GameState.Credits:
                {
                    mGameCredits.SetActive(true);
                    break;
                }
            default:
                break;
        }
    }

    private void ShowState(GameState futureGameState, bool immediate = false)
    {
        mFutureCurrentState = futureGameState;
        mCurrentState = GameState.Transition;
        if (!immediate)
        {
            // The swap happens in the fade-out callback while the screen is fully black, and the
            // new state commits only when the fade-in ends.
            Fader.FadeOut(DEFAULT_FADER_SPEED, () =>
            {
                ShowHideAsNeeded();
                Fader.FadeIn(DEFAULT_FADER_SPEED, () =>
                {
                    mCurrentState = mFutureCurrentState;
                });
            });
        }
        else
        {
            // The immediate path goes black at once with no fade-out, swaps screens in the same
            // frame and then fades in.
            Fader.ForceBlack();
            ShowHideAsNeeded();
            mCurrentState = GameState.MainMenu;
            Fader.FadeIn(DEFAULT_FADER_SPEED, () => {
            });
        }
    }

    public void ShowMainMenu(bool immediate = false)
    {
        ShowState(GameState.MainMenu, immediate);
    }

    public void InitGame()
    {
        // Resetting these means the first interrogation of a new game runs the intro again and the
        // character pool is full.
        PlayedRound = 0;
        mInspectorState = InspectorState.eIntro;
        mQuestionManager.Victims.Clear();
        mQuestionManager.LastIncrimated = null;
    }

    public void StartGame()
    {
        InitGame();
        ShowIntro();
    }

    public void ShowIntro()
    {
        ShowState(GameState.Intro);
    }

    public void ShowFlashBack()
    {
        ShowState(GameState.Flashback);
    }

    public void ShowInspector()
    {
        ShowState(GameState.Interrogation);
    }

    public void ShowGameOver()
    {
        ShowState(GameState.GameOver);
    }

    public void ShowCredits()
    {
        ShowState(GameState.Credits);
    }

    public void ShowGameVictory()
    {
        ShowState(GameState.Victory);
    }

    void Update()
    {
        switch (mCurrentState)
        {
            case GameState.Intro:
                {
                    mIntroCurrentDuration += Time.deltaTime;
                    // Clicks count only after 0.2 s in the intro; the timer restarts each time the
                    // intro screen is shown.
                    if (mIntroCurrentDuration > INTRO_MINIUM_DURATION &&
                        Input.GetMouseButtonDown(0))
                    {
                        ShowInspector();
                    }

                    break;
                }
            case GameState.MainMenu:
            case GameState.Interrogation:
            case GameState.Flashback:
            case GameState.Victory:
            case GameState.GameOver:
            default:
                break;
        }
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    public void SelectCharacters(int count)
    {
        // Check if there's enough available characters
        int availableCharacterCountLeft = AvailableCharacters.Count - mQuestionManager.Victims.Count + (mQuestionManager.LastIncrimated != null ? -1 : 0);
        mSelectedCharacters.Clear();
        // The pool counted above is all characters minus victims, minus one more if someone was
        // last incriminated; e.g. 10 characters, 4 victims and one incriminated leave 5, enough
        // for 3.
        if (count <= availableCharacterCountLeft)
        {
            // Random draws are retried whenever they hit a repeat, a victim or the last
            // incriminated one, so ending this loop relies on the count check above.
            while (mSelectedCharacters.Count < count)
            {
                var randomIndex = UnityEngine.Random.Range(0, AvailableCharacters.Count);
                var char2Add = AvailableCharacters[randomIndex];
                if (!mSelectedCharacters.Contains(char2Add) && !mQuestionManager.Victims.Contains(char2Add) && mQuestionManager.LastIncrimated != char2Add)
                    mSelectedCharacters.Add(char2Add);
            }
        }
        else
        {
            Debug.LogError("No More characters available!");
        }

        // When there are too few characters the list stays empty and only the header is logged.
        string peopleString = "People in the carriage:\n";
        for (int i = 0; i < mSelectedCharacters.Count; ++i )
        {
            var character = mSelectedCharacters[i];
            peopleString += (i > 0 ? ", " : "") + character.Firstname + " " + character.LastName;
        }

        Debug.Log(peopleString);
        }

    public void SetWaitingForAnimation(bool Waiting)
    {
        WaitingForAnimation = Waiting;
    }

    public void DebugGoDirectlyToFlashback()
    {
        // Setting eQuestions skips the inspector intro, so the end of the flashback leads straight
        // to questions.
        mInspectorState = InspectorState.eQuestions;
        ShowFlashBack();
    }

    public void DebugGoDirectlyToInspector()
    {
        InitGame();
        ShowInspector();
    }

    public bool IsGameWon()
    {
        // Exact equality: the game counts as won only on the round where PlayedRound reaches
        // RoundsCount.
        return PlayedRound == RoundsCount;
    }
}
