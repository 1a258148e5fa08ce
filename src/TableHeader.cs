/*
 * Page event that draws a running header and footer on each PDF page: a centered title, today's
 * date with "Page N of" plus the total, and two rules. setHeader supplies the title,
 * OnOpenDocument prepares the shared total template and content byte for OnEndPage, and
 * OnCloseDocument fills in the final count.
 */
using System;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace RensaVan
{
    public class TableHeader : PdfPageEventHelper
    {

        Font fontPageNumber = FontFactory.GetFont("Helvetica", 12, Font.NORMAL, BaseColor.Black);
        Font fontTitle = FontFactory.GetFont("Helvetica", 16, Font.BOLD, BaseColor.Black);
        private string header;
        PdfTemplate total;
        PdfTemplate title;
        PdfTemplate footerTotal;
        PdfContentByte cb;


        BaseFont footerFont;
        PdfTemplate footerTemplate;

        public void setHeader(String header)
        {
            this.header = header;
        }

        public override void OnOpenDocument(PdfWriter writer, Document document)
        {
            // Every page embeds this one 30 by 16 template, so the count written into it at close
            // shows on all pages.
            total = writer.DirectContent.CreateTemplate(30, 16);
            footerTotal = writer.DirectContent.CreateTemplate(30, 16);
            footerFont = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
            cb = writer.DirectContent;


        }
        public override void OnEndPage(PdfWriter writer, Document document)
        {
            PdfPTable table = new PdfPTable(3);
            PdfPTable headerTable = new PdfPTable(2);
            PdfPTable topTable = new PdfPTable(1);
            try
            {




                topTable.TotalWidth = document.PageSize.Width;

                // On page 3 this reads "Page 3 of", and the total follows in the third column.
                string text = "Page " + writer.PageNumber + " of";


                Paragraph paragraph = new Paragraph(header, fontTitle);
                paragraph.Alignment = Element.ALIGN_CENTER;
                topTable.DefaultCell.FixedHeight = 20;
                topTable.DefaultCell.Border = PdfPCell.NO_BORDER;
                topTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                topTable.AddCell(header);
                // Spans the full page width from x 0, with its top edge 18 points below the page
                // top.
                topTable.WriteSelectedRows(0, -1, 0, (document.PageSize.Height - 18), writer.DirectContent);


                // set fixed widths for the columns
                table.SetWidths(new int[] { 24, 24, 2 });
                // Locked at 527 points, the 24:24:2 widths give about 253, 253 and 21 points per
                // column.
                table.TotalWidth = 527;
                table.LockedWidth = true;


                //Row 1
                table.DefaultCell.FixedHeight = 20;
                table.DefaultCell.Border = PdfPCell.NO_BORDER;
                DateTime today = DateTime.Today;
                table.AddCell(today.ToShortDateString());
                // Only cells added after this are right aligned, so the date stays left.
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                table.AddCell(text);

                PdfPCell cell;

                // The cell holds the still-empty template, which is filled in only when the
                // document closes.
                cell = new PdfPCell(Image.GetInstance(total));
                cell.Border = PdfPCell.NO_BORDER;
                table.AddCell(cell);


                //this will be the coordinates on the page where the table will be placed
                table.WriteSelectedRows(0, -1, 36, (document.PageSize.Height - 30), writer.DirectContent);

                // lines
                cb.MoveTo(36, document.PageSize.GetTop(48));
                // Rule 48 points below the page top, inset 36 points on each side.
                cb.LineTo(document.PageSize.Width - 36, document.PageSize.GetTop(48));
                cb.Stroke();


                // Matching rule 30 points above the page bottom.
                cb.MoveTo(36, document.PageSize.GetBottom(30));
                cb.LineTo(document.PageSize.Width - 36, document.PageSize.GetBottom(30));
                cb.Stroke();

            }
            catch (DocumentException de)
            {
                throw de;
            }
        }



        public override void OnCloseDocument(PdfWriter writer, Document document)
        {
            // By close the writer's page counter is one past the last page, so 6 becomes 5, and
            // the text sits at 2,2 inside the template.
            ColumnText.ShowTextAligned(total, Element.ALIGN_LEFT, new Phrase((writer.PageNumber - 1).ToString()), 2, 2, 0);

        }

    }

}
