using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameJamToolkit;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Each test plays the game through the host's own scene, data and commands; one test a job of the game, then its rules.
public class GameTests
{
    private readonly StringWriter mOutput = new StringWriter();
    private Host mHost;

    public GameTests()
    {
        Console.SetOut(mOutput);
    }

    private static QuestionsManager Inspector => GameFlow.Instance.mQuestionManager;

    private void Start(bool editor = false) => mHost = new Host(editor);

    private string Do(string command)
    {
        mOutput.GetStringBuilder().Clear();
        mHost.Execute(command);
        return mOutput.ToString();
    }

    private static bool Shows(string name) => GameObject.Find(name) != null;

    private static string Text(string name) => GameObject.Find(name).GetComponent<TextMeshPro>().text;

    private void StartFlashback()
    {
        Start();
        Do("click Start");
        Do("click");
        Do("click");
    }

    private void PassFlashback()
    {
        for (int i = 0; i < 3; i++)
        {
            Do("drag Passport Desk");
        }
    }

    private CharacterDescriptionData Blame(string card)
    {
        string name = Text(card);
        Assert.Contains("[speakers] play click", Do("click " + card));
        return GameFlow.Instance.AvailableCharacters.Single(c => c.Firstname + "\n" + c.LastName == name);
    }

    // Answers each question right, but the one at wrongAt.
    private void Answer(CharacterDescriptionData suspect, int wrongAt = -1)
    {
        List<QuestionStruct> questions = Inspector.Questions.QuestionList;
        for (int i = 0; i < questions.Count; i++)
        {
            Assert.Equal(questions[i].Question, Text("InspectorText"));
            AnswerStruct answer = suspect.AnswersToQuestions.Single(a => a.QuestionID == questions[i].QuestionID);
            Assert.Equal(new[] { answer.Bad, answer.Good }.Order(), new[] { Text("Card1"), Text("Card2") }.Order());
            Do("click " + (Text("Card1") == (i == wrongAt ? answer.Bad : answer.Good) ? "Card1" : "Card2"));
            if (i == wrongAt)
            {
                return;
            }
        }
    }

    private class Probe : MonoBehaviour
    {
        public Func<bool> Condition;
        public bool Seen;

        private void Update() => Seen |= Condition();
    }

    private static Probe Watch(Func<bool> condition)
    {
        Probe probe = GameObject.Find("GameFlow").AddComponent<Probe>();
        probe.Condition = condition;
        return probe;
    }

    [Fact]
    public void TheGameOpensOnTheMenuWithItsMusicAndNoDebug()
    {
        Start();
        Assert.True(Shows("Menu"));
        Assert.False(Shows("FaderImage"));
        Assert.Contains("[speakers] loop music", mOutput.ToString());
        Assert.False(Shows("Debug"));
    }

    [Fact]
    public void StartShowsTheIntroAndAClickOpensTheInspector()
    {
        Start();
        Do("click Start");
        Assert.True(Shows("Intro"));
        Do("click");
        Assert.True(Shows("Inspector"));
    }

    [Fact]
    public void TheInspectorsIntroSpeaksThenAClickGoesToTheFlashback()
    {
        Start();
        Do("click Start");
        Do("click");
        Assert.NotEmpty(Text("InspectorText"));
        Assert.False(Shows("Card1") || Shows("Card2"));
        Do("click");
        Assert.True(Shows("Flashback"));
    }

    [Fact]
    public void EachPassportDroppedOnTheDeskBoardsItsHolder()
    {
        StartFlashback();
        List<CharacterDescriptionData> passengers = GameFlow.Instance.mFlashbackManager.Clients.ToList();
        CharacterDescriptionData first = passengers[0];
        Assert.Equal(new[] { first.Firstname, first.LastName, first.Age.ToString(), first.Sex.ToString(), first.HeightInCm.ToString(), first.Nationality.ToString(), first.Job.ToString() },
            new[] { "FirstName", "LastName", "Age", "Sex", "Height", "Nationality", "Job" }.Select(Text));

        Do("drag Passport VampireTarget");
        Assert.True(Shows("Passport"));

        Transform carriage = GameObject.Find("Carriage").transform;
        Vector3 carriageBase = carriage.position;
        Probe pink = Watch(() => Shows("Passport") && GameObject.Find("Passport").GetComponent<SpriteRenderer>().color.g < 1f);
        Probe moved = Watch(() => carriage.position.x != carriageBase.x);
        string output = Do("drag Passport Desk");
        Assert.True(pink.Seen && moved.Seen);
        Assert.Equal(carriageBase, carriage.position);
        Assert.Contains("[speakers] play paper out", output);
        Assert.Contains("[speakers] play boarding", output);
        Assert.False(Shows("Tuto"));
        Assert.Equal(passengers[1].Firstname, Text("FirstName"));

        Do("drag Passport Desk");
        Do("drag Passport Desk");
        Assert.True(Shows("Inspector") && Shows("Card1"));
    }

    [Fact]
    public void RightAnswersInEveryRoundWin()
    {
        StartFlashback();
        for (int round = 1; round <= GameFlow.Instance.RoundsCount; round++)
        {
            List<CharacterDescriptionData> passengers = GameFlow.Instance.mFlashbackManager.Clients.ToList();
            Assert.DoesNotContain(passengers, p => Inspector.Victims.Contains(p) || p == Inspector.LastIncrimated);
            PassFlashback();
            CharacterDescriptionData victim = Inspector.Victims.Last();
            Assert.Equal(round, Inspector.Victims.Count);
            Assert.Contains(victim, passengers);
            Assert.Contains(victim.Firstname + " " + victim.LastName, Text("InspectorText"));
            Assert.Equal(passengers.Where(p => p != victim).Select(p => p.Firstname + "\n" + p.LastName), new[] { Text("Card1"), Text("Card2") });

            CharacterDescriptionData suspect = Blame("Card2");
            Answer(suspect);
            Assert.Same(suspect, Inspector.LastIncrimated);
        }
        Assert.True(Shows("Victory"));
    }

    [Fact]
    public void AWrongAnswerEvenTheLastLoses()
    {
        StartFlashback();
        PassFlashback();
        Answer(Blame("Card1"), 4);
        Assert.True(Shows("GameOver"));
        Assert.Null(Inspector.LastIncrimated);
    }

    [Fact]
    public void CreditsAndBackThenANewGameStartsAfresh()
    {
        Start();
        Do("click ShowCredits");
        Assert.True(Shows("Credits"));
        Do("click Back");
        Assert.True(Shows("Menu"));

        Do("click Start");
        Do("click");
        Do("click");
        PassFlashback();
        Answer(Blame("Card1"));
        PassFlashback();
        Answer(Blame("Card1"), 0);
        Do("click Back");
        Do("click Start");
        Assert.Equal(0, GameFlow.Instance.PlayedRound);
        Assert.Empty(Inspector.Victims);
        Assert.Null(Inspector.LastIncrimated);
        Do("click");
        Assert.False(Shows("Card1"));
    }

    [Fact]
    public void ExitOrEscapeQuitsAndTheHostEnds()
    {
        Console.SetIn(new StringReader("click Exit\nclick Start\n"));
        Host.Main(new string[0]);
        Assert.Contains("[application] the game quits", mOutput.ToString());
        Assert.DoesNotContain("screens: Intro", mOutput.ToString());

        Start();
        Do("key Escape");
        Assert.True(Application.isQuitting);
    }

    [Fact]
    public void MojoOpensItsPageAndGGJDoesNothing()
    {
        Start();
        Assert.Contains("[browser] http://mojogamejam.com/", Do("click Mojo"));
        Assert.DoesNotContain("[browser]", Do("click GGJ"));
    }

    [Fact]
    public void TheEditorsDebugShortcutsSkipAhead()
    {
        Start(true);
        Do("click ToInspector");
        Assert.True(Shows("InspectorText") && !Shows("Card1"));

        Start(true);
        Do("click ToFlashback");
        Assert.True(Shows("Passport"));
        PassFlashback();
        Assert.Single(Inspector.Victims);
        Assert.True(Shows("Card1"));
    }

    [Fact]
    public void F12SavesAScreenshot()
    {
        Application.dataPath = Directory.CreateTempSubdirectory().FullName;
        Start();
        string output = Do("key F12");
        string screenshot = Assert.Single(Directory.GetFiles(Application.dataPath + "/Screenshots", "screenshot_*.png"));
        Assert.Contains("Screenshot saved at : " + screenshot, output);
    }

    [Fact]
    public void TheMenusKeyTriggerStartsTheGameOnReturn()
    {
        Start();
        Do("key Return");
        Assert.True(Shows("Intro"));
    }

    [Fact]
    public void FollowersFollowAsChildOrMoveToTheirStopDistance()
    {
        Start();
        Transform mainCamera = Camera.main.transform;
        mainCamera.position = new Vector3(3f, 4f, -10f);
        Do("wait 0");
        Assert.Equal(new Vector3(3f, 4f, -20f), GameObject.Find("Water Camera").transform.position);

        foreach (bool linear in new[] { true, false })
        {
            EasyFollow bat = new GameObject("Bat").AddComponent<EasyFollow>();
            bat.mTargetTransform = mainCamera;
            bat.mStopDist = 1f;
            bat.mSpeed = 4f;
            bat.mLinear = linear;
            Do("wait 0");
            Assert.InRange(Vector2.Distance(bat.transform.position, mainCamera.position), 0.999f, 1.001f);
            Assert.Equal(0f, bat.transform.position.z);
        }
    }

    [Fact]
    public void TheWaterCameraTakesTheMainCamerasAspect()
    {
        Start();
        Camera.main.aspect = 4f / 3f;
        Do("wait 0");
        Assert.Equal(4f / 3f, GameObject.Find("Water Camera").GetComponent<Camera>().aspect);
    }

    [Fact]
    public void FadesCallTheirActionWhenDoneAndOneStartedDuringAnotherGoesOnFromItsAlpha()
    {
        Start();
        Image image = UnityEngine.Object.FindObjectsOfType<Fader>()[0].mFaderImg;
        List<string> done = new List<string>();
        Fader.FadeOut(0.5f, () => done.Add("out"));
        mHost.Run(0.6f);
        Assert.Equal(1f, image.color.a);
        Fader.Wait(0.5f, () => done.Add("wait"));
        mHost.Run(0.6f);
        Assert.True(image.IsActive());
        Fader.FadeIn(0.5f, () => done.Add("in"));
        mHost.Run(0.6f);
        Assert.False(image.IsActive());
        Fader.ForceBlack();
        Assert.True(image.IsActive());
        Assert.Equal(new[] { "out", "wait", "in" }, done);

        Fader.FadeIn(1f, () => done.Add("replaced"));
        mHost.Run(0.5f);
        Fader.FadeOut(1f, () => done.Add("out again"));
        mHost.Run(1.05f - image.color.a);
        Assert.Equal(1f, image.color.a);
        Assert.Equal(new[] { "out", "wait", "in", "out again" }, done);
    }

    [Fact]
    public void ARoundTakesThreeCharactersLeftBesideTheVictimsAndTheLastIncriminated()
    {
        Start(true);
        List<CharacterDescriptionData> characters = GameFlow.Instance.AvailableCharacters;
        Inspector.Victims.AddRange(characters.Take(2));
        Inspector.LastIncrimated = characters[2];
        Do("click ToFlashback");
        Assert.Equal(characters.Skip(3).ToHashSet(), GameFlow.Instance.mFlashbackManager.Clients.ToHashSet());

        Start(true);
        characters = GameFlow.Instance.AvailableCharacters;
        Inspector.Victims.AddRange(characters.Take(3));
        Inspector.LastIncrimated = characters[3];
        Assert.Contains("Error: No More characters available!", Do("click ToFlashback"));
        Assert.Empty(GameFlow.Instance.mFlashbackManager.Clients);
    }
}
