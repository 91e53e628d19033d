// Stands in for the fonts of the maker's PDF writer plug-in: every typeface PDFsharp asks for is
// answered with DejaVu Sans (regular or bold) from Debian's fonts-dejavu-core.
using System.IO;
using PdfSharp.Fonts;

namespace PDFWriter
{
    internal class DejaVuFontResolver : IFontResolver
    {
        private const string FONT_FOLDER = "/usr/share/fonts/truetype/dejavu/";

        public FontResolverInfo ResolveTypeface(string p_strFamilyName, bool p_bIsBold, bool p_bIsItalic)
        {
            // Italic is simulated by PDFsharp.
            return new FontResolverInfo(p_bIsBold ? "DejaVuSans-Bold" : "DejaVuSans", false, p_bIsItalic);
        }

        public byte[] GetFont(string p_strFaceName)
        {
            return File.ReadAllBytes(FONT_FOLDER + p_strFaceName + ".ttf");
        }
    }
}
