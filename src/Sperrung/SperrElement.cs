namespace privaLia.Sperrung
{
    /// <summary>
    /// Stand der Diebstahlsperre (settings0.deathCount) eines Kickers, wie ihn der Server liefert und zurückbekommt.
    /// </summary>
    public class SperrElement
    {
        public int firmwareId { get; set; }

        public bool doChange { get; set; }

        public int? changeValue { get; set; }

        public int currentValue { get; set; }

        public string token { get; set; }

        public double erstellt { get; set; }

        public double bearbeitet { get; set; }
    }
}
