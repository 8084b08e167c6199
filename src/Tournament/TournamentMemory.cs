/*
 * Stores what a table showed before a tournament took it: both player names and colours, the game,
 * two standby texts and two switch locks, keyed by tableId.
 */
using privaLia.Converter;

namespace privaLia.Tournament
{
    public class TournamentMemory
    {
        public int tableId { get; set; }
        public string playerNameBeforeTournamentA { get; set; }
        public string playerNameBeforeTournamentB { get; set; }
        public ColorHSV colorBeforeTournamentA { get; set; }
        public ColorHSV colorBeforeTournamentB { get; set; }
        public int gameBeforeTournament { get; set; }
        public string standbyTextBeforeTournament1 { get; set; }
        public string standbyTextBeforeTournament2 { get; set; }
        public bool switch1LockBeforeTournament { get; set; }
        public bool switch2LockBeforeTournament { get; set; }

        /// <summary>
        /// Leaves every property at its default so that values can be set one by one afterwards.
        /// </summary>
        public TournamentMemory()
        {
        }

        /// <summary>
        /// Arguments map in order: nameA and colorA to side A, nameB and colorB to side B, standby1
        /// and lock1 to the first standby text and switch lock, standby2 and lock2 to the second.
        /// </summary>
        public TournamentMemory(int tableId, string nameA, string nameB, ColorHSV colorA, ColorHSV colorB,
            int game, string standby1, string standby2, bool lock1, bool lock2)
        {
            this.tableId = tableId;
            playerNameBeforeTournamentA = nameA;
            playerNameBeforeTournamentB = nameB;
            colorBeforeTournamentA = colorA;
            colorBeforeTournamentB = colorB;
            gameBeforeTournament = game;
            standbyTextBeforeTournament1 = standby1;
            standbyTextBeforeTournament2 = standby2;
            switch1LockBeforeTournament = lock1;
            switch2LockBeforeTournament = lock2;
        }
    }
}
