/*
 * Runs the flashback sequence: spawns one client object per character, walks each in turn to the
 * inspection point, shows its passport, and after the document is dismissed walks it to the
 * carriage. InspectedClients is the shared cursor; CheckClientPassport increments it, so the
 * client being dismissed is InspectedClients minus one. Halfway to the carriage the next client
 * starts walking. Once the last one arrives, every client object is destroyed and play returns to
 * the inspector.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FlashbackManager : MonoBehaviour
{
    public List<CharacterDescriptionData> Clients;
    /// <summary>
    /// Index of the next client to inspect; once a passport is shown it already points past that
    /// client.
    /// </summary>
    int InspectedClients = 0;
    public GameObject DocumentParent;
    public GameObject Tuto;

    public PassportMaker _Maker;
    public GameObject _ClientPrefab;
    public Transform _ClientSpawnPoint;
    public Transform _ClientVampireTarget;
    public Transform _ClientCarriageTarget;
    public float _ClientSpeed;

    private List<GameObject> _ClientsObjects = null;
    private List<Vector3> _ClientsBasePos;


    public Animator MainAnimator;
    public Animator PassportAnimator;

    public GameJamToolkit.EasyEffectTranslate CarriageAnim;

    private void OnEnable()
    {
    }

    public void SpawnClients()
    {
        _ClientsObjects = new List<GameObject>();
        _ClientsBasePos = new List<Vector3>();

        for (int i = 0; i < Clients.Count; i++)
        {
            // Spreads the queue: even indices get j = -1 and odd ones j = 1, so x offsets are 0,
            // 0.15, -0.3 and 0.45 for i = 0..3.
            int top = i % 2;
            float j = top - 0.5f;
            j *= 2;

            GameObject newClient = Instantiate<GameObject>(_ClientPrefab, _ClientSpawnPoint);
            newClient.transform.localPosition = new Vector3(0.15f * j * i, 0f, 0f);
            // World positions are stored after placement so each walk starts from that client's
            // own spot.
            _ClientsBasePos.Add(newClient.transform.position);
            _ClientsObjects.Add(newClient);
            ClientObject clPrefabData = newClient.GetComponent<ClientObject>();
            if (clPrefabData != null)
            {
                clPrefabData.InitClient(Clients[i]);
            }
        }
    }


    public void InitFlashBack()
    {
        DocumentParent.SetActive(false);
        SpawnClients();
        InspectedClients = 0;
        InspectNextClient();
    }

    public void InspectNextClient()
    {
        if (Clients.Count < 1)
        {
            Debug.LogWarning("No Clients to check");
            return;
        }

        StartCoroutine(ClientAnimation());
    }

    public System.Collections.IEnumerator ClientAnimation()
    {
        Vector3 basePos = _ClientsBasePos[InspectedClients];
        GameObject client = _ClientsObjects[InspectedClients];
        CharacterDescriptionData charDesc = Clients[InspectedClients];


        float linearValue = 0.0f;
        float curveValue = 0.0f;

        GameFlow.PlayFootStepLoopSound();
        bool reached = false;
        while (!reached)
        {
            if (linearValue >= 1.0f)
            {
                client.transform.position = _ClientVampireTarget.position;
                reached = true;
                GameFlow.StopFootStepLoopSound();
                yield return null;
            }

            // Progress grows by _ClientSpeed per second, so a speed of 0.5 takes about two
            // seconds; the curve reshapes it before the lerp.
            linearValue += _ClientSpeed * Time.deltaTime;
            curveValue = charDesc.CarriageReachMovementCurve.Evaluate(linearValue);

            client.transform.position = Vector3.Lerp(basePos, _ClientVampireTarget.position, curveValue);
            yield return null;
        }

        // The passport is shown and the cursor advanced only after arrival.
        CheckClientPassport();
    }


    public System.Collections.IEnumerator GoToCarriage(int lastClient)
    {

        GameObject client = _ClientsObjects[lastClient];
        CharacterDescriptionData charDesc = Clients[lastClient];
        SpriteRenderer sprite = client.GetComponent<SpriteRenderer>();

        float linearValue = 0.0f;
        float curveValue = 0.0f;


        GameFlow.PlayFootStepLoopSound();
        bool reached = false;
        bool startedNextClient = false;

        while (!reached)
        {
            if (linearValue >= 1.0f)
            {
                client.transform.position = _ClientVampireTarget.position;
                reached = true;
                GameFlow.StopFootStepLoopSound();
                GameFlow.PlayBoardingCarriageSound();

                //HERE: Shut done this object as it has been loaded
                client.SetActive(false);
                CarriageAnim.StartEffect(true);

                yield return null;
            }
            else if (linearValue >= 0.5f && !startedNextClient)
            {
                //does not trigger if there is just one player
                if (InspectedClients != Clients.Count)
                {
                    // Starting the next walk here lets it overlap the second half of this one;
                    // startedNextClient limits it to a single start.
                    InspectNextClient();
                }
                startedNextClient = true;
            }


            linearValue += _ClientSpeed * Time.deltaTime;
            // Clamping keeps the curve input within 0..1, so the last step lands exactly on the
            // target.
            linearValue = Mathf.Clamp01(linearValue);
            curveValue = charDesc.CarriageReachMovementCurve.Evaluate(linearValue);
            client.transform.position = Vector3.Lerp(_ClientVampireTarget.position, _ClientCarriageTarget.position, curveValue);
            yield return null;
        }

        // The scene ends only if every client has been inspected by the time this walk finishes.
        if (InspectedClients == Clients.Count)
        {
            OnFlashbackAnimationEnd();
        }
    }

    public void CheckClientPassport()
    {
        DocumentParent.SetActive(true);

        _Maker.GeneratePassport(Clients[InspectedClients]);

        GameFlow.PlayPaperSoundIn();

        InspectedClients++;
    }

    public void CloseDocument()
    {
        Tuto.SetActive(false);
        DocumentParent.SetActive(false);

        GameFlow.PlayPaperSoundOut();

        // Passes the index of the client whose passport was just closed, since CheckClientPassport
        // already advanced the cursor.
        StartCoroutine(GoToCarriage(InspectedClients - 1));
    }

    public void OnFlashbackAnimationEnd()
    {
        foreach (GameObject client in _ClientsObjects)
        {
            Destroy(client);
        }

        _ClientsObjects.Clear(); ;
        _ClientsBasePos.Clear();

        EndScene();
    }

    public void EndScene()
    {
        GameFlow.Instance.ShowInspector();
    }
}
