// Stand-in for UnityEngine.TextAsset: a text file of the project's assets, made in code by the host.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }

        public override string ToString()
        {
            return text;
        }
    }
}
