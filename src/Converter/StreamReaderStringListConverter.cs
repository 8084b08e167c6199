/*
 * Reads every remaining line of a StreamReader into a list with the line breaks removed. The
 * reader is left open for the caller to dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace privaLia.Converter
{
    class StreamReaderStringListConverter
    {
        public static List<string> StreamReaderToList(StreamReader dataStream)
        {
            List<string> dataList = new List<string>();

            while (!dataStream.EndOfStream)
            {
                string line = dataStream.ReadLine();
                dataList.Add(line);
            }

            return dataList;
        }
    }
}
