// Stand-in for Syncfusion.Blazor (not served here): the shared helper the other stand-ins use to read and write
// a model's properties by name and to convert values between text and property types.
using System.Collections;
using System.Globalization;
using System.Reflection;

namespace Syncfusion.Blazor;

public static class StandInFields
{
    /// <summary>The public instance property called name.</summary>
    public static PropertyInfo Find(Type type, string name) => type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);

    public static object Get(object item, string name) => Find(item.GetType(), name)?.GetValue(item);

    /// <summary>Converts value to the property's type and stores it.</summary>
    public static void Set(object item, string name, object value)
    {
        var p = Find(item.GetType(), name);
        p.SetValue(item, ConvertTo(value, p.PropertyType));
    }

    /// <summary>Converts the text of an input to type; empty text becomes null or the type's default.</summary>
    public static object ConvertTo(object value, Type type)
    {
        var target = Nullable.GetUnderlyingType(type) ?? type;
        bool nullable = !type.IsValueType || target != type;
        if (value == null || (value is string e && e.Length == 0 && target != typeof(string)))
            return nullable ? null : Activator.CreateInstance(type);
        if (target.IsInstanceOfType(value)) return value;
        if (target == typeof(DateTime)) return DateTime.Parse((string)value, CultureInfo.InvariantCulture);
        return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
    }

    /// <summary>The shown text of a value: formatted when a format is given, empty for null.</summary>
    public static string Text(object value, string format = null)
    {
        if (value == null) return "";
        if (!string.IsNullOrEmpty(format) && value is IFormattable f) return f.ToString(format, CultureInfo.CurrentCulture);
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    /// <summary>A shallow copy of item (its public and private fields).</summary>
    public static T Copy<T>(T item) =>
        (T)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(item, null);

    /// <summary>The values of a list of values as text.</summary>
    public static List<string> Texts(IEnumerable list) => list?.Cast<object>().Select(o => Text(o)).ToList() ?? new List<string>();

    /// <summary>Texts as an array of type's element type.</summary>
    public static object FromTexts(IList<string> texts, Type type)
    {
        var array = Array.CreateInstance(type.GetElementType()!, texts.Count);
        for (int i = 0; i < texts.Count; i++) array.SetValue(ConvertTo(texts[i], type.GetElementType()), i);
        return array;
    }
}
