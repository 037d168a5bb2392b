// Stand-in for Unity's engine: a UI text.
namespace UnityEngine.UI;

public class Text : Component
{
    public string text = "";
    public Color color = Color.black;
}
