/*
 * Pairs display text with a string value; both start null.
 */
namespace PMSBL.Entity
{
    public class TextValueItem
    {
        public string Text { get; set; }
        public string Value { get; set; }
    }
}
