// Stand-in of the two Standard Assets image-effect classes the game uses; no drawing. Not the
// Standard Assets themselves.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class SunShafts : MonoBehaviour { }

    public class ImageEffectBase : MonoBehaviour
    {
        public Shader shader;
        Material m_Material;

        protected Material material
        {
            get
            {
                if (m_Material == null) m_Material = new Material(shader);
                return m_Material;
            }
        }
    }
}
