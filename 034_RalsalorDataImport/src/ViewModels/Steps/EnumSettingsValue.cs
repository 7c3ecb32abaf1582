using Prism.Events;
using Ralsalor.Core.DataImport;
using System;
using System.Globalization;
using System.Linq;
using System.Resources;

namespace Ralsalor.DataImport.ViewModels.Steps
{
    /// <summary>
    /// Combo settings value whose options are the values of enum T, in the order Enum.GetValues
    /// returns them.
    /// </summary>
    public class EnumSettingsValue<T> : ComboSettingsValue where T : struct
    {
        private readonly ResourceManager _resourceManager;

        public EnumSettingsValue(IEventAggregator eventAggregator, ResourceManager resourceManager) 
            : base(eventAggregator) 
        {
            _resourceManager = resourceManager;

            // Filter is virtual and called from the base constructor, so an override runs before
            // the derived constructor body; it must not depend on derived fields.
            // Distinct: members that alias another value give one option, not two with the same value.
            foreach (var option in Enum.GetValues(typeof(T)).Cast<T>().Distinct().Where(Filter).Select(GetEnumComboOption).ToList())
            {
                Options.Add(option);
            }
        }

        private ComboOption GetEnumComboOption(T e)
        {
            var elementName = Enum.GetName(typeof(T), e);
            // Resource keys are "TypeName_MemberName", for example "Orientation_Left"; a missing
            // key gives a null label from GetString.
            var key = string.Format(CultureInfo.CurrentCulture, "{0}_{1}", typeof(T).Name, elementName);
            // The stored value is the numeric form ("D"), so renaming an enum member keeps saved
            // values valid but renumbering breaks them.
            return new ComboOption(_resourceManager.GetString(key, DataImport.Properties.Resources.Culture), Enum.Format(typeof(T), e, "D"));
        }
        
        protected virtual bool Filter(T item)
        {
            return true;
        }
    }
}
