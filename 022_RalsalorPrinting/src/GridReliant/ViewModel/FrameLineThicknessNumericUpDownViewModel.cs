/*
 * Provides a ribbon numeric up-down for the frame line thickness, given in millimetres. It is
 * configured with 0.25 and 100.0 and steps by 0.25. The two static converters handed to the base
 * map between the generic NumericUpDownValue and LineThickness in each direction. Each
 * SelectedMarkingDocumentEvent resets the value to 0.25, so a newly selected document starts from
 * the default thickness.
 */
namespace Ralsalor.Printing.GridReliant.ViewModel
{
    using System;
    using Core;
    using Core.MarkerComponents;
    using Core.ViewModels;

    public class FrameLineThicknessNumericUpDownViewModel : RibbonNumericUpDownViewModel<LineThickness>
    {
        private const double DefaultValue = 0.25;

        private static readonly NumericUpDownParameters ValueParams =
            new NumericUpDownParameters(DefaultValue, DefaultValue, 100.0, DefaultValue);

        public FrameLineThicknessNumericUpDownViewModel(
            Prism.Events.IEventAggregator eventAggregator,
            Prism.Commands.DelegateCommand<LineThickness> numericUpDownCommand)
            : base(
                eventAggregator,
                ValueParams,
                numericUpDownCommand,
                FromViewModelValue,
                FromLineThickness)
        {
            base.SmallChange = DefaultValue;
            base.Unit = Properties.Resources.RibbonUnitMM;
            base.IsInteger = false;
            base.MinWidth = 68;
            base.MaxWidth = 68;

            // The null-conditional means no subscription is made if GetEvent returns null, and
            // then the reset on document change never happens.
            eventAggregator.GetEvent<Business.Events.SelectedMarkingDocumentEvent>()?.Subscribe(
                this.OnSelectedMarkingDocumentEvent);
        }

        private void OnSelectedMarkingDocumentEvent(Domain.Entities.IMarkingDocument e)
        {
            // Goes through the Value property rather than a field, so the base class's handling of
            // a new value applies.
            this.Value = DefaultValue;
        }

        public bool CommandEnabled
        {
            get
            {
                // Hard-coded, so the command is never disabled by this view model.
                return true;
            }
        }

        private static NumericUpDownValue FromLineThickness(LineThickness e)
        {
            return new NumericUpDownValue(e.DoubleValue);
        }

        private static LineThickness FromViewModelValue(NumericUpDownValue e)
        {
            return new LineThickness(e.Value);
        }
    }
}
