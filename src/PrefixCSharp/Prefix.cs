/*
 * Adds a Toggle extension that returns the negation of a bool.
 */
namespace BlazorApp.PrefixCSharp;

public static class Prefix
{
    public static bool Toggle(this bool value) => !value;
}
