/// <summary>
/// Curves mapping thumb distance from centre to output strength.
/// </summary>
[System.Serializable]
public enum OutputForceType
{
    Linear,
    Cubic,
    Exponential
}
