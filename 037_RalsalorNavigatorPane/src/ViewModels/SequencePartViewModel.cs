/*
 * Edit model for one part of a generated sequence: either literal text, or a start-to-end run with
 * a step, a repeat count, padding and a baseline alignment. Every setter ignores an unchanged
 * value; otherwise it stores the new value, raises its own notification and publishes
 * AdvancedEditorSequenceUpdatedEvent. Setting the start value, end value, padding character or
 * padding toggle first reruns validation, which fills _validationList. WPF reads those messages
 * through the IDataErrorInfo indexer, which writes them back and publishes
 * AdvancedEditorSequencePartValidatedEvent, while IsValid summarises the list.
 */
using Prism.Events;
using Prism.Mvvm;
using Ralsalor.Core.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Ralsalor.Core.Helpers;
using Ralsalor.NavigatorPane.Events;
using Ralsalor.NavigatorPane.Properties;
using Ralsalor.NavigatorPane.Validators;
using Norbeza.Core.Components.Enums;

namespace Ralsalor.NavigatorPane.ViewModels
{
	[SuppressMessage(category: "Style", checkId: "IDE1006", Justification = "False alarm raised by getters.")]
	public class SequencePartViewModel : BindableBase, ISequencePartViewModel, ISequencePart, IDataErrorInfo
    {
        #region Fields

        /// <summary>
        /// Run in array order; each validator reads the live property values through its lambdas
        /// when Validate is called, not the values at construction.
        /// </summary>
        private readonly IAdvancedSequenceValidator[] _validators;
        private const string DefaultPaddingText = "0";
        private string _text;
        private bool _isPaddingEnabled;
        private string _paddingChar = DefaultPaddingText;
        /// <summary>
        /// Backs IsLeftPadding; it starts true, as does the left entry of PaddingDirections.
        /// </summary>
        private bool _requiredEnablePadding = true;
        private BaselineAlignment _baselineAlignment;
        private readonly IEventAggregator _eventAggregator;
        private string _startValue;
        private string _endValue;
        private int _stepNo;
        private bool _autoFormattingEnabled;
        private int _numberOfEach;
        private readonly ObservableCollection<PaddingDirection> _paddingDirections;
        private readonly ObservableCollection<BaselineAlignmentComboOption> _baselineAlignments;
        private string _name;
        private readonly int _index;
        private readonly bool _canTypeText;
        private readonly bool _canManagePadding;
        private readonly SequenceType _sequenceType;
        private readonly string _watermarkText;
        /// <summary>
        /// Error message per property, where empty means valid. It is seeded with the three
        /// validated names so the indexer's lookups always find a key; SetFieldList can add other
        /// names.
        /// </summary>
        private readonly IDictionary<string, string> _validationList = new Dictionary<string, string> { { nameof(StartValue), string.Empty }, { nameof(EndValue), string.Empty }, { nameof(PaddingChar), string.Empty } };

        #endregion

        #region Construstors

        public SequencePartViewModel(string name, int index, bool canTypeText, IEventAggregator eventAggregator, SequenceType sequenceType, string watermarkText, BaselineAlignment baselineAlignment)
        {
            Name = name;
            _canTypeText = canTypeText;
            // Padding can be managed only by parts that do not take typed text.
            _canManagePadding = !canTypeText;
            _eventAggregator = eventAggregator;
            _sequenceType = sequenceType;
            _watermarkText = watermarkText;
            _baselineAlignment = baselineAlignment;
            _index = index;
            _paddingChar = DefaultPaddingText;
            _requiredEnablePadding = true;
            // Repeat count and step both start at 1, and the padding character at the default "0".
            _numberOfEach = 1;
            _stepNo = 1;
            // Left carries true and right carries false; IsLeftPadding starts true.
            var paddingDirectionLeft = new PaddingDirection(Resources.PaddingLeftLabel, true);
            var paddingDirectionRight = new PaddingDirection(Resources.PaddingRightLabel, false);
            _paddingDirections = new ObservableCollection<PaddingDirection> { paddingDirectionLeft, paddingDirectionRight };
            var baseline = new BaselineAlignmentComboOption(Core.Properties.Resources.BaselineAlignmentBaselineLabel, BaselineAlignment.Baseline);
            var superscript = new BaselineAlignmentComboOption(Core.Properties.Resources.BaselineAlignmentSuperscriptLabel, BaselineAlignment.Superscript);
            var subscript = new BaselineAlignmentComboOption(Core.Properties.Resources.BaselineAlignmentSubscriptLabel, BaselineAlignment.Subscript);
            _baselineAlignments = new ObservableCollection<BaselineAlignmentComboOption> { baseline, superscript, subscript };

            // Value validators for both ends in each format, two span validators that compare
            // start with end, and the padding-character validator, which also reads
            // IsPaddingEnabled; CanBeUsed filters all of them by SequenceType.
            _validators = new IAdvancedSequenceValidator[]
            {
                new DecimalValueValidator(Resources.StartValueRequiredErrorMessage) { ValidationProperty = () => StartValue },
                new DecimalValueValidator(Resources.EndValueRequiredErrorMessage) { ValidationProperty = () => EndValue },
                new HexadecimalValueValidator(Resources.StartValueRequiredErrorMessage) { ValidationProperty = () => StartValue },
                new HexadecimalValueValidator(Resources.EndValueRequiredErrorMessage) { ValidationProperty = () => EndValue },
                new LowercaseLettersValueValidator(Resources.StartValueRequiredErrorMessage) { ValidationProperty = () => StartValue },
                new LowercaseLettersValueValidator(Resources.EndValueRequiredErrorMessage) { ValidationProperty = () => EndValue },
                new UppercaseLettersValueValidator(Resources.StartValueRequiredErrorMessage) { ValidationProperty = () => StartValue },
                new UppercaseLettersValueValidator(Resources.EndValueRequiredErrorMessage) { ValidationProperty = () => EndValue },
                
                new HexadecimalValueSpanValidator { ValidationLowerProperty = () => StartValue, ValidationUpperProperty = () => EndValue },
                new DecimalValueSpanValidator { ValidationLowerProperty = () => StartValue, ValidationUpperProperty = () => EndValue },

                new PaddingCharacterValidator { ValidationProperty = () => PaddingChar, BlockingProperty = () => IsPaddingEnabled }
            };
            // Runs once, so any error for the initial null start and end values is already stored
            // before the view first asks.
            ValidateProperties();
        }

        private void ValidateProperties()
        {
            // Validation is skipped while no validator array is assigned.
            if (_validators == null)
            {
                return;
            }

            // Clearing first removes a message once no applicable validator reports that member
            // any more.
            ResetValidators();
            foreach (var validationResult in _validators.Where(a => a.CanBeUsed(SequenceType)).Select(a => a.Validate()))
            {
                // A result with no member names counts as a pass.
                if (!validationResult.MemberNames.Any())
                {
                    continue;
                }
                
                // When several validators flag the same member, the message from the last one in
                // the array wins. The notification makes WPF query the indexer again for that
                // member.
                validationResult.MemberNames.ForEach(a => _validationList[a] = validationResult.ErrorMessage);
                validationResult.MemberNames.ForEach(RaisePropertyChanged);
            }
        }

        private void ResetValidators()
        {
            // The keys are copied into a list before any value is assigned, so the dictionary is
            // not modified while it is being enumerated.
            _validationList.Select(a => a.Key).ToList().ForEach(a => _validationList[a] = string.Empty);
        }

        #endregion

        #region Methods (public)

		/// <summary>
		/// The copy keeps only identity and display settings; text, start, end, step, repeat count
		/// and padding settings start from the constructor defaults.
		/// </summary>
		public ISequencePartViewModel Copy()
		{
			return new SequencePartViewModel(Name, Index, CanTypeText, _eventAggregator, SequenceType, WatermarkText, BaselineAlignment);
		}

		#endregion

		#region Properties (public)

		public ObservableCollection<PaddingDirection> PaddingDirections => _paddingDirections;

        public ObservableCollection<BaselineAlignmentComboOption> BaselineAlignments => _baselineAlignments;

        public string Name
        {
            get => _name;
            set => _name = value;
        }

        public int Index => _index;

        public bool CanTypeText => _canTypeText;

        public bool CanManagePadding => _canManagePadding;

        /// <summary>
        /// The payload is always true, and the event names no part or property.
        /// </summary>
        private void PublishSequenceUpdatedEvent()
        {
            _eventAggregator
                .GetEvent<AdvancedEditorSequenceUpdatedEvent>()?
                .Publish(true);
        }

        #endregion

        #region Interface implementation (public)

        public string Text
        {
            get => _text;
            set
            {
                // Ordinal string comparison, so a null text and an empty text count as different
                // values.
                if (value == _text)
                {
                    return;
                }
                _text = value;
                RaisePropertyChanged(nameof(Text));
                PublishSequenceUpdatedEvent();
            }
        }

        public BaselineAlignment BaselineAlignment
        {
            get => _baselineAlignment;
            set
            {
                if (value == _baselineAlignment)
                {
                    return;
                }

                _baselineAlignment = value;
                RaisePropertyChanged(nameof(BaselineAlignment));
                PublishSequenceUpdatedEvent();
            }
        }

        public int NumberOfEach
        {
            get => _numberOfEach;
            set
            {
                if (value == _numberOfEach)
                {
                    return;
                }
                _numberOfEach = value;
                RaisePropertyChanged(nameof(NumberOfEach));
                PublishSequenceUpdatedEvent();
            }
        }

        public string StartValue
        {
			get => _startValue;
            set
			{
                if (value == _startValue)
                {
                    return;
                }

                _startValue = value;

                // Validation runs before the notification, so a binding refreshed by it reads the
                // new error state.
                ValidateProperties();

                RaisePropertyChanged(nameof(StartValue));
                PublishSequenceUpdatedEvent();
			}
        }

        public bool IsPaddingEnabled
        {
            get => _isPaddingEnabled;
            set
            {
                if (value == _isPaddingEnabled)
                {
                    return;
                }

                _isPaddingEnabled = value;

                // Toggling padding reruns validation because the padding-character validator reads
                // this flag.
                ValidateProperties();

                RaisePropertyChanged(nameof(IsPaddingEnabled));
                PublishSequenceUpdatedEvent();
            }
        }

        public bool RepeatedNumberGeneration
        {
            get => _autoFormattingEnabled;
            set
            {
                if (value == _autoFormattingEnabled)
                {
                    return;
                }
                _autoFormattingEnabled = value;
                RaisePropertyChanged(nameof(RepeatedNumberGeneration));
                PublishSequenceUpdatedEvent();
            }
        }

        public string EndValue
        {
            get => _endValue;
            set
			{
                if (value == _endValue)
                {
                    return;
                }

                _endValue = value;

                ValidateProperties();

                RaisePropertyChanged(nameof(EndValue));
                PublishSequenceUpdatedEvent();
			}
        }

        public string PaddingChar
        {
            get => _paddingChar;
            set
            {
                if (value == _paddingChar)
                {
                    return;
                }
                _paddingChar = value;

                ValidateProperties();

                RaisePropertyChanged(nameof(PaddingChar));
                PublishSequenceUpdatedEvent();
            }
        }

        /// <summary>
        /// No validation runs here; the value is stored as given, including zero or negative steps.
        /// </summary>
        public int StepNo
        {
            get => _stepNo;
            set
            {
                if (value == _stepNo)
                {
                    return;
                }
                _stepNo = value;
                RaisePropertyChanged(nameof(StepNo));
                PublishSequenceUpdatedEvent();
            }
        }

        /// <summary>
        /// Stored in _requiredEnablePadding; changing it publishes the update event without
        /// revalidating.
        /// </summary>
        public bool IsLeftPadding
        {
            get => _requiredEnablePadding;
            set
            {
                if (value == _requiredEnablePadding)
                {
                    return;
                }
                _requiredEnablePadding = value;
                RaisePropertyChanged(nameof(IsLeftPadding));
                PublishSequenceUpdatedEvent();
            }
        }

        #endregion

        public SequenceType SequenceType => _sequenceType;

        public string WatermarkText => _watermarkText;

        #region Interface implementation (public, IDataErrorInfo)

        /// <summary>
        /// Answers WPF's per-property error query from _validationList; any name other than the
        /// three validated ones gets an empty message.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string result;
                switch (columnName)
                {
                    case nameof(StartValue):
                        result = _validationList[nameof(StartValue)];
                        break;

                    case nameof(EndValue):
                        result = _validationList[nameof(EndValue)];
                        break;

                    case nameof(PaddingChar):
                        result = _validationList[nameof(PaddingChar)];
                        break;

                    default:
                        result = string.Empty;
                        break;
                }
                // Each query writes the message back and publishes
                // AdvancedEditorSequencePartValidatedEvent, so every binding lookup also notifies
                // listeners, even when nothing changed.
                SetFieldList(columnName, result);

                return result;
            }
        }

        private void SetFieldList(string field, string message)
        {
            // Unknown names are added with an empty message, which leaves IsValid unaffected.
            if (!_validationList.ContainsKey(field))
            {
                _validationList.Add(field, message);
            }
            else
            {
                _validationList[field] = message;
            }

            _eventAggregator.GetEvent<AdvancedEditorSequencePartValidatedEvent>()?.Publish(true);

        }

        /// <summary>
        /// True when every stored message is null or empty, for example right after all validators
        /// pass.
        /// </summary>
        public bool IsValid => _validationList.Values.All(string.IsNullOrEmpty);

        /// <summary>
        /// There is no object-level error; all errors are reported per property through the
        /// indexer.
        /// </summary>
        public string Error => null;

        #endregion
    }
}
