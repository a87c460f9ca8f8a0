/*
 * Decodes a byte buffer into a Links value holding one URL and any number of click-tracker
 * strings. Each string is stored as a 4-byte length, most significant byte first, followed by that
 * many UTF-8 bytes. The URL record comes first, and tracker records follow back to back until the
 * buffer ends.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Deema;

public static class LinkParser
{
    public static Links Parse(byte[] parseByte)
    {
        var links = new Links();

        var clickTrackers = new List<string>();

        var urlSize = new byte[4];
        Array.Copy(parseByte, urlSize, 4);
        // Reversing puts the prefix into the byte order BitConverter reads on a little-endian
        // machine.
        Array.Reverse(urlSize);

        var urlLength = BitConverter.ToInt32(urlSize, 0);
        // For example, a prefix of 10 with only 6 bytes after it is rejected.
        if (urlLength < 0 || urlLength > parseByte.Length - 4)
            throw new ArgumentException("Length prefix exceeds the available data.", nameof(parseByte));

        var urlArray = new byte[BitConverter.ToInt32(urlSize, 0)];
        Array.Copy(parseByte, 4, urlArray, 0, BitConverter.ToInt32(urlSize, 0));

        var url = System.Text.Encoding.UTF8.GetString(urlArray);

        var counter = 4 + BitConverter.ToInt32(urlSize, 0);

        while (counter < parseByte.Length)
        {
            var clicktrackersinSize = new byte[4];
            Array.Copy(parseByte, counter, clicktrackersinSize, 0, 4);
            Array.Reverse(clicktrackersinSize);
            var clicktrackersinSizeInt = BitConverter.ToInt32(clicktrackersinSize, 0);
            if (clicktrackersinSizeInt < 0 || clicktrackersinSizeInt > parseByte.Length - counter - 4)
                throw new ArgumentException("Length prefix exceeds the available data.", nameof(parseByte));

            var clicktrackerinArray = new byte[clicktrackersinSizeInt];
            Array.Copy(parseByte, counter + 4, clicktrackerinArray, 0, clicktrackersinSizeInt);

            clickTrackers.Add(System.Text.Encoding.UTF8.GetString(clicktrackerinArray));

            // For example, a 5-byte tracker advances counter by 9, onto the next prefix.
            counter += 4 + clicktrackersinSizeInt;
        }

        links.Url = url;

        links.Clicktrackers = clickTrackers.ToArray();


        return links;
    }


}
