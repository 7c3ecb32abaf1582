/*
 * Turns a variable sequence part into a text model. Date and time parts read the current clock and
 * UI culture; marker number, document and project parts take the caller's values; text parts copy
 * their own text; reference fields are looked up by key in marker data. Each result except
 * reference fields gets alignment metadata from CreateTextModel. The injected serializer is shared
 * by both EvaluateText overloads: view model metadata is serialized into marker data and
 * deserialized again when a reference field is resolved. EvaluateFormats and
 * GenerateAvailableParts supply the format choices and the part catalogue.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Core;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Domain.Entities;
using TextModel = Norbeza.Core.Components.Models.Ralsalor.Concrete.TextModel;
using VariableSequencePart = Norbeza.Core.Components.Models.Ralsalor.Concrete.VariableSequencePart;

namespace Ralsalor.NavigatorPane.Service
{
    public class VariableSequenceExpressionEvaluator : IVariableSequenceExpressionEvaluator
    {
        /// <summary>
        /// Used in both directions: Serialize in ConvertToMarkerData and Deserialize in
        /// LoadMarkerResult, so both sides must agree on the metadata shape.
        /// </summary>
        private readonly ISerializer serializer;

        public VariableSequenceExpressionEvaluator(ISerializer serializer)
        {
            this.serializer = serializer;
        }

        /// <summary>
        /// With no document the value is null, and CreateTextModel then records a metadata length
        /// of 0.
        /// </summary>
        private static ITextModel Project(IMarkingDocument? doc, IVariableSequencePart part)
        {
            return CreateTextModel(doc?.Project.Name, part.Alignment);
        }

        private static ITextModel DocumentName(IMarkingDocument? doc, IVariableSequencePart part)
        {
            return CreateTextModel(doc?.Name, part.Alignment);
        }

        private static ITextModel DocumentIndex(int orderingNumber, IVariableSequencePart part)
        {
            return CreateTextModel(orderingNumber.ToString(), part.Alignment);
        }

        /// <summary>
        /// A one-character format gives the bare day number, because a single character passed to
        /// DateTime.ToString is read as a standard format specifier ("d" would give the whole short
        /// date). On the 5th, "d" yields "5". A null format falls through to ToString(null,
        /// culture), the general date and time pattern.
        /// </summary>
        private static ITextModel Day(string? format, IVariableSequencePart part)
        {
            return CreateTextModel(format?.Length == 1 ? DateTime.Now.Day.ToString() : DateTime.Now.ToString(format, CultureInfo.CurrentUICulture), part.Alignment);
        }

        /// <summary>
        /// Same rule as Day: a one-character format yields the month number, e.g. "7" in July,
        /// rather than a standard pattern.
        /// </summary>
        private static ITextModel Month(string? format, IVariableSequencePart part)
        {
            return CreateTextModel(format?.Length == 1 ? DateTime.Now.Month.ToString() : DateTime.Now.ToString(format, CultureInfo.CurrentUICulture), part.Alignment);
        }

        /// <summary>
        /// The format goes straight to DateTime.ToString in the current UI culture, with no
        /// one-character handling.
        /// </summary>
        private static ITextModel Time(string format, IVariableSequencePart part)
        {
            return CreateTextModel(DateTime.Now.ToString(format, CultureInfo.CurrentUICulture), part.Alignment);
        }

        private static ITextModel Year(string format, IVariableSequencePart part)
        {
            return CreateTextModel(DateTime.Now.ToString(format, CultureInfo.CurrentUICulture), part.Alignment);
        }

        private static ITextModel Text(IVariableSequencePart part)
        {
            return CreateTextModel(part.Text, part.Alignment);
        }

        /// <summary>
        /// BaselineAlignment.None means no metadata at all. Any other alignment adds one entry
        /// covering the whole value from offset 0: "March" gives Offset 0, Length 5.
        /// </summary>
        private static ITextModel CreateTextModel(string? value, BaselineAlignment alignment)
        {
            if (alignment == BaselineAlignment.None)
            {
                return new TextModel(value);
            }

            var metadata = new List<ITextMetadata>
            {
                new TextMetadata
                {
                    Alignment = alignment,
                    Length = value?.Length ?? 0,
                    Offset = 0
                }
            };
            return new TextModel(value, metadata);
        }

        /// <summary>
        /// Culture-dependent: the calendar, week rule and first day of week all come from the
        /// current UI culture, so the same date can get different week numbers in different
        /// cultures.
        /// </summary>
        private static ITextModel Week(IVariableSequencePart part)
        {
            var ci = CultureInfo.CurrentUICulture;
            return CreateTextModel(ci.Calendar.GetWeekOfYear(DateTime.Now, ci.DateTimeFormat.CalendarWeekRule, ci.DateTimeFormat.FirstDayOfWeek).ToString(), part.Alignment);
        }

        /// <summary>
        /// Converts each view model to marker data, serializing its metadata, then uses the marker
        /// data overload so reference fields resolve the same way from either input.
        /// </summary>
        public ITextModel? EvaluateText(IVariableSequencePart part, IList<ITextViewModel> textModels, IMarkingDocument? document, int orderingNumber)
        {
            List<IMarkerData> list = textModels.Select(ConvertToMarkerData).ToList();
            return EvaluateText(part, list, document, orderingNumber);
        }

        public ITextModel? EvaluateText(IVariableSequencePart part, IList<IMarkerData> data, IMarkingDocument? document, int orderingNumber)
        {
            // Part types without a case here return null, and callers must handle that. The cases
            // use the part type names of Norbeza.Core.Components.Enums.VariableType; the time of
            // day is formatted like the date parts.
            return part.PartType switch
            {
                VariableType.DateDay => Day(part.SelectedFormat, part),
                VariableType.DateMonth => Month(part.SelectedFormat, part),
                VariableType.Time => Time(part.SelectedFormat, part),
                VariableType.DateYear => Year(part.SelectedFormat, part),
                VariableType.DateWeekOfYear => Week(part),
                VariableType.MarkerNumber => DocumentIndex(orderingNumber, part),
                VariableType.MarkerSetName => DocumentName(document, part),
                VariableType.ProjectName => Project(document, part),
                VariableType.ReferenceField => LoadMarkerResult(part.ReferenceId, data),
                VariableType.Text => Text(part),
                _ => null,
            };
        }

        /// <summary>
        /// Gives the format strings offered for each date or time part type, in display order.
        /// Other part types get an empty list, never null.
        /// </summary>
        public IList<string> EvaluateFormats(IVariableSequencePart part)
        {
            return part.PartType switch
            {
                VariableType.DateDay => new List<string>
                {
                    Literals.DayFullFormat,
                    Literals.DayFormat,
                    Literals.DayShortFormat,
                    Literals.DayNumberFormat
                },
                VariableType.DateMonth => new List<string>
                {
                    Literals.MonthFullFormat,
                    Literals.MonthFormat,
                    Literals.MonthShortFormat,
                    Literals.MonthNumberFormat
                },
                VariableType.Time => new List<string>
                {
                    Literals.Time24HourFormat,
                    Literals.Time12HourFormat
                },
                VariableType.DateYear => new List<string>
                {
                    Literals.YearFourDigitFormat,
                    Literals.YearThreeDigitFormat,
                    Literals.YearTwoDigitFormat,
                    Literals.YearOneOrTwoDigitFormat
                },
                _ => new List<string>(),
            };
        }

        /// <summary>
        /// One unaligned part per VariableType value. The query is deferred, so each enumeration
        /// creates new part instances.
        /// </summary>
        public IEnumerable<IVariableSequencePart> GenerateAvailableParts()
        {
            return Enum.GetValues(typeof(VariableType))
                     .Cast<VariableType>()
                     .Select(e => new VariableSequencePart
                     {
                         PartType = e,
                         Alignment = BaselineAlignment.None
                     });
        }

        /// <summary>
        /// The first entry whose key equals the reference id wins if keys repeat. With no match the
        /// value is null and "[]" deserializes to empty metadata. The stored metadata is used as
        /// is; the part's alignment is not applied here.
        /// </summary>
        private ITextModel LoadMarkerResult(Guid id, IEnumerable<IMarkerData> source)
        {
            var markerData = source.FirstOrDefault(d => d.Key.Equals(id));
            string? result = markerData?.Value;
            return new TextModel(result, serializer.Deserialize<List<ITextMetadata>>(markerData?.MetaData ?? "[]"));
        }

        /// <summary>
        /// Keeps the view model id as the lookup key and its joined value as the text.
        /// </summary>
        private IMarkerData ConvertToMarkerData(ITextViewModel item) => new MarkerData
        {
            Key = item.Id,
            Value = item.JoinedValue,
            MetaData = serializer.Serialize(item.Metadata),
        };
    }
}
