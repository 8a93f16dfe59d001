/*
 * Treats two hyperlinks as equal when their URLs and texts match, ignoring case.
 */
using System;
using System.Collections.Generic;

namespace ValroTra.Essentials.Models
{
    public class HyperlinkComparer : IEqualityComparer<Hyperlink>
    {
        public bool Equals(Hyperlink x, Hyperlink y)
        {
            if (x == null && y == null)
                return true;

            if (x == null || y == null)
                return false;

            // Url and Text must be non-null. Both are upper-cased with the current culture before
            // comparing.
            return x.Url.ToUpper().Equals(y.Url.ToUpper()) && x.Text.ToUpper().Equals(y.Text.ToUpper());
        }

        public int GetHashCode(Hyperlink obj)
        {
            // The hash comes from the same upper-cased strings, so links that compare equal hash
            // alike.
            return (obj.Url.ToUpper() + obj.Text.ToUpper()).GetHashCode();
        }
    }
}
