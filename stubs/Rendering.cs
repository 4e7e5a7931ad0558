// Stand-in for the game engine's post-processing volumes: a profile holds its effects and their
// parameters; nothing is rendered.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Rendering
{
    public class Volume : Behaviour
    {
        public VolumeProfile profile;
    }

    public class VolumeProfile : ScriptableObject
    {
        public List<VolumeComponent> components = new List<VolumeComponent>();

        /// <summary>
        /// Adding an effect type the profile already holds appends a second copy in this stub, and
        /// TryGet then returns the first one; Unity's VolumeProfile.Add throws instead.
        /// </summary>
        public T Add<T>() where T : VolumeComponent
        {
            T component = CreateInstance<T>();
            components.Add(component);
            return component;
        }

        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            component = components.OfType<T>().FirstOrDefault();
            return component != null;
        }

        // A copied profile holds copies of its effects, parameters included.
        internal override Object Copy()
        {
            VolumeProfile copy = (VolumeProfile)base.Copy();
            copy.components = components.Select(c => c.CopyWithParameters()).ToList();
            return copy;
        }
    }

    public class VolumeComponent : ScriptableObject
    {
        internal VolumeComponent CopyWithParameters()
        {
            VolumeComponent copy = (VolumeComponent)Copy();
            foreach (FieldInfo f in GetType().GetFields())
            {
                if (f.GetValue(this) is VolumeParameter p) f.SetValue(copy, p.Copy());
            }
            return copy;
        }
    }

    public abstract class VolumeParameter
    {
        public bool overrideState;

        internal VolumeParameter Copy() => (VolumeParameter)MemberwiseClone();
    }

    public class VolumeParameter<T> : VolumeParameter
    {
        protected T current;

        public VolumeParameter(T value) { current = value; }

        public virtual T value { get => current; set => current = value; }
    }

    public class ClampedFloatParameter : VolumeParameter<float>
    {
        readonly float min, max;

        public ClampedFloatParameter(float value, float min, float max) : base(value) { this.min = min; this.max = max; }

        public override float value { get => current; set => current = Mathf.Clamp(value, min, max); }
    }

    public class Vector2Parameter : VolumeParameter<Vector2>
    {
        public Vector2Parameter(Vector2 value) : base(value) { }
    }
}

namespace UnityEngine.Rendering.Universal
{
    public sealed class Vignette : VolumeComponent
    {
        public ClampedFloatParameter intensity = new ClampedFloatParameter(0f, 0f, 1f);
        public Vector2Parameter center = new Vector2Parameter(new Vector2(0.5f, 0.5f));
        public ClampedFloatParameter smoothness = new ClampedFloatParameter(0.2f, 0.01f, 1f);
    }
}
