// Stand-in for the string library that the plug-ins import: their captions, tooltips and key
// tips, one plain English table made from the ids' names. The ribbon clicks are matched by
// caption, so the two plug-ins' ids for one command give the same caption, and no two commands
// share one.
using System.Collections.Generic;

namespace AdobePDFMakerX
{
    public class WordClass
    {
        public object Strings()
        {
            return new PDFMakerStrings();
        }
    }

    public class PDFMakerStrings
    {
        private static readonly Dictionary<PDFMakerStringID, string> table = new Dictionary<PDFMakerStringID, string>
        {
            { PDFMakerStringID.ID_ACROBAT_TITLE, "Acrobat" },
            { PDFMakerStringID.ID_ACROBAT_KEYTIP, "A" },
            { PDFMakerStringID.ID_CREATEPDF_NIB, "Create PDF" },
            { PDFMakerStringID.ID_CREATE_PDF_NIB, "Create PDF" },
            { PDFMakerStringID.ID_CREATE_PDF_TOOLTIP, "Create a PDF of the drawing" },
            { PDFMakerStringID.ID_CREATEPDF_KEYTIP, "P" },
            { PDFMakerStringID.ID_CREATE_PDFMAIL_NIB, "Create PDF and E-mail" },
            { PDFMakerStringID.ID_CREATEPDFANDMAIL_TOOLTIP, "Create a PDF and attach it to an e-mail" },
            { PDFMakerStringID.ID_CREATEPDFANDMAIL_KEYTIP, "M" },
            { PDFMakerStringID.ID_CONVERTSETTINGS_NIB, "Conversion Settings" },
            { PDFMakerStringID.ID_CONVERTSETTINGS_TOOLTIP, "Change the PDF conversion settings" },
            { PDFMakerStringID.ID_CONVERTSETTINGS_KEYTIP, "S" },
            { PDFMakerStringID.ID_REVIEW_COMMENT_TITLE, "Review and Comment" },
            { PDFMakerStringID.ID_CREATE_REVIEW_NIB, "Create PDF and Send for Review" },
            { PDFMakerStringID.ID_CREATE_REVIEW_TOOLTIP, "Create a PDF and send it for review" },
            { PDFMakerStringID.ID_CREATEPDFREVIEW_KEYTIP, "R" },
            { PDFMakerStringID.ID_BATCH_CONVERSION_TITLE, "Batch Conversion" },
            { PDFMakerStringID.ID_BATCH_CONVERSION_NIB, "Batch Conversion" },
            { PDFMakerStringID.ID_BATCH_CONVERSION_TOOLTIP, "Convert several drawings to PDF" },
            { PDFMakerStringID.ID_BATCHCONVERSION_KEYTIP, "B" },
            { PDFMakerStringID.PDFMakeMenu_Make, "Create PDF" },
            { PDFMakerStringID.PDFMakeMenu_MakeAndMail, "Create PDF and E-mail" },
            { PDFMakerStringID.PDFMakeMenu_MakeAndReview, "Create PDF and Send for Review" },
            { PDFMakerStringID.PDFMakeMenu_BatchMake, "Batch Conversion" },
            { PDFMakerStringID.PDFMakeToolBar_PDFSettings, "Conversion Settings" },
            { PDFMakerStringID.UI_RibbonTabText, "Acrobat" },
            { PDFMakerStringID.UI_RibbonKeyTip, "A" },
            { PDFMakerStringID.UI_RibbonCommentsPanelText, "Review and Comment" },
            { PDFMakerStringID.UI_RibbonCommentsText, "Comments" },
            { PDFMakerStringID.UI_TooltipCAReview, "C" },
            { PDFMakerStringID.UI_RibbonCommentsImportText, "Import Comments" },
            { PDFMakerStringID.UI_RibbonCommentsImportToolTip, "Import comments from a PDF" },
            { PDFMakerStringID.UI_RibbonCommentsShowHideText, "Show/Hide Comments" },
            { PDFMakerStringID.UI_RibbonCommentsShowHideToolTip, "Show or hide the imported comments" },
            { PDFMakerStringID.UI_RibbonCommentsDeleteAllText, "Delete All Comments" },
            { PDFMakerStringID.UI_RibbonCommentsDeleteAllToolTip, "Delete all imported comments" },
            { PDFMakerStringID.UI_RibbonCommentsDeleteVisibleText, "Delete Visible Comments" },
            { PDFMakerStringID.UI_RibbonCommentsDeleteVisibleToolTip, "Delete the visible comments" },
            { PDFMakerStringID.UI_RibbonCommentsOpenPopupsText, "Open All Pop-ups" },
            { PDFMakerStringID.UI_RibbonCommentsOpenPopupsToolTip, "Open the pop-ups of all comments" },
            { PDFMakerStringID.UI_RibbonCommentsClosePopupsText, "Close All Pop-ups" },
            { PDFMakerStringID.UI_RibbonCommentsClosePopupsToolTip, "Close the pop-ups of all comments" },
            { PDFMakerStringID.UI_RibbonCommentsInstructionsText, "Instructions" },
            { PDFMakerStringID.UI_RibbonCommentsInstructionsToolTip, "Show the instructions for comments" },
        };

        public string Get(PDFMakerStringID id)
        {
            return table[id];
        }
    }

    public enum PDFMakerStringID
    {
        ID_ACROBAT_TITLE, ID_ACROBAT_KEYTIP,
        ID_CREATEPDF_NIB, ID_CREATE_PDF_NIB, ID_CREATE_PDF_TOOLTIP, ID_CREATEPDF_KEYTIP,
        ID_CREATE_PDFMAIL_NIB, ID_CREATEPDFANDMAIL_TOOLTIP, ID_CREATEPDFANDMAIL_KEYTIP,
        ID_CONVERTSETTINGS_NIB, ID_CONVERTSETTINGS_TOOLTIP, ID_CONVERTSETTINGS_KEYTIP,
        ID_REVIEW_COMMENT_TITLE, ID_CREATE_REVIEW_NIB, ID_CREATE_REVIEW_TOOLTIP, ID_CREATEPDFREVIEW_KEYTIP,
        ID_BATCH_CONVERSION_TITLE, ID_BATCH_CONVERSION_NIB, ID_BATCH_CONVERSION_TOOLTIP, ID_BATCHCONVERSION_KEYTIP,
        PDFMakeMenu_Make, PDFMakeMenu_MakeAndMail, PDFMakeMenu_MakeAndReview, PDFMakeMenu_BatchMake, PDFMakeToolBar_PDFSettings,
        UI_RibbonTabText, UI_RibbonKeyTip, UI_RibbonCommentsPanelText, UI_RibbonCommentsText, UI_TooltipCAReview,
        UI_RibbonCommentsImportText, UI_RibbonCommentsImportToolTip,
        UI_RibbonCommentsShowHideText, UI_RibbonCommentsShowHideToolTip,
        UI_RibbonCommentsDeleteAllText, UI_RibbonCommentsDeleteAllToolTip,
        UI_RibbonCommentsDeleteVisibleText, UI_RibbonCommentsDeleteVisibleToolTip,
        UI_RibbonCommentsOpenPopupsText, UI_RibbonCommentsOpenPopupsToolTip,
        UI_RibbonCommentsClosePopupsText, UI_RibbonCommentsClosePopupsToolTip,
        UI_RibbonCommentsInstructionsText, UI_RibbonCommentsInstructionsToolTip,
    }
}
