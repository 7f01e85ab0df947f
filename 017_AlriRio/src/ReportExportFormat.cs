/*
 * Seven values numbered 0 to 6; a default value is PDF.
 */
namespace AlriRio
{
    public enum ReportExportFormat
    {
        PDF,
        WORD,
        EXCEL,
        IMAGE,
        HTML,
        PDF_HTML,
        PDF_WORD
    }
}
