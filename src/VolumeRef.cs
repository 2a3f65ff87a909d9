/// <summary>
/// Wraps a float in an object so one volume value can be shared by reference.
/// </summary>
public class VolumeRef
{
    public float Value { get; set; }
    public VolumeRef(float value)
    {
        Value = value;
    }
}
