/*
 * Defines the fixed marker that separates paragraphs in text responses.
 */
namespace Evrifen.Dialog
{
    public static class TextResponse
    {
        public const string ParagraphSeparator = "|@paragraph@|";
    }
    
}
