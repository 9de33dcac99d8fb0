// Stand-in for Unity's Localization package (not the real package): Locale and its identifier.
namespace UnityEngine.Localization
{
    public struct LocaleIdentifier
    {
        public string Code { get; }

        public LocaleIdentifier(string code)
        {
            Code = code;
        }

        public override string ToString() => Code;
    }

    /// <summary>A language the game can be shown in.</summary>
    public class Locale : ScriptableObject
    {
        public LocaleIdentifier Identifier { get; set; }
        public string LocaleName { get; set; }

        public static Locale CreateLocale(string code)
        {
            return new Locale { Identifier = new LocaleIdentifier(code), LocaleName = code, name = code };
        }

        public override string ToString() => LocaleName;
    }
}
