/*
 * Rewrites project JSON so that template content items carrying four integer frame properties
 * carry a camel-cased cellFeatures object instead. IsSupported reports whether any item still has
 * all four frames and no cellFeatures. Repair builds cellFeatures for such items and returns the
 * re-serialized document. Both methods walk the content of every entry under "templates" in the
 * same way.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Cloud.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;

namespace Ralsalor.Cloud.Services
{
    public class CellFeaturesCloudProjectRepairer : ICloudProjectRepairer
    {
        private const string FrameLeftTokenName = "frameLeft";
        private const string FrameTopTokenName = "frameTop";
        private const string FrameRightTokenName = "frameRight";
        private const string FrameBottomTokenName = "frameBottom";
        private const string CellFeaturesTokenName = "cellFeatures";

        /// <summary>
        /// Writes CellFeatures with camel-case property names, so Top is stored as top.
        /// </summary>
        private readonly JsonSerializer _serializer = new JsonSerializer
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver()
        };

        public int Priority => 1;

        public bool IsSupported(string content)
        {
            // ProcessFrame deletes the frame properties it reads, but only from this local parse,
            // so the caller's string stays unchanged.
            var parsedContent = JObject.Parse(content);
            var templates = parsedContent.SelectToken("templates");
            if (templates == null)
            {
                return false;
            }
            var contents = templates.SelectTokens("[*].content");
            foreach (var templateContent in contents)
            {
                foreach (var contentItem in templateContent)
                {
                    var itemObject = contentItem as JObject;
                    var top = ProcessFrame(itemObject, FrameTopTokenName);
                    var bottom = ProcessFrame(itemObject, FrameBottomTokenName);
                    var left = ProcessFrame(itemObject, FrameLeftTokenName);
                    var right = ProcessFrame(itemObject, FrameRightTokenName);

                    // The first item with all four frames and no cellFeatures decides the result.
                    // Documents with no "templates", or with no such item, return false.
                    if (left.HasValue && top.HasValue && right.HasValue && bottom.HasValue && !itemObject.ContainsKey(CellFeaturesTokenName))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public string Repair(string content)
        {
            var parsedContent = JObject.Parse(content);
            var templates = parsedContent.SelectToken("templates");
            if (templates == null)
            {
                return content;
            }
            var contents = templates.SelectTokens("[*].content");
            foreach (var templateContent in contents)
            {
                foreach (var contentItem in templateContent)
                {
                    var itemObject = contentItem as JObject;
                    // Items that already have cellFeatures are left untouched, frame properties
                    // included.
                    if (itemObject.ContainsKey(CellFeaturesTokenName))
                    {
                        continue;
                    }
                    var top = ProcessFrame(itemObject, FrameTopTokenName);
                    var bottom = ProcessFrame(itemObject, FrameBottomTokenName);
                    var left = ProcessFrame(itemObject, FrameLeftTokenName);
                    var right = ProcessFrame(itemObject, FrameRightTokenName);

                    // Example: frameTop 1, frameBottom 0, frameLeft 2 and frameRight 1 give Solid
                    // top, left and right and a None bottom, and the four frame properties are
                    // gone from the item.
                    if (left.HasValue && top.HasValue && right.HasValue && bottom.HasValue)
                    {
                        var cellFeatures = new CellFeatures
                        {
                            Top = CreateCellSideFeatures(top.Value),
                            Bottom = CreateCellSideFeatures(bottom.Value),
                            Left = CreateCellSideFeatures(left.Value),
                            Right = CreateCellSideFeatures(right.Value)
                        };
                        itemObject[CellFeaturesTokenName] = JToken.FromObject(cellFeatures, _serializer);
                    }
                }
            }

            // Without "templates" the input string is returned as is. Otherwise the text comes
            // from JObject.ToString, so its layout can differ from the input even when nothing was
            // repaired.
            return parsedContent.ToString();
        }

        private static ICellSideFeatures CreateCellSideFeatures(int value)
        {
            // Only zero maps to None; any other value, negative ones included, becomes Solid.
            // Every side gets the fixed 0.25m second argument.
            return new CellSideFeatures(value == default(int) ? FrameLineType.None : FrameLineType.Solid, 0.25m);
        }

        private static int? ProcessFrame(JObject content, string tokenName)
        {
            var token = content.SelectToken(tokenName);
            if (token == null)
            {
                return null;
            }
            // The token must be a value convertible to int. The property is removed once read, so
            // each frame is consumed by a single ProcessFrame call.
            var value = (token as JValue).Value<int>();
            content.Property(tokenName)?.Remove();
            return value;
        }
    }
}
