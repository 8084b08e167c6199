using privaLia.AppTournament;
using privaLia.Global;

namespace privaLia.Settings
{
    public partial class SoccerTable
    {
        /// <summary>
        /// Take the game the app tournament sends for this table
        /// </summary>
        public void UpdateAppTournGetElement(AppTournGetElement element, TableCommander tblCommander)
        {
            int tournStatusOld = appTournGetElementOld == null ? 0 : appTournGetElementOld.tournStatus;
            AppTournWebInterfaceSoccerTableMapper.writeUserValues(this, tblCommander, element, tournStatusOld);
            appTournGetElementOld = element;
        }
    }
}
