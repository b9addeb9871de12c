/*
 * Same shape as AppleTangle: a Base64 payload, an int sequence and an int are set at type
 * initialization. The static Data method passes them together to the shared helper and returns its
 * result unchanged.
 */
using System;
namespace UnityEngine.Purchasing.Security {
    public class GooglePlayTangle
    {
        public GooglePlayTangle () {}
        public static byte[] Data () { return Obfuscator.DeObfuscate(data, order, key); }
        private static byte[] data = System.Convert.FromBase64String("U76gStIGbIT47sz5Q75i1pmDCe3wQsHi8M3GyepGiEY3zcHBwcXAww/70oqxxhIbgTnG8Rwdwyc+c3wiA/zJ/6Dh8GEqhKh8k8EeIQcfEMMbNaLkDVhbaYAtsUpp+oK2JZFoAZjhQ5EjMXNXzUN3bJ7lRyS4/EpXQsHPwPBCwcrCQsHBwE4xFSAGbhgtZCbVpi0xDM7ERMuIkqP1kCZzlwSBEwMi0yyXHD0ZT5fl/uFQHEOHH54DqUiLTvxiK+PyioJVAXshngIMPA1+/liFYPhqF6VxB4epAO5nXq5NabPnDB6QH3idygxoETgY2/1Gj/4/TuLCwMHjMiJgtGWB3TWLEOz4RZn6Pd6vwlLLyofBlJnQT263lwZ+HcSHwob5ucLDwcDB");
        private static int[] order = new int[] { 12,12,3,7,9,6,12,8,11,11,12,11,12,13,14 };
        private static int key = 192;
    }
}
