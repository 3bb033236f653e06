using System.Collections.Generic;
using System.Text;

namespace BriteLix.Interfaces
{
  public static class FilterImpl
  {
    public static void BuildStringForDate(StringBuilder sb, string date)
    {
      // Null or blank dates append nothing. A date is appended bare, with no leading space or
      // name.
      if (!string.IsNullOrWhiteSpace(date))
        sb.Append(date);
    }

    public static void BuildStringForArray<T>(StringBuilder sb, IEnumerable<T> items, string name)
    {
      // Only null is skipped. An empty collection still appends " name: " with nothing after it.
      if (items != null)
        sb.Append($" {name}: {string.Join(",", items)}");
    }

    public static void BuildStringForString(StringBuilder sb, string value, string name)
    {
      if (!string.IsNullOrWhiteSpace(value))
        sb.Append($" {name}: {value}");
    }
  }
}
