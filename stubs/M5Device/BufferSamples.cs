// Part of the M5 device stand-in (see Program.cs): the measure buffer. Every MBUFF? read takes a
// new sample of a simulated flow: the block chosen by SEQNB, as its hex length L then 2L+1 values.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace M5Device
{
    public class BufferSamples
    {
        public const int BlockLength = 4;
        private int _seq = 1;
        private int _sample;
        private double _volume;

        public string Command(string mnemo, string rest, int place)
        {
            switch (mnemo)
            {
                case "SEQNB":
                    if (!rest.StartsWith("=") || !int.TryParse(rest.Substring(1), out int seq) || seq < 1 || seq > 3)
                        return null;
                    _seq = seq;
                    return place + ",0:OK";
                case "MBUFF":
                    return rest == "?" ? Block() : null;
                case "FRVTU":
                    return rest == "?" ? _volume.ToString("0.000", CultureInfo.InvariantCulture) : null;
                case "FRVBX":
                    return rest == "?" ? (_volume / 10).ToString("0.000", CultureInfo.InvariantCulture) : null;
            }
            return null;
        }

        private string Block()
        {
            _sample++;
            List<string> items = new List<string> { BlockLength.ToString("X2") };
            for (int i = 0; i < 2 * BlockLength + 1; i++)
            {
                double flow = 100 * _seq + 10 * Math.Sin((_sample * (2 * BlockLength + 1) + i) / 5.0);
                _volume += flow / 3600;
                items.Add(((int)Math.Round(flow * 10)).ToString());
            }
            return string.Join(",", items);
        }
    }
}
