/*
 * Asset type holding one Image reference named Falsified, created from the asset menu.
 */
using UnityEngine;
using UnityEngine.UI;
[CreateAssetMenu(fileName = "Data", menuName = "Passport/LayoutStyleContainer", order = 0)]
public class PassportLayoutStyleContainer : ScriptableObject
{
    public Image Falsified;
}
