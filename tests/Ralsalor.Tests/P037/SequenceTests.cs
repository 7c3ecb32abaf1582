/*
 * Tests sequence parts and the services that use them. Part view models are checked on how they
 * validate start and end values and padding, and the generator service on how it turns a list of
 * parts into preview marker texts. Inversion is checked with an occurrence number past the last
 * separator, and the evaluator on how it resolves variable sequence parts against marker data.
 * Every part is built through the Part helper, which hands each one the same event aggregator
 * field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Norbeza.Infrastructure.Serializers;
using Prism.Events;
using Ralsalor.Core.ViewModels;
using Ralsalor.Domain.Entities;
using Ralsalor.NavigatorPane.Command.Args;
using Ralsalor.NavigatorPane.Properties;
using Ralsalor.NavigatorPane.Service;
using Ralsalor.NavigatorPane.ViewModels;
using Xunit;
using TextViewModel = Ralsalor.Core.MarkerComponents.TextViewModel;
using VariableType = Norbeza.Core.Components.Enums.VariableType;

namespace Ralsalor.Tests.P037
{
    public class SequenceTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so parts share this aggregator only
        /// within one test.
        /// </summary>
        private readonly EventAggregator _events = new EventAggregator();

        /// <summary>
        /// The part's name is its type's name, and every other constructor argument except
        /// canTypeText is fixed.
        /// </summary>
        private SequencePartViewModel Part(SequenceType type, bool canTypeText = false) =>
            new SequencePartViewModel(type.ToString(), 1, canTypeText, _events, type, string.Empty, BaselineAlignment.Baseline);

        [Fact]
        public void TextAndDecimalPartsWithAStep_GiveOneMarkerTextPerValue()
        {
            var text = Part(SequenceType.Text, true);
            text.Text = "A";
            var number = Part(SequenceType.Decimal);
            number.StartValue = "1";
            number.EndValue = "5";
            // A step of 2 from 1 to 5 yields 1, 3 and 5, and each is appended to the text part's
            // "A".
            number.StepNo = 2;

            // With a count of 0 the test expects every value in the range, not an empty preview.
            var texts = new SequenceGeneratorService()
                .GeneratePreviewFor(new List<ISequencePart> { text, number }, 0)
                .Select(e => e.JoinedText);

            Assert.True(number.IsValid);
            Assert.Equal(new[] { "A1", "A3", "A5" }, texts);
        }

        [Fact]
        public void PaddedPartShorterThanThePreview_LeavesItsFillerRowsEmpty()
        {
            var number = Part(SequenceType.Decimal);
            number.StartValue = "9";
            number.EndValue = "10";
            number.IsPaddingEnabled = true;

            // The count of 4 exceeds the two values in the range, so the last two rows are
            // expected to be empty strings. Padding widens "9" to the width of "10", giving "09".
            var texts = new SequenceGeneratorService()
                .GeneratePreviewFor(new List<ISequencePart> { number }, 4)
                .Select(e => e.JoinedText);

            Assert.Equal(new[] { "09", "10", "", "" }, texts);
        }

        [Fact]
        public void InvalidOrOutOfRangeValues_AreRejectedByTheirPart()
        {
            var number = Part(SequenceType.Decimal);
            number.StartValue = "x1";
            number.EndValue = "5";
            Assert.False(number.IsValid);
            // The indexer takes a property name and returns that property's validation message.
            Assert.Equal(Resources.InvalidValueErrorMessage, number[nameof(number.StartValue)]);

            number.StartValue = "1";
            // Twenty digits exceeds long.MaxValue, which has 19 digits, so the message is expected
            // to name that limit.
            number.EndValue = "99999999999999999999";
            Assert.False(number.IsValid);
            Assert.Contains(long.MaxValue.ToString(), number[nameof(number.EndValue)]);

            var hex = Part(SequenceType.Hexadecimal);
            hex.StartValue = "0A";
            hex.EndValue = "FF";
            Assert.True(hex.IsValid);
            // "0A" is expected to print as "A", without its leading zero. Take(3) keeps only the
            // first three of the 246 values from 0x0A to 0xFF.
            Assert.Equal(new[] { "A", "B", "C" }, new SequenceGeneratorService()
                .GeneratePreviewFor(new List<ISequencePart> { hex }, 0).Take(3).Select(e => e.JoinedText));
        }

        [Fact]
        public void ValuesWithTrailingForeignCharacters_AreRejectedByTheirPart()
        {
            // Each value starts with characters valid for its type and ends with one that is not,
            // so the whole string must be checked, not just a prefix. The value doubles as the
            // assertion message to identify the failing case.
            foreach (var (type, value) in new[] { (SequenceType.Decimal, "1x"), (SequenceType.Hexadecimal, "0AZ"),
                (SequenceType.LowerCharacters, "abC"), (SequenceType.CapitalCharacters, "ABc") })
            {
                var part = Part(type);
                part.StartValue = value;
                part.EndValue = value;
                Assert.False(part.IsValid, value);
            }
        }

        [Fact]
        public void InversionAtAnOccurrenceBeyondTheSeparators_LeavesTheTextUnchanged()
        {
            // "x|y" holds one separator, so occurrence 3 matches nothing.
            var inverted = new TextViewModelInversionService()
                .Inverse(new TextViewModel("x|y"), "|", 3, InversionIndicatorOptions.Switch);

            Assert.Equal("x|y", inverted.JoinedValue);
        }

        [Fact]
        public void PaddingTurnedOnWithTheDefaultZero_Validates()
        {
            var number = Part(SequenceType.Decimal);
            number.StartValue = "1";
            number.EndValue = "5";
            number.IsPaddingEnabled = true;

            Assert.Equal("0", number.PaddingChar);
            Assert.True(number.IsValid);
        }

        [Fact]
        public void VariableSequenceParts_AreEvaluatedForTheMarker()
        {
            var evaluator = new VariableSequenceExpressionEvaluator(new Serializer(new SerializationMappings()));
            var field = Guid.NewGuid();
            var data = new List<IMarkerData> { new MarkerData { Key = field, Value = "X-12", MetaData = "[]" } };

            // The evaluator is given null as its third argument and 7 as the marker number, which
            // the MarkerNumber case expects back.
            string Evaluate(VariableSequencePart part) => evaluator.EvaluateText(part, data, null, 7)?.JoinedValue;

            Assert.Equal("7", Evaluate(new VariableSequencePart { PartType = VariableType.MarkerNumber }));
            // The reference is resolved by matching ReferenceId to a data entry's Key and
            // returning its Value.
            Assert.Equal("X-12", Evaluate(new VariableSequencePart { PartType = VariableType.ReferenceField, ReferenceId = field }));
            Assert.Equal("L", Evaluate(new VariableSequencePart { PartType = VariableType.Text, Text = "L" }));
            Assert.Equal(DateTime.Now.Day.ToString(), Evaluate(new VariableSequencePart { PartType = VariableType.DateDay, SelectedFormat = "d" }));
        }
    }
}
