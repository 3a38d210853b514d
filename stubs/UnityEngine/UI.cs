// Stand-in for Unity's UI widgets (UnityEngine.UI): plain state holders the game reads and writes.
namespace UnityEngine.UI;

public class Text : MonoBehaviour { public string text = ""; }

public class Image : MonoBehaviour
{
    public Sprite sprite;
    public Color color = Color.white;
    public float fillAmount = 1f;
}

public class Button : MonoBehaviour { public bool interactable = true; }

public class Scrollbar : MonoBehaviour { public float size; }
