/// <summary>
/// Five parameter kinds, valued 0 to 4 in listed order.
/// </summary>
public enum ParameterType
{
    UnityObject,
    Script,
    Int,
    Float,
    String
};
