/*
 * Loads coverage XML files, merges sequence points that share document, line and column, and
 * computes the fraction of them visited; it writes a summary through InfoOutput and, when asked,
 * to a report file and a history log.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace NCover.Actions
{
    /// <summary>Reports the share of sequence points visited in coverage result files.</summary>
    public class NCoverReportAction
    {
        public decimal Minimum { get; set; }
        public string ReportName { get; set; }
        public string PublishDir { get; set; }
        public string HistoryFile { get; set; }
        public string[] Actuals { get; set; }
        public Action<string> DebugOutput { get; set; }
        public Action<string> InfoOutput { get; set; }

        public decimal Execute()
        {
            // A point that stands in several files counts once, visited if any file visited it.
            var points = Actuals
                .SelectMany(file => { DebugOutput("Reading " + file); return XDocument.Load(file).Descendants("seqpnt"); })
                .GroupBy(p => p.Attribute("document") + " " + p.Attribute("line") + " " + p.Attribute("column"))
                .Select(g => g.Any(p => (int)p.Attribute("visitcount") > 0))
                .ToList();
            int visited = points.Count(v => v);
            // A fraction from 0 to 1, so 3 of 4 points gives 0.75, shown as 75.00; with no points
            // the decimal division throws.
            decimal coverage = (decimal)visited / points.Count;
            string summary = string.Format(
                "Coverage {0:F2} %: {1} of {2} sequence points visited", coverage * 100, visited, points.Count);
            InfoOutput(summary);

            if (ReportName != null)
            {
                Directory.CreateDirectory(PublishDir ?? ".");
                // Overwrites any earlier report of the same name.
                File.WriteAllText(Path.Combine(PublishDir ?? ".", ReportName), summary + Environment.NewLine);
            }
            if (HistoryFile != null)
                File.AppendAllText(HistoryFile, string.Format("{0:s}\t{1}{2}", DateTime.Now, coverage, Environment.NewLine));
            return coverage;
        }
    }
}
