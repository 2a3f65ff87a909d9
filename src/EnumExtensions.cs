/// <summary>
/// Returns the text of the DescriptionAttribute on an enum value, or null when the value is not an
/// enum, matches no declared member, or that member has no attribute. It finds the member by
/// comparing each declared value, unboxed as int, with the value's ToInt32 under the invariant
/// culture, then reads attributes from the member found by name.
/// </summary>
public static class EnumExtensions
{
    public static string GetDescription<T>(this T e) where T : global::System.IConvertible
    {
        string result = null;
        if ((object)e is global::System.Enum)
        {
            global::System.Type type = e.GetType();
            foreach (object value in global::System.Enum.GetValues(type))
            {
                if ((int)value == e.ToInt32(global::System.Globalization.CultureInfo.InvariantCulture))
                {
                    object[] customAttributes = type.GetMember(global::System.Enum.GetName(type, e))[0].GetCustomAttributes(typeof(global::System.ComponentModel.DescriptionAttribute), inherit: false);
                    if (customAttributes.Length == 0)
                    {
                        break;
                    }
                    result = ((global::System.ComponentModel.DescriptionAttribute)customAttributes[0]).Description;
                    break;
                }
            }
        }
        return result;
    }
}
