/*
 * Extension methods read the text or an attribute of a possibly missing XElement as a string,
 * Int32, Double or Boolean, and return the caller's default when the element or attribute is
 * absent. They guard only against absence: a value that is present is parsed as it stands, so
 * malformed numbers still throw.
 */
using System;
using System.Xml.Linq;

namespace ZalvaRo
{
public static class XElementExtension
{

    public static String SafeValue(this XElement element, String defaultValue)
    {
        if (element == null) return defaultValue;
        if (element.Value == null) return defaultValue;
        return element.Value;
    }

    public static String SafeAttribute(this XElement element, XName name, String defaultValue)
    {
        if (element == null) return defaultValue;
        if (element.Attribute(name) == null) return defaultValue;
        if (element.Attribute(name).Value == null) return defaultValue;
        return element.Attribute(name).Value;
    }

    public static Int32 SafeValue(this XElement element, Int32 defaultValue)
    {
        if (element == null) return defaultValue;
        if (element.Value == null) return defaultValue;
        // Int32.Parse uses the current culture and throws on empty or non-numeric text, so an
        // empty element raises an exception instead of yielding the default.
        return Int32.Parse(element.Value);
    }

    public static Double SafeValue(this XElement element, Double defaultValue)
    {
        if (element == null) return defaultValue;
        if (element.Value == null) return defaultValue;
        // The invariant culture makes "2.5" parse to 2.5 whatever the machine's locale.
        return Double.Parse(element.Value, System.Globalization.CultureInfo.InvariantCulture);
    }

    public static Int32 SafeAttribute(this XElement element, XName name, Int32 defaultValue)
    {
        if (element == null) return defaultValue;
        if (element.Attribute(name) == null) return defaultValue;
        if (element.Attribute(name).Value == null) return defaultValue;
        return Int32.Parse(element.Attribute(name).Value);
    }

    public static Double SafeAttribute(this XElement element, XName name, Double defaultValue)
    {
        if (element == null) return defaultValue;
        if (element.Attribute(name) == null) return defaultValue;
        if (element.Attribute(name).Value == null) return defaultValue;
        return Double.Parse(element.Attribute(name).Value, System.Globalization.CultureInfo.InvariantCulture);
    }

    public static Boolean SafeValue(this XElement element, Boolean defaultValue)
    {
        if (element == null) return defaultValue;
        if (element.Value == null) return defaultValue;
        // The comparison is exact and case-sensitive: only "true" gives true, while "True", "1" or
        // empty text give false, not the default.
        return element.Value == "true";
    }

    public static Boolean SafeAttribute(this XElement element, XName name, Boolean defaultValue)
    {
        if (element == null) return defaultValue;
        if (element.Attribute(name) == null) return defaultValue;
        if (element.Attribute(name).Value == null) return defaultValue;
        return element.Attribute(name).Value == "true";
    }

}

}
