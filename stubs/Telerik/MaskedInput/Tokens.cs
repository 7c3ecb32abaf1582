// Stand-in for Telerik UI for WPF (masked input tokens), written from the project's callers (part
// 028's licence dialog): custom mask token rules and the shared locator that holds them.
using System.Collections.Generic;
using System.Linq;

namespace Telerik.Windows.Controls.MaskedInput.Tokens
{
    /// <summary>
    /// Regular tokens stand for a class of characters (AlphaNumeric is one); AllowedValue tokens
    /// stand for a list of allowed values.
    /// </summary>
    public enum TokenTypes
    {
        Regular,
        AllowedValue,
        AlphaNumeric
    }

    public interface ITokenValidationRule
    {
        bool IsRequired { get; }

        char Token { get; }

        TokenTypes Type { get; }

        string ValidChars { get; }

        bool IsValid(char character);
    }

    /// <summary>
    /// The rules known to every masked input, one per token character and kind.
    /// </summary>
    public static class TokenLocator
    {
        private static readonly List<ITokenValidationRule> Rules = new List<ITokenValidationRule>();

        /// <summary>
        /// The rule for the token character of that kind, or null. Asking for Regular finds every
        /// character-class rule (any type but AllowedValue).
        /// </summary>
        public static ITokenValidationRule GetTokenRule(char token, TokenTypes type)
        {
            lock (Rules)
            {
                return Rules.FirstOrDefault(rule => rule.Token == token
                    && (type == TokenTypes.Regular ? KindOf(rule.Type) == TokenTypes.Regular : rule.Type == type));
            }
        }

        /// <summary>
        /// Adds the rule, replacing one of the same token character and kind.
        /// </summary>
        public static void AddCustomValidationRule(ITokenValidationRule rule)
        {
            lock (Rules)
            {
                Rules.RemoveAll(existing => existing.Token == rule.Token && KindOf(existing.Type) == KindOf(rule.Type));
                Rules.Add(rule);
            }
        }

        private static TokenTypes KindOf(TokenTypes type) =>
            type == TokenTypes.AllowedValue ? TokenTypes.AllowedValue : TokenTypes.Regular;
    }
}
