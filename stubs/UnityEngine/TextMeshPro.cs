// A plain stand-in for TextMesh Pro, not the package itself: only what the game's scripts and the host use.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : Component
    {
        public string text;

        public void SetText(string text) => this.text = text;
    }
}
