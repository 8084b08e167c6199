/*
 * Carries a firmware id, its collected log text, and the two timestamps erstellt and bearbeitet as
 * doubles.
 */
using privaLia.Converter;
using privaLia.Export;
using Microsoft.Web.WebView2.Core;
using NodaTime;

namespace privaLia.GameDetails
{
	public class GameDetailsElement
	{

		public GameDetailsElement()
		{

		}
		public int firmwareId { get; set; }

		public string log { get; set; }


        public double erstellt { get; set; }

        public double bearbeitet { get; set; }
    }
}
