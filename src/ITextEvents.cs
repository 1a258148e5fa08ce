/*
 * Draws a running header and footer on each page of an iTextSharp PDF: a centred bold title, a
 * rule under the header and above the footer, and "Page N of T". The total T is unknown while
 * pages are written. So each page places one shared footer template after its "Page N of " text,
 * and OnCloseDocument writes the count into that template once, filling it in on every page.
 * OnOpenDocument must run first, because it creates the font, content byte and templates the other
 * handlers use.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using Mono.Data.Sqlite;
using System;
using System.IO;

namespace RensaVan
{
    public class ITextEvents : PdfPageEventHelper
    {
        // write the output to the file
        PdfContentByte cb;

        // create the new page and save it in a template
        PdfTemplate headerTemplate;
        PdfTemplate footerTemplate;

        // set some fonts to use
        BaseFont bf;

        private DateTime PrintTime = DateTime.Now;

        private string _header;
        private string _title;

        public string Header
        {
            get { return _header; }
            set { _header = value; }
        }

        public ITextEvents(string title)
        {
            _title = title;
        }
        public override void OnOpenDocument(PdfWriter writer, Document document)
        {
            try
            {
                PrintTime = DateTime.Now;
                bf = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, BaseFont.NOT_EMBEDDED);
                cb = writer.DirectContent;
                headerTemplate = cb.CreateTemplate(100, 100);
                footerTemplate = cb.CreateTemplate(50, 50);
            }
            catch (DocumentException de)
            {
            }
            catch (System.IO.IOException ioe)
            {
            }
        }

        public override void OnEndPage(PdfWriter writer, Document document)
        {
            base.OnEndPage(writer, document);
            Font headerFont = new Font(Font.HELVETICA, 12, Font.NORMAL, iTextSharp.text.BaseColor.Black);
            Font titleFont = new Font(Font.HELVETICA, 14, Font.BOLD, iTextSharp.text.BaseColor.Black);

            Phrase phrase = new Phrase(_title, titleFont);
            PdfPTable table = new PdfPTable(1);
            PdfPCell cell = new PdfPCell(phrase);

            string text = "Page " + writer.PageNumber + " of ";
            // get the width of the string
            float textSize = bf.GetWidthPoint(text, 10);


            cb.BeginText();
            cb.SetFontAndSize(bf, 10);

            // position the text in the middle of the page at the bottom 
            cb.SetTextMatrix(document.PageSize.Width / 2 - textSize / 2, document.PageSize.GetBottom(15));
            cb.ShowText(text);
            cb.EndText();

            cb.AddTemplate(footerTemplate, document.PageSize.Width / 2 - textSize / 2 + 1 + textSize,
                document.PageSize.GetBottom(15));

            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            cell.Border = PdfPCell.NO_BORDER;
            table.AddCell(cell);
            // A total width of the page width minus 80 leaves 40 points on each side, matching the
            // x of 40 passed to WriteSelectedRows.
            table.TotalWidth = document.PageSize.Width - 80;
            table.WidthPercentage = 70;

            // Writes all rows (an end row of -1 means through the last) with the table's top 15
            // points below the page top.
            table.WriteSelectedRows(0, -1, 40, document.PageSize.Height - 15, writer.DirectContent);

            //Frame around Header
            cb.MoveTo(36, document.PageSize.Height - 35);
            cb.LineTo(document.PageSize.Width - 35, document.PageSize.Height - 35);
            cb.Stroke();

            //Frame around footer
            cb.MoveTo(35, document.PageSize.GetBottom(30));
            cb.LineTo(document.PageSize.Width - 35, document.PageSize.GetBottom(30));
            cb.Stroke();



        }

        public override void OnCloseDocument(PdfWriter writer, Document document)
        {
            base.OnCloseDocument(writer, document);

            footerTemplate.BeginText();
            footerTemplate.SetFontAndSize(bf, 10);
            footerTemplate.SetTextMatrix(0, 0);
            // When the document closes, the writer's page number is one past the last written
            // page, so subtracting 1 gives the total page count.
            footerTemplate.ShowText((writer.PageNumber - 1).ToString());
            footerTemplate.EndText();
        }
    }
}
