using UnityEngine.Rendering.PostProcessing;

/// <summary>
/// The outline effect's settings in the post-processing profile.
/// </summary>
[System.Serializable]
public sealed class PostProcessOutline : PostProcessEffectSettings
{
}
