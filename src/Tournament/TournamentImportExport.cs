/*
 * Converts tournaments to and from files through the profile mapper. Export writes the mapped
 * profile into the tournament folder, passing "tmt". Import reads a profile from the given path
 * and maps it back, optionally keeping started-match status.
 */
namespace privaLia.Tournament
{
    public class TournamentImportExport
    {
        public static bool ExportTournament(TournamentGame tournament)
        {
                return Export.ProfileImportExport.exportToFile(
                    TournamentProfileMapper.TournamentToProfile(tournament),
                    Utils.FolderHelper.TOURNAMENT_FOLDER,
                    "tmt"
                );
        }

        public static TournamentGame ImportTournament(string filename, bool importStartedMatchesStatus = false)
        {
            return TournamentProfileMapper.ProfileToTournament(
                    Export.ProfileImportExport.importFile(filename),
                    importStartedMatchesStatus
                );
        }
    }
}
