/*
 * Rewrites the JSON text of marker templates that still hold VariableSequenceSettings components,
 * working with regular expressions instead of a JSON parser. In each matched component the version
 * object becomes 2.17, the Sequence array moves into a new DataSource object, and the type name
 * changes to TextBoxSettings. Repair loads the candidate templates first and writes each rewritten
 * template back by Id in one transaction. In a second transaction it stamps "2.17" on every
 * MarkingDocument whose version is below that. Check reports whether any document is still below
 * 2.17.
 */
using Newtonsoft.Json.Linq;
using NHibernate;
using NHibernate.Util;
using Norbeza.Database.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Ralsalor.Database.Repairers
{
    public class DataSourceMarkerTemplateRepairer : IProjectFileSchemaRepairer
    {
        /// <summary>
        /// This name is used in the LIKE filter, the component regex and the final rename.
        /// </summary>
        private const string VariableSequenceSettingsType = "Ralsalor.NavigatorPane.ViewModels.MarkerComponents.VariableSequenceSettings";
        private const string TextBoxSettingsType = "Ralsalor.NavigatorPane.ViewModels.MarkerComponents.TextBoxSettings";
        /// <summary>
        /// Lazily matches a "Sequence" array of VariableSequencePart objects together with a
        /// trailing comma if there is one.
        /// </summary>
        private const string SequencePattern = "\"Sequence\":\\[({\"\\$type\":\"Ralsalor.Core.MarkerComponents.VariableSequencePart, Ralsalor.Core\".*?\"Text\":(\".*?\"|null),.*?},?)+?\\],?";
        private const string VersionPattern = "\"MinimalValidVersion\":{\"Major\":\\d+.*?}";
        /// <summary>
        /// The length of this text relative to the matched version is what shifts the sequence
        /// position in RepairInternal.
        /// </summary>
        private const string VersionReplacement = "\"MinimalValidVersion\":{\"Major\":2,\"Minor\":17,\"Build\":-1,\"Revision\":-1,\"MajorRevision\":-1,\"MinorRevision\":-1}";

        // Matches a VariableSequenceSettings component holding both a sequence and a version, in either order
        private readonly Regex _mainRegex;
        /// <summary>
        /// Target version written both into templates (as 2.17) and into every older MarkingDocument row.
        /// </summary>
        private readonly Version _version = new Version("2.17");

        public DataSourceMarkerTemplateRepairer()
        {
            // The two alternatives cover a sequence before the version and a version before the
            // sequence. .NET allows the same group name in both, and the alternative that matched
            // fills the groups.
            var sequenceAndVersionPattern = "((" +
                                            $"(?<sequence>{SequencePattern})" +
                                            ".*?" +
                                            $"(?<version>{VersionPattern})" +
                                            ")" +
                                            "|(" +
                                            $"(?<version>{VersionPattern})" +
                                            ".*?" +
                                            $"(?<sequence>{SequencePattern})" +
                                            "))";

            // The match starts at the component's $type and ends at the first closing brace after
            // both groups, including any comma.
            _mainRegex = new Regex(@"{\""\$type\"":\""" + VariableSequenceSettingsType + @", Ralsalor.NavigatorPane\"",.*?" + sequenceAndVersionPattern + ".*?},?");
        }

        public string Name => "003-DataSourceMarkerTemplateRepairer";

        public bool IsConfirmationNeeded => true;

        /// <summary>
        /// VariableSequencesComponent to TextBoxComponent and version upgrade
        /// </summary>
        /// <variable>VariableSequenceSettings => TextBoxSettings</variable>
        /// <version>property</version>
        public void Repair(ISessionManager sessionManager)
        {
            // Templates are read before the transaction opens, in a separate session run.
            var templates = GetTemplates(sessionManager);

            sessionManager.RunTransactional(session =>
            {
                foreach (var template in templates)
                {
                    RepairInternal(template);
                    // Every loaded template is written back, even one the regex left unchanged.
                    session.CreateSQLQuery("UPDATE MarkerTemplate SET Content=:content WHERE Id = :id")
                        .SetInt64("id", template.Id)
                        .SetString("content", template.Content)
                        .ExecuteUpdate();
                }
            });

            sessionManager.RunTransactional(session =>
            {
                // _version is 2.17, so versionString is "2.17".
                var versionString = $"{_version.Major}.{_version.Minor}";
                // Only documents older than 2.17 are stamped; newer ones keep their version.
                var olderVersions = session.CreateSQLQuery("SELECT DISTINCT Version FROM MarkingDocument")
                    .List<string>().Where(v => Version.Parse(v) < _version).ToList();
                foreach (var olderVersion in olderVersions)
                    session.CreateSQLQuery("UPDATE MarkingDocument SET Version=:version WHERE Version=:old")
                        .SetString("version", versionString)
                        .SetString("old", olderVersion)
                        .ExecuteUpdate();
            });
        }

        private static IList<MarkerTemplateDto> GetTemplates(ISessionManager sessionManager)
        {
            // The LIKE filter loads only templates whose text mentions VariableSequenceSettings.
            var markerTemplates = sessionManager.Run(session =>
                session.CreateSQLQuery("SELECT * FROM MarkerTemplate WHERE Content LIKE :like")
                        .AddScalar("Id", NHibernateUtil.Int64)
                        .AddScalar("Content", NHibernateUtil.String)
                        .SetString("like", $"%{VariableSequenceSettingsType}%")
                        .List<object[]>().Select(array => new MarkerTemplateDto(array)));

            return markerTemplates.ToList();
        }

        public bool Check(ISessionManager sessionManager)
        {
            // Version.Parse throws on a stored text that is not a valid version. A column default
            // of "1.0" parses and is below 2.17.
            var markingDocumentVersions = sessionManager.Run(session => session.CreateSQLQuery("SELECT Version FROM MarkingDocument"))
                .List<string>().Select(Version.Parse);

            return markingDocumentVersions.Any(version => version < _version);
        }

        internal void RepairInternal(MarkerTemplateDto template)
        {
            var content = template.Content;

            var matches = _mainRegex.Matches(content);

            var offset = 0;
            foreach (Match match in matches)
            {
                var sequenceGroup = match.Groups["sequence"];
                var versionGroup = match.Groups["version"];

                var result = match.Value;
                var resultPosition = match.Index;

                // Group indexes refer to the whole content, so subtracting the match index gives
                // positions inside result.
                var relativeVersionPosition = versionGroup.Index - resultPosition;

                // When the version comes first, replacing it moves the sequence. For example, a
                // replacement 20 characters longer than the matched version moves a sequence at
                // offset 80 to offset 100.
                var relativeOffset = versionGroup.Index < sequenceGroup.Index ? VersionReplacement.Length - versionGroup.Length : 0;

                var relativeSequencePosition = sequenceGroup.Index - resultPosition + relativeOffset;

                // Version
                result = result.Remove(relativeVersionPosition, versionGroup.Length).Insert(relativeVersionPosition, VersionReplacement);

                // DataSource

                var sequence = result.Remove(relativeSequencePosition, sequenceGroup.Length);
                // Trimming the commas leaves just "Sequence":[...] to place inside the DataSource
                // object.
                var variableSequence = sequenceGroup.Value.Trim(',');

                // The DataSource object ends with a comma so that the following property stays
                // separated.
                var dataSource = "\"DataSource\":{\"$type\":\"Ralsalor.Core.MarkerComponents.ComponentVariableDataSource, Ralsalor.Core\"," + variableSequence + "},";

                // The rename affects only this component's text.
                result = sequence.Insert(relativeSequencePosition, dataSource).Replace(VariableSequenceSettingsType, TextBoxSettingsType);

                // Match indexes come from the original content, so each one is shifted by the
                // growth of earlier matches. If the first match grew by 30 characters, the second
                // is edited at its index plus 30.
                content = content.Remove(match.Index + offset, match.Length).Insert(match.Index + offset, result);

                offset += result.Length - match.Length;
            }

            // The rewrite stays in memory; Repair saves it.
            template.Content = content;
        }
    }
}
