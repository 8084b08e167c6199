/*
 * Plain data holder for an error report: the firmware id, the software, firmware and both display
 * versions, the report text, and two timestamps held as doubles.
 */
namespace privaLia.WebServices
{
    public class ErrorReport
    {
        public int firmwareId { get; set; }

        public string softwareVersion { get; set; }

        public string firmwareVersion { get; set; }

        public string displayAVersion { get; set; }

        public string displayBVersion { get; set; }

        public string bericht { get; set; }

        public double erstellt { get; set; }

        public double bearbeitet { get; set; }
    }
}
