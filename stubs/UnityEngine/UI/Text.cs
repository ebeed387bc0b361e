// Stand-in for Unity UI's Text: the string it shows.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public virtual string text { get; set; } = "";
    }
}
