// Stand-in for UnityEngine.Shader / Collider / BoxCollider (Unity engine): plain holders, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> Shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            // Never null here, unlike Unity, which returns null for unknown shaders.
            if (!Shaders.TryGetValue(name, out Shader s))
            {
                Shaders[name] = s = new Shader { name = name };
            }
            return s;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
    }
}
