// Stand-in for Unity's Localization package (not the real package): LocalizationSettings and its locales.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Localization.Settings
{
    /// <summary>The locales the project offers, in the order the language settings index them.</summary>
    public class LocalesProvider
    {
        public List<Locale> Locales { get; } = new List<Locale>();
    }

    public static class LocalizationSettings
    {
        private static Locale selectedLocale;

        /// <summary>
        /// The locale list is project data (not in the scripts): the host or a test adds the locales
        /// the language options show, e.g. <c>Locales.Add(Locale.CreateLocale("en"))</c>.
        /// </summary>
        public static LocalesProvider AvailableLocales { get; } = new LocalesProvider();

        /// <summary>The chosen locale; before any choice, the first available one.</summary>
        public static Locale SelectedLocale
        {
            get
            {
                if (selectedLocale == null && AvailableLocales.Locales.Count > 0)
                    return AvailableLocales.Locales[0];
                return selectedLocale;
            }
            set { selectedLocale = value; }
        }

        /// <summary>Nothing is loaded here, so initialization is already complete: a coroutine that
        /// yields it goes on at once.</summary>
        public static IEnumerator InitializationOperation
        {
            get { yield break; }
        }
    }
}
