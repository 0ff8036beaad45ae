/*
 * Fills a passport display from a character's data: the base sprite goes on this object's
 * SpriteRenderer and the identity fields go into text labels. The renderer is cached on enable, so
 * GeneratePassport must be called once the object has been enabled.
 */
using TMPro;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class PassportMaker : MonoBehaviour
{
    [HideInInspector]
    public CharacterDescriptionData _CharacterDescriptionData;
    private SpriteRenderer _SpriteRenderer;

    [SerializeField]
    private TextMeshPro _FirstName;
    [SerializeField]
    private TextMeshPro _LastName;
    [SerializeField]
    private TextMeshPro _Age;
    [SerializeField]
    private TextMeshPro _Sex;
    [SerializeField]
    private TextMeshPro _Height;
    [SerializeField]
    private TextMeshPro _Nationality;
    [SerializeField]
    private TextMeshPro _Job;

    void OnEnable()
    {
        _SpriteRenderer = GetComponent<SpriteRenderer>();
    }

    public void GeneratePassport(CharacterDescriptionData character)
    {
        _CharacterDescriptionData = character;
        _SpriteRenderer.sprite = _CharacterDescriptionData.PassportBaseImage;
        _FirstName.text = _CharacterDescriptionData.Firstname;
        _LastName.text = _CharacterDescriptionData.LastName;
        // Enum fields are shown through ToString, so labels read the enum member names; numbers
        // use default formatting.
        _Age.text = _CharacterDescriptionData.Age.ToString();
        _Sex.text = _CharacterDescriptionData.Sex.ToString();
        _Height.text = _CharacterDescriptionData.HeightInCm.ToString();
        _Nationality.text = _CharacterDescriptionData.Nationality.ToString();
        _Job.text = _CharacterDescriptionData.Job.ToString();
    }
}
