/// <summary>
/// Exposes string.Format under Utility.Text.Format, with the same arguments and result.
/// </summary>
public static class Utility
{
    public static class Text
    {
        public static string Format(string format, params object[] args)
        {
            return string.Format(format, args);
        }
    }
}
