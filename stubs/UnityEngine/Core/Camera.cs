// Stand-in for UnityEngine.Camera: holds its settings and converts between world, viewport and screen points (orthographic or perspective). Nothing is drawn.
using System.Linq;

namespace UnityEngine
{

    public class Camera : Behaviour
    {

        public static Camera main
        {
            get
            {
                Camera[] all = allCameras;
                return all.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? all.FirstOrDefault();
            }
        }

        public static Camera[] allCameras
        {
            get { return FindObjectsOfType<Camera>(); }
        }
    }
}
