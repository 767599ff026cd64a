// Stand-in for Unity's Universal Render Pipeline package (volumes, post effects, 2D lights and
// shadows), not the real one: it keeps the values the scripts set and draws nothing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering
{
    public class VolumeComponent : ScriptableObject { }

    public class VolumeProfile : ScriptableObject
    {
        private readonly List<VolumeComponent> overrides = new List<VolumeComponent>();

        /// <summary>
        /// Adding a component type the profile already holds just appends a second one here, unlike
        /// Unity, which throws; TryGet then returns the first.
        /// </summary>
        public T Add<T>() where T : VolumeComponent, new()
        {
            T component = CreateInstance<T>();
            overrides.Add(component);
            return component;
        }

        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            component = overrides.OfType<T>().FirstOrDefault();
            return component != null;
        }
    }

    public class Volume : Behaviour
    {
        public VolumeProfile profile { get; set; }
    }

    public class FloatParameter
    {
        public float value { get; set; }

        public void Override(float x) { value = x; }
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class Bloom : VolumeComponent
    {
        public readonly FloatParameter intensity = new FloatParameter();
    }

    public class ChromaticAberration : VolumeComponent
    {
        public readonly FloatParameter intensity = new FloatParameter();
    }
}

namespace UnityEngine.Experimental.Rendering.Universal
{
    public class Light2D : Behaviour
    {
        public float intensity { get; set; } = 1;
    }

    public class ShadowCaster2D : Behaviour { }
}
