/*
 * Shows a character's client sprite on this object's SpriteRenderer. The renderer is cached on
 * enable, so InitClient must run after the object has been enabled.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class ClientObject : MonoBehaviour
{
    private SpriteRenderer _SpriteRenderer;
    private CharacterDescriptionData _CharacterDescription;

    void OnEnable()
    {
        _SpriteRenderer = this.gameObject.GetComponent<SpriteRenderer>();
    }

    public void InitClient(CharacterDescriptionData c)
    {
        _CharacterDescription = c;
        //generate sprite client from character description
        _SpriteRenderer.sprite = _CharacterDescription.ClientBaseImage;
    }
}
