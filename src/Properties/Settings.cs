// Companion partials of the generated Settings/GUI classes (the place Visual Studio keeps for hand-written
// settings code). Mono's LocalFileSettingsProvider writes a setting that was only read, never set, as an
// empty <value/>, so after any Save() every such string setting comes back as "" at the next start
// (Allow, Language, FakePassword, ...). Setting each loaded value to itself before saving makes Mono
// serialize the real value; on .NET Framework it only means that user.config lists every setting.
namespace Torratia.Properties
{
    internal sealed partial class Settings
    {
        /// <summary>
        /// Both Save overrides take the shared lock, so Settings and GUI never write the file at
        /// the same moment.
        /// </summary>
        public override void Save()
        {
            lock (SettingsSave.SyncObj)
            {
                // Must come before base.Save(): only values marked as set are written with their
                // real content.
                SettingsSave.MarkLoadedValuesDirty(this);
                base.Save();
            }
        }
    }

    internal sealed partial class GUI
    {
        public override void Save()
        {
            lock (SettingsSave.SyncObj)
            {
                SettingsSave.MarkLoadedValuesDirty(this);
                base.Save();
            }
        }
    }

    internal static class SettingsSave
    {
        // Settings and GUI write the same user.config: one save at a time, from whichever thread.
        public static readonly object SyncObj = new object();

        public static void MarkLoadedValuesDirty(global::System.Configuration.ApplicationSettingsBase settings)
        {
            foreach (global::System.Configuration.SettingsProperty property in settings.Properties)
            {
                // Reading through the indexer loads the value, so every property is loaded before
                // it is written back.
                object value = settings[property.Name];
                // Null is skipped, so a setting without a value is not marked as set.
                if (value != null)
                {
                    settings[property.Name] = value;
                }
            }
        }
    }
}
