// Stand-in for Syncfusion.Blazor (not served here): the shared helper the other stand-ins use to read and write
// a model's properties by name and to convert values between text and property types.
using System.Collections;
using System.Globalization;
using System.Reflection;

namespace Syncfusion.Blazor;

public static class StandInFields
{
    /// <summary>The public instance property called name: exact spelling first, then any case.</summary>
    public static PropertyInfo Find(Type type, string name)
    {
        if (type == null || string.IsNullOrEmpty(name)) return null;
        const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
        try { return type.GetProperty(name, flags) ?? type.GetProperty(name, flags | BindingFlags.IgnoreCase); }
        catch (AmbiguousMatchException) { return type.GetProperties(flags).FirstOrDefault(p => p.Name == name); }
    }

    public static object Get(object item, string name) => item == null ? null : Find(item.GetType(), name)?.GetValue(item);

    /// <summary>Converts value to the property's type and stores it; false when there is no such writable property.</summary>
    public static bool Set(object item, string name, object value)
    {
        var p = item == null ? null : Find(item.GetType(), name);
        if (p == null || !p.CanWrite) return false;
        p.SetValue(item, ConvertTo(value, p.PropertyType));
        return true;
    }

    /// <summary>Converts text, numbers and booleans to type; empty text becomes null or the type's default.</summary>
    public static object ConvertTo(object value, Type type)
    {
        var target = Nullable.GetUnderlyingType(type) ?? type;
        bool nullable = !type.IsValueType || target != type;
        if (value == null || (value is string e && e.Length == 0 && target != typeof(string)))
            return nullable ? null : Activator.CreateInstance(type);
        if (target.IsInstanceOfType(value)) return value;
        if (target == typeof(string)) return Text(value);
        string s = Convert.ToString(value, CultureInfo.InvariantCulture);
        if (target == typeof(bool)) return s == "on" || s == "1" || bool.Parse(s);
        if (target.IsEnum) return Enum.Parse(target, s, true);
        if (target == typeof(DateTime)) return DateTime.Parse(s, CultureInfo.InvariantCulture);
        if (target == typeof(Guid)) return Guid.Parse(s);
        return Convert.ChangeType(value is string ? s : value, target, CultureInfo.InvariantCulture);
    }

    /// <summary>The shown text of a value: formatted when a format is given, empty for null.</summary>
    public static string Text(object value, string format = null)
    {
        if (value == null) return "";
        if (!string.IsNullOrEmpty(format) && value is IFormattable f) return f.ToString(format, CultureInfo.CurrentCulture);
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    /// <summary>Equal values, also when one is a number and the other its text (a key 5 and "5").</summary>
    public static bool SameValue(object a, object b) =>
        Equals(a, b) || (a != null && b != null && Text(a) == Text(b));

    /// <summary>A shallow copy of item (its public and private fields).</summary>
    public static T Copy<T>(T item) => item == null ? item
        : (T)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(item, null);

    /// <summary>The values of a single value or a list of values as text.</summary>
    public static List<string> Texts(object value) => value switch
    {
        null => new List<string>(),
        string s => new List<string> { s },
        IEnumerable list => list.Cast<object>().Select(o => Text(o)).ToList(),
        _ => new List<string> { Text(value) },
    };

    /// <summary>Texts as a value of type: an array of the element type, or the first text converted.</summary>
    public static object FromTexts(IList<string> texts, Type type)
    {
        if (type.IsArray)
        {
            var array = Array.CreateInstance(type.GetElementType()!, texts.Count);
            for (int i = 0; i < texts.Count; i++) array.SetValue(ConvertTo(texts[i], type.GetElementType()), i);
            return array;
        }
        return ConvertTo(texts.FirstOrDefault(), type);
    }
}
