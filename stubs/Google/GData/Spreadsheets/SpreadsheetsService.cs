// Stand-in for Google.GData.Spreadsheets.SpreadsheetsService: downloads as every GData service does
// (see Service.Query).
using Google.GData.Client;

namespace Google.GData.Spreadsheets
{
    public class SpreadsheetsService : Service
    {
        public SpreadsheetsService(string p_ApplicationName) : base(p_ApplicationName)
        {
        }
    }
}
