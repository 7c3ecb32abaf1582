/*
 * Builds a URL query string from name/value pairs. Each name and value is escaped when it is
 * added. Build joins the pairs after a leading question mark, with keys in the order they were
 * first added. Add returns the same instance, so calls can be chained.
 */
using System;
using System.Collections.Specialized;
using System.Text;

namespace Ralsalor.Core.Helpers
{
    public class HttpParameters
    {
        private readonly NameValueCollection _collection;

        public HttpParameters Add(string name, string value)
        {
            // A pair whose name or value is null or empty is dropped without notice, and no empty
            // parameter appears.
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(value))
            {
                return this;
            }

            _collection.Add(Uri.EscapeDataString(name), Uri.EscapeDataString(value));
            return this;
        }

        public string Build()
        {
            // With no pairs added, Build returns just "?".
            var builder = new StringBuilder("?");
            var isFirst = true;
            // A repeated name gives one pair per value, grouped under that key. For example,
            // Add("a","1").Add("a","2") builds "?a=1&a=2".
            foreach (string key in _collection.AllKeys)
            {
                foreach (string value in _collection.GetValues(key))
                {
                    if (!isFirst)
                    {
                        builder.Append("&");
                    }

                    builder.AppendFormat("{0}={1}", key, value);
                    isFirst = false;
                }
            }
            return builder.ToString();
        }

        public HttpParameters()
        {
            _collection = new NameValueCollection();
        }

        public HttpParameters(string name, string value) : this()
        {
            Add(name, value);
        }
    }
}
