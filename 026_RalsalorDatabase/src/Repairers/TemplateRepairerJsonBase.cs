/*
 * Works on template content stored as a JSON array of component objects. CheckTemplateContent
 * finds components with FrameLeft but no CellFeatures. UpdateTemplateContent replaces a
 * component's Frame properties with one CellFeatures object whose four sides take their Type from
 * those values. Each side gets a fixed thickness of 0.25 and padding of 0.125.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Ralsalor.Database.Repairers
{ 
    public abstract class TemplateRepairerJsonBase
    {
        private const string FrameLeftTokenName = "FrameLeft";
        private const string FrameTopTokenName = "FrameTop";
        private const string FrameRightTokenName = "FrameRight";
        private const string FrameBottomTokenName = "FrameBottom";
        private const string CellFeaturesTokenName = "CellFeatures";

        protected bool CheckTemplateContent(string content)
        {
            // Content must parse as a JSON array, and each element is cast to JObject, so an
            // element that is not an object throws.
            var contentJArray = JArray.Parse(content);
            foreach (JObject jsonContent in contentJArray.Children())
            {
                if (jsonContent.ContainsKey(FrameLeftTokenName) && !jsonContent.ContainsKey(CellFeaturesTokenName))
                    return true;
            }
            return false;
        }
        
        protected string UpdateTemplateContent(string content)
        {
            var isUpdated = false;
            var contentJArray = JArray.Parse(content);
            foreach (JObject jsonContent in contentJArray.Children())
            {
                // Only components with FrameTop are converted, and reading a side removes its
                // property. A missing bottom, left or right side becomes Type 0.
                var top = ProcessFrame(jsonContent, FrameTopTokenName);
                if (top != null)
                {
                    var bottom = ProcessFrame(jsonContent, FrameBottomTokenName) ?? 0;
                    var left = ProcessFrame(jsonContent, FrameLeftTokenName) ?? 0;
                    var right = ProcessFrame(jsonContent, FrameRightTokenName) ?? 0;

                    // For example, FrameTop 1 with no other frames gives Top Type 1 and Type 0 for
                    // the three other sides.
                    var json = CreateCellFeatures(left, top.Value, right, bottom);
                    jsonContent[CellFeaturesTokenName] = JToken.Parse(json);
                    isUpdated = true;
                }
            }
            // Null tells the caller that nothing changed. Otherwise the array is serialized
            // compactly with no indentation.
            return isUpdated ? contentJArray.ToString(Formatting.None) : null;
        }
    
        private static string CreateCellFeatures(int left, int top, int right, int bottom)
        {
            return "{\"Left\" : " + CreateCellSideFeatures(left)
                   + ",\"Top\" : " + CreateCellSideFeatures(top)
                   + ",\"Right\" : " + CreateCellSideFeatures(right)
                   + ",\"Bottom\" : " + CreateCellSideFeatures(bottom) + "}";
        }

        private static string CreateCellSideFeatures(int value)
        {
            // A value of 2 gives {"Type": 2, "Thickness": 0.25, "Padding": 0.125}.
            return $"{{\"Type\": {value}, \"Thickness\": 0.25, \"Padding\": 0.125}}";
        }

        private static int? ProcessFrame(JObject content, string tokenName)
        {
            var token = content.SelectToken(tokenName);

            if (token == null)
                return null;

            // Value<int> throws when the token cannot be converted to an int.
            var value = token.Value<int>();
            // Removing the Frame property means a second run finds no FrameTop and leaves the
            // component alone.
            content.Property(tokenName)?.Remove();
            return value;
        }
    }
}
