// Stand-in for Unity's post-processing package (written for this project, not Unity's code).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessEffectSettings : ScriptableObject
    {
        public bool active = true;
        /// <summary>The parameters the volume applies, gathered once when the effect is added, as Unity does.</summary>
        public List<ParameterOverride> parameters;
    }

    public abstract class ParameterOverride { }

    public class ParameterOverride<T> : ParameterOverride
    {
        public T value;
        public bool overrideState;
    }

    public enum ScreenSpaceReflectionPreset { Lower, Low, Medium, High, Overkill }
    public sealed class ScreenSpaceReflectionPresetParameter : ParameterOverride<ScreenSpaceReflectionPreset> { }

    public sealed class ScreenSpaceReflections : PostProcessEffectSettings
    {
        public ScreenSpaceReflectionPresetParameter preset = new ScreenSpaceReflectionPresetParameter();
    }

    public sealed class AmbientOcclusion : PostProcessEffectSettings { }
    public sealed class Bloom : PostProcessEffectSettings { }

    public sealed class PostProcessProfile : ScriptableObject
    {
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();
        /// <summary>
        /// Adding an effect type the profile already holds appends a second entry in this stub;
        /// Unity's PostProcessProfile.AddSettings throws an InvalidOperationException instead.
        /// </summary>
        public T AddSettings<T>() where T : PostProcessEffectSettings, new()
        {
            var s = new T();
            s.parameters = typeof(T).GetFields().Where(f => typeof(ParameterOverride).IsAssignableFrom(f.FieldType))
                .Select(f => (ParameterOverride)f.GetValue(s)).ToList();
            settings.Add(s);
            return s;
        }
        public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings
        {
            outSetting = settings.OfType<T>().FirstOrDefault();
            return outSetting != null;
        }
    }

    public sealed class PostProcessVolume : MonoBehaviour
    {
        public PostProcessProfile profile;

        /// <summary>Stand-in only, for the example's inspect: each effect, on or off, and the parameters it applies.</summary>
        public string[] effects => profile == null ? new string[0] : profile.settings.Select(s => s.GetType().Name + (s.active ? " on" : " off")
            + string.Concat(s.parameters.OfType<ScreenSpaceReflectionPresetParameter>().Select(p => " " + p.value + (p.overrideState ? " (override)" : "")))).ToArray();
    }
}

namespace UnityEngine
{
    public class ScriptableObject : Object { }
}
