// Stand-in for Microsoft.Office.Interop.Word, which no registry here serves. Types only:
// the interfaces and enums that OpenSeesPL's report code names; a Word COM object cannot be
// cast to them. The build uses it only where Office's interop assembly is not installed (see
// src/OpenSeesPL.csproj). Word itself is a host program and is not rebuilt.
using System.Collections;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// Declares, as bare interfaces with no implementation, only the Word automation types and
    /// members the report code names, so that code compiles; nothing here can start Word or open a
    /// document.
    /// </summary>
    public interface _Application
    {
        bool Visible { get; set; }
        Documents Documents { get; }
        Selection Selection { get; }
        void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
    }

    public interface Application : _Application
    {
    }

    public interface Documents
    {
        Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible);
    }

    public interface _Document
    {
        Sections Sections { get; }
        void Save();
        void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
        void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password,
            ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended,
            ref object EmbedTrueTypeFonts, ref object SaveNativePictureFormat, ref object SaveFormsData,
            ref object SaveAsAOCELetter, ref object Encoding, ref object InsertLineBreaks,
            ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks);
    }

    public interface Document : _Document
    {
    }

    public interface Sections : IEnumerable
    {
    }

    public interface Section
    {
        HeadersFooters Headers { get; }
        HeadersFooters Footers { get; }
    }

    public interface HeadersFooters
    {
        HeaderFooter this[WdHeaderFooterIndex Index] { get; }
    }

    public interface HeaderFooter
    {
        Range Range { get; }
    }

    public interface Range
    {
        string Text { get; set; }
        Fields Fields { get; }
        Font Font { get; set; }
        ParagraphFormat ParagraphFormat { get; set; }
    }

    public interface Fields
    {
        Field Add(Range Range, ref object Type, ref object Text, ref object PreserveFormatting);
    }

    public interface Field
    {
    }

    public interface Font
    {
        string Name { get; set; }
        float Size { get; set; }
        int Bold { get; set; }
        WdUnderline Underline { get; set; }
        WdColorIndex ColorIndex { get; set; }
    }

    public interface ParagraphFormat
    {
        WdParagraphAlignment Alignment { get; set; }
        WdLineSpacing LineSpacingRule { get; set; }
        float SpaceAfter { get; set; }
        float SpaceBefore { get; set; }
    }

    public interface Selection
    {
        Font Font { get; set; }
        ParagraphFormat ParagraphFormat { get; set; }
        InlineShapes InlineShapes { get; }
        void TypeText(string Text);
    }

    public interface InlineShapes
    {
        InlineShape AddPicture(string FileName, ref object LinkToFile, ref object SaveWithDocument, ref object Range);
    }

    public interface InlineShape
    {
    }

    /// <summary>
    /// Each enum here keeps only the members named, numbered from 0; in Word's interop most differ
    /// (wdHeaderFooterPrimary is 1, wdFieldPage 33, wdBlack 1), while wdLineSpaceSingle is 0 in
    /// both.
    /// </summary>
    public enum WdHeaderFooterIndex
    {
        wdHeaderFooterPrimary
    }

    public enum WdFieldType
    {
        wdFieldPage
    }

    public enum WdParagraphAlignment
    {
        wdAlignParagraphCenter,
        wdAlignParagraphRight
    }

    public enum WdUnderline
    {
        wdUnderlineSingle
    }

    public enum WdColorIndex
    {
        wdBlack
    }

    public enum WdLineSpacing
    {
        wdLineSpaceSingle
    }
}
