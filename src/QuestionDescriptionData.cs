/*
 * Asset type holding a list of questions, created from the asset menu.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "ScriptableObjects/QuestionDescriptionData", order = 2)]
public class QuestionDescriptionData : ScriptableObject
{
    [SerializeField]
    public List<QuestionStruct> QuestionList;

}
