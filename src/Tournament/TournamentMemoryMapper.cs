/*
 * Maps the tournament memory list to a profile and back. Each memory becomes one "memory" property
 * whose ten values have a fixed order. The tournament file name is stored as a separate
 * "tournamentFileName" property.
 */
using privaLia.Export;
using System;
using System.Collections.Generic;

namespace privaLia.Tournament
{
    public class TournamentMemoryMapper
    {
        public static Profile MemoryToProfile(TournamentMemoryList memoryList)
        {
            Profile profile = new Profile("tournamentMemory");
            // Reading memoryList may load the saved file first, so entries stored earlier are
            // written out again.
            foreach (TournamentMemory memory in memoryList.memoryList)
            {
                profile.addProperty(TournamentMemoryMapper.MemoryToProperty(memory));
            }
            profile.addProperty(new Property("tournamentFileName", memoryList.tournamentFileName));
            return profile;
        }

        /// <summary>
        /// A null profile gives an empty list rather than null.
        /// </summary>
        public static List<TournamentMemory> ProfileToMemoryList(Profile memoryProfile)
        {
            List<TournamentMemory> memoryList = new List<TournamentMemory>();
            if(memoryProfile != null)
            {
                foreach (Property prop in memoryProfile.getPropertyList("memory"))
                {
                    memoryList.Add(TournamentMemoryMapper.PropertyToMemory(prop));
                }
            }
            
            return memoryList;
        }
        /// <summary>
        /// A null profile gives an empty string.
        /// </summary>
        public static string ProfileToTournamentFilePath(Profile memoryProfile)
        {
            if (memoryProfile != null)
            {
                return memoryProfile.getPropertyValue("tournamentFileName");
            }
            return "";
        }

        /// <summary>
        /// The value order here must match the indexes read in PropertyToMemory: table id, names A
        /// and B, colors A and B, game number, standby texts 1 and 2, then switch locks 1 and 2.
        /// Each '#' in the strings is written as "$HASHTAG$", so a name "A#1" is stored as
        /// "A$HASHTAG$1".
        /// </summary>
        public static Property MemoryToProperty(TournamentMemory memory)
        {
            if (memory == null)
            {
                return null;
            }
            Property prop = new Property("memory");
            prop.AddValue(memory.tableId);
            prop.AddValue(memory.playerNameBeforeTournamentA.Replace("#", "$HASHTAG$"));
            prop.AddValue(memory.playerNameBeforeTournamentB.Replace("#", "$HASHTAG$"));
            prop.AddValue(memory.colorBeforeTournamentA);
            prop.AddValue(memory.colorBeforeTournamentB);
            prop.AddValue(memory.gameBeforeTournament);
            prop.AddValue(memory.standbyTextBeforeTournament1.Replace("#", "$HASHTAG$"));
            prop.AddValue(memory.standbyTextBeforeTournament2.Replace("#", "$HASHTAG$"));
            prop.AddValue(memory.switch1LockBeforeTournament);
            prop.AddValue(memory.switch2LockBeforeTournament);
            return prop;
        }

        public static TournamentMemory PropertyToMemory(Property prop)
        {
            // Returns null for a null property or one not named "memory". The "$HASHTAG$" markers
            // are turned back into '#', so "A$HASHTAG$1" reads as "A#1".
            if(prop != null && prop.name == "memory")
            {
                return new TournamentMemory()
                {
                    tableId = prop.GetPropIntByIndex(0),
                    playerNameBeforeTournamentA = prop.GetPropStringByIndex(1).Replace("$HASHTAG$", "#"),
                    playerNameBeforeTournamentB = prop.GetPropStringByIndex(2).Replace("$HASHTAG$", "#"),
                    colorBeforeTournamentA = prop.GetPropColorHSVByIndex(3),
                    colorBeforeTournamentB = prop.GetPropColorHSVByIndex(4),
                    gameBeforeTournament = prop.GetPropIntByIndex(5),
                    standbyTextBeforeTournament1 = prop.GetPropStringByIndex(6).Replace("$HASHTAG$", "#"),
                    standbyTextBeforeTournament2 = prop.GetPropStringByIndex(7).Replace("$HASHTAG$", "#"),
                    switch1LockBeforeTournament = prop.GetPropBoolByIndex(8),
                    switch2LockBeforeTournament = prop.GetPropBoolByIndex(9)
                };
            }
            return null;
        }
    }
}
