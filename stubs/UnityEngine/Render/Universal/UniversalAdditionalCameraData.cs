// Stand-in for URP's UnityEngine.Rendering.Universal camera data: the per-camera component holding the
// render type and the overlay camera stack, and the Camera extension that gets or adds it.
using System.Collections.Generic;

namespace UnityEngine.Rendering.Universal
{
    public enum CameraRenderType
    {
        Base,
        Overlay,
    }

    public class UniversalAdditionalCameraData : MonoBehaviour
    {
        [SerializeField] CameraRenderType m_CameraType = CameraRenderType.Base;
        [SerializeField] List<Camera> m_Cameras = new List<Camera>();

        public CameraRenderType renderType { get => m_CameraType; set => m_CameraType = value; }

        /// The live list (edits change the stack); only a Base camera has one, as in URP.
        public List<Camera> cameraStack
        {
            get
            {
                if (m_CameraType != CameraRenderType.Base)
                {
                    Debug.LogWarning(string.Format("{0}: This camera is of {1} type. Only Base cameras can have a camera stack.", name, m_CameraType));
                    return null;
                }
                return m_Cameras;
            }
        }
    }

    public static class CameraExtensions
    {
        public static UniversalAdditionalCameraData GetUniversalAdditionalCameraData(this Camera camera)
        {
            var data = camera.gameObject.GetComponent<UniversalAdditionalCameraData>();
            return data != null ? data : camera.gameObject.AddComponent<UniversalAdditionalCameraData>();
        }
    }
}
