using Telerik.Windows.Controls;

namespace Ralsalor.CompositePresentation
{
    /// <summary>
    /// Gives the controls the program's own text for a key when its resources hold one, else the
    /// controls' default text.
    /// </summary>
    public class CustomLocalizationManager : LocalizationManager
    {
        public override string GetStringOverride(string key)
        {
            return Properties.Resources.ResourceManager.GetString(key, Properties.Resources.Culture) ?? base.GetStringOverride(key);
        }
    }
}
