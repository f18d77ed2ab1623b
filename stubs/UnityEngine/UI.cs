// Stands in for the Unity engine's UI: a label holds its text and draws nothing.
namespace UnityEngine.UI;

public class Text : MonoBehaviour
{
    public string text;
}
